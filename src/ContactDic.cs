/*
 * Keeps contacts keyed by phone number with the time each was last messaged, and saves them to a
 * file with every value encrypted on its own line. Loading reads the file, drops old entries
 * through Arrange and writes the pruned set straight back.
 */
using UnityEngine;
using System;
using System.IO;
using System.Collections.Generic;

public class ContactInfo
{
	public string	m_strName;
	public string	m_strPhoneNo;
	/// <summary>
	/// DateTime.MinValue marks a contact with no send recorded.
	/// </summary>
	public DateTime	m_sentTime	= DateTime.MinValue;	// 문자를 보냈는가?
	public ContactInfo() {}
	public ContactInfo(string strName, string strPhone) {
		m_strName		= strName;
		// Dashes are removed, so "12-34" and "1234" map to the same dictionary key.
		m_strPhoneNo	= strPhone.Replace("-", string.Empty);
	}	
};


public class ContactDic {
	
	public Dictionary<string, ContactInfo> m_data = new Dictionary<string, ContactInfo>();
	
	public ContactDic(){}

	public void Clear() {
		m_data.Clear();
	}

	public int GetCount()
	{
		return m_data.Count;
	}

	public void Add( ContactInfo info )
	{
		ContactInfo found = GetByPhoneNo(info);

		// A new phone number is stored as given; for an existing one the passed object is
		// discarded and only the stored entry's send time is set to now.
		if(null == found) {
			m_data.Add(info.m_strPhoneNo, info);
		}
		else {
			found.m_sentTime = System.DateTime.Now;
			// 별로 의미 없음.
		}
	}

	public ContactInfo GetByPhoneNo( ContactInfo obj )
	{
		ContactInfo resultObj;
			
		if(false == m_data.TryGetValue(obj.m_strPhoneNo, out resultObj))
			return null;

		return resultObj;
	}

    public void Arrange()
    {
        DateTime now = System.DateTime.Now;

        // Keys are collected first because removing from the dictionary while enumerating it
        // throws.
        List<string> remove = new List<string>();

        foreach (KeyValuePair<string, ContactInfo> pair in m_data)
        {
            TimeSpan diff = now - pair.Value.m_sentTime;

            //시간간격 168시간(1주일) 이상인 경우만 삭제한다.
            if (diff.TotalHours >= ContactMgr.DONT_SHOW_GAP)
            {
                remove.Add(pair.Key);
            }
        }

        foreach (string key in remove)
        {
            m_data.Remove(key);
        }
    }

	#region FILE

	public void LoadFromFile(string strFile)
	{
		m_data.Clear();

        if (false == File.Exists(strFile)) return;
		
        Des des = Des.instance;
        string str;
        int    dataCount = 0;

        try
        {
            using (StreamReader sr = new StreamReader(strFile))
            {

                // File layout: one line with the encrypted count, then three encrypted lines per
                // contact, in the order phone, name, send time.
                str = sr.ReadLine();

                if (null != str && str.Length > 0)
                {
                    str = des.Decrypt(str);
                    dataCount = Tools.GetIntVal(str, 0);
                }

                for (int i = 0; i < dataCount; ++i)
                {
                    ContactInfo obj = new ContactInfo();
                    DateTime sentTime = System.DateTime.Now;
                    int load_count = 0;

                    str = sr.ReadLine();
                    if (null != str && str.Length > 0)
                    {
                        obj.m_strPhoneNo = des.Decrypt(str);
                        ++load_count;
                    }

                    str = sr.ReadLine();
                    if (null != str && str.Length > 0)
                    {
                        obj.m_strName = des.Decrypt(str);
                        ++load_count;
                    }

                    str = sr.ReadLine();
                    if (null != str && str.Length > 0 && DateTime.TryParse(des.Decrypt(str), out sentTime))
                    {
                        obj.m_sentTime = sentTime;
                        ++load_count;
                    }

                    // A record with a missing line or an unparseable time is left out, but its
                    // lines are still consumed, so the next record stays aligned. A duplicate
                    // phone number makes Add throw, and the catch then empties everything.
                    if (3 == load_count)
                        m_data.Add(obj.m_strPhoneNo, obj);


                }
            }
            
            Arrange();

            // Rewrites the file so that pruned contacts are gone on disk too.
            SaveToFile(strFile);

        }
        catch (Exception)
        {
            // Any failure, including a failed write in SaveToFile, leaves the dictionary empty
            // rather than partly loaded.
            Clear();
        }
	}

	public void SaveToFile(string strFile)
	{
        string str;
        Des des = Des.instance;

        using (StreamWriter sw = new StreamWriter(strFile, false))
        {
            str = des.Encrypt(m_data.Count.ToString());
            sw.WriteLine(str);
            foreach (KeyValuePair<string, ContactInfo> data in m_data)
            {
                str = des.Encrypt(data.Value.m_strPhoneNo.ToString());
                sw.WriteLine(str);

                str = des.Encrypt(data.Value.m_strName.ToString());
                sw.WriteLine(str);

                // This text must stay readable by DateTime.TryParse in LoadFromFile, or the
                // contact is dropped on the next load.
                str = des.Encrypt(data.Value.m_sentTime.ToString());
                sw.WriteLine(str);
            }

            sw.Flush();
            sw.Close();
        }
	}

	#endregion
}
