/*
 * Keeps two kinds of client state: a server maintenance window read from XML nodes, and local
 * settings kept in an encrypted, line-per-value file. ServerMaintenanceInfo.Set fills its flag and
 * times from whatever child nodes it is given. Setting is reached through a lazy singleton whose
 * first access encrypts the device id and then loads the file. Save and Load share a fixed line
 * order, so a field added to one must be added to the other at the same position. Setters for the
 * friend and chat checks write the whole file back only when the value changes.
 */
using System;
using System.IO;

//---------------------------------------------------------------------------------------
/// <summary>
/// Maintenance information of the server.
/// </summary>
public class ServerMaintenanceInfo
{
    /// <summary>
    /// True only when an inspection_tag node holds exactly "Y"; the comparison is case-sensitive,
    /// so "y" leaves it false.
    /// </summary>
    public bool m_isInMaintenance;
    /// <summary>
    /// Both times stay at DateTime.MinValue until a matching node is parsed, so MinValue means no
    /// time was received.
    /// </summary>
    public DateTime m_startTime = DateTime.MinValue;
    public DateTime m_endTime = DateTime.MinValue;

    public ServerMaintenanceInfo()
    {

    }

    /// <summary>
    /// Nodes with other names are skipped, and a repeated name overwrites the earlier value. The
    /// nodes are applied in document order, so the last matching node wins.
    /// </summary>
    public void Set(System.Xml.XmlNodeList nodes)
    {
        foreach (System.Xml.XmlNode node in nodes)
        {
            switch (node.Name)
            {
                case "inspection_tag":
                    {
                        m_isInMaintenance = Tools.GetStringVal(node).Equals("Y");
                    }
                    break;

                case "start_time":
                    {
                        // DateTime.Parse throws FormatException on text it cannot read. The
                        // exception is not caught here, so the loop stops and later nodes are not
                        // applied.
                        m_startTime = DateTime.Parse(Tools.GetStringVal(node));
                    }
                    break;

                case "end_time":
                    {
                        m_endTime = DateTime.Parse(Tools.GetStringVal(node));
                    }
                    break;
            }
        }
    }
}

//---------------------------------------------------------------------------------------
#region local setting

public class Setting
{
    #region Field
    
    /// <summary>
    /// The settings file sits in the default local path. Save writes it and Load reads it back.
    /// </summary>
    readonly string SETTING_FILE = Tools.GetDefaultLocalPath() + "/sidi.lib";

    /// <summary>
    /// Every on/off style setting starts at 1, and Clear resets to it.
    /// </summary>
    const int CHECK_BIT_DEFAULT_VALUE = 0x00000001;
    
    private Des m_encrypt;
   
    #endregion
    
    #region Property

    public int m_effect = CHECK_BIT_DEFAULT_VALUE;
    public int m_BGM = CHECK_BIT_DEFAULT_VALUE;
    public int m_autoLogin = CHECK_BIT_DEFAULT_VALUE;
    public string m_ID = string.Empty;
    public string m_Pwd = string.Empty;
    
    public int m_vibrate = CHECK_BIT_DEFAULT_VALUE;
    public int m_messageAll = CHECK_BIT_DEFAULT_VALUE;
    public int m_messageChat = CHECK_BIT_DEFAULT_VALUE;

    public string m_GCMRegKey = string.Empty;

    public string m_deviceID = string.Empty;
    
    public int m_showTutorial = 0;

    public int m_checkFriend = CHECK_BIT_DEFAULT_VALUE;
    public bool m_bCheckFriend = false;
    public int m_checkChat = CHECK_BIT_DEFAULT_VALUE;
    public bool m_bCheckChat = false;

    /// <summary>
    /// Starts at -1, but Clear sets it to 0, so the value after a failed load differs from the
    /// value on a fresh object.
    /// </summary>
    public int m_lastSelectedMode = -1;
    public int[] m_lastSelectedGoldCondition = new int[2];

    /// <summary>
    /// Indexed by HIDE_SUPER_INVITE and HIDE_REVIEW_EVENT. A DateTime.MinValue entry means no time
    /// is stored.
    /// </summary>
    public DateTime[] m_hideInfo = new DateTime[MAX_HIDE_INFO];
    public const int MAX_HIDE_INFO = 2;
    public const int HIDE_SUPER_INVITE = 0;
    public const int HIDE_REVIEW_EVENT = 1;

    #endregion

    #region Singleton

    private static Setting m_instance = null;
    /// <summary>
    /// The first access builds the object and then calls Init, which loads the file. Callers
    /// therefore see saved values, or defaults if no file exists.
    /// </summary>
    public static Setting instance
    {
        get
        {
            if (m_instance == null)
            {
                m_instance = new Setting();
                m_instance.Init();
            }
            
            return m_instance;
        }
    }
    #endregion



    public Setting()
    {
        m_encrypt = Des.instance;
        // The device id is held only in encrypted form. Save does not write it.
        m_deviceID = m_encrypt.Encrypt(Tools.GetUDID());
    }

    /// <summary>
    /// Restores defaults but leaves m_deviceID, m_bCheckFriend and m_bCheckChat untouched.
    /// </summary>
    public void Clear()
    {
        m_effect = CHECK_BIT_DEFAULT_VALUE;
        m_BGM = CHECK_BIT_DEFAULT_VALUE;
        m_autoLogin = CHECK_BIT_DEFAULT_VALUE;
        m_ID = string.Empty;
        m_Pwd = string.Empty;
        
        m_vibrate = CHECK_BIT_DEFAULT_VALUE;
        m_messageAll = CHECK_BIT_DEFAULT_VALUE;
        m_messageChat = CHECK_BIT_DEFAULT_VALUE;

        m_GCMRegKey = string.Empty;

        m_showTutorial = 0;

        m_checkFriend = CHECK_BIT_DEFAULT_VALUE;
        m_checkChat = CHECK_BIT_DEFAULT_VALUE;

        m_lastSelectedMode = 0;
        for(int ii=0; ii<m_lastSelectedGoldCondition.Length; ++ii)
            m_lastSelectedGoldCondition[ii] = 0;

        m_hideInfo[HIDE_SUPER_INVITE] = DateTime.MinValue;
        m_hideInfo[HIDE_REVIEW_EVENT] = DateTime.MinValue;
    }

    public void Init()
    {
        Load();
    }

    /// <summary>
    /// Returns false and skips the file write when the value is unchanged. Otherwise it sets the
    /// dirty flag m_bCheckFriend, which Clear does not reset, and saves at once.
    /// </summary>
    public bool SetCheckFriend(int check)
    {
        if (m_checkFriend == check)
            return false;

        m_checkFriend = check;
        m_bCheckFriend = true;
        Save();
        return true;
    }

    public bool SetCheckChat(int check)
    {
        if (m_checkChat == check)
            return false;

        m_checkChat = check;
        m_bCheckChat = true;
        Save();
        return true;
    }

    /// <summary>
    /// Lines are read in the exact order Save writes them. A missing or empty line leaves that
    /// field at its current value, so a shorter file from fewer fields still loads its leading
    /// values.
    /// </summary>
    public void Load()
    {
        if (!File.Exists(SETTING_FILE))
            return;

        string readBuf;
        // The StreamReader constructor is outside the try, so an error while opening the file
        // reaches the caller.
        StreamReader reader = new StreamReader(SETTING_FILE);

        try
        {
            readBuf = reader.ReadLine();
            if(readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_effect = Tools.GetIntVal(readBuf, 0); 
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_BGM = Tools.GetIntVal(readBuf, 0);
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_autoLogin = Tools.GetIntVal(readBuf, 0); 
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                m_ID = m_encrypt.Decrypt(readBuf).Trim();
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                m_Pwd = m_encrypt.Decrypt(readBuf).Trim();
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_checkFriend = Tools.GetIntVal(readBuf, 0);
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_checkChat = Tools.GetIntVal(readBuf, 0);
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_lastSelectedMode = Tools.GetIntVal(readBuf, 0);
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_vibrate = Tools.GetIntVal(readBuf, 0); 
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_messageAll = Tools.GetIntVal(readBuf, 0); 
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                readBuf = m_encrypt.Decrypt(readBuf);
                m_messageChat = Tools.GetIntVal(readBuf, 0);  
            }

            for(int ii=0; ii<m_lastSelectedGoldCondition.Length; ++ii)
            {
                readBuf = reader.ReadLine();
                if (readBuf != null && readBuf.Length > 0)
                {
                    readBuf = m_encrypt.Decrypt(readBuf);
                    m_lastSelectedGoldCondition[ii] = Tools.GetIntVal(readBuf, 0);
                }
            }

            readBuf = reader.ReadLine();
            if (readBuf != null && readBuf.Length > 0)
            {
                m_GCMRegKey = m_encrypt.Decrypt(readBuf);
            }

            for (int ii = 0; ii < m_hideInfo.Length; ++ii )
            {
                readBuf = reader.ReadLine();
                if (readBuf != null && readBuf.Length > 0)
                {
                    readBuf = m_encrypt.Decrypt(readBuf);
                    // When parsing fails, TryParse sets the entry to DateTime.MinValue rather than
                    // keeping the old value.
                    DateTime.TryParse(readBuf, out m_hideInfo[ii]);
                }
            }
        }
        catch{
            Clear();
            for (int ii = 0; ii < m_lastSelectedGoldCondition.Length; ++ii)
                m_lastSelectedGoldCondition[ii] = 0;        
        }
        
        reader.Close();
    }

    /// <summary>
    /// Truncates and rewrites the whole file each time (append is false). Each value is encrypted
    /// separately and written on its own line. m_ID and m_Pwd are stored too, so they survive
    /// restarts.
    /// </summary>
    public void Save()
    {
        string writeBuf;
        StreamWriter writer = new StreamWriter(SETTING_FILE, false);

        writeBuf = m_encrypt.Encrypt(m_effect.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_BGM.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_autoLogin.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_ID);
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_Pwd);
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_checkFriend.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_checkChat.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt((-1).ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_vibrate.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_messageAll.ToString());
        writer.WriteLine(writeBuf);

        writeBuf = m_encrypt.Encrypt(m_messageChat.ToString());
        writer.WriteLine(writeBuf);

        for (int ii = 0; ii < m_lastSelectedGoldCondition.Length; ++ii)
        {
            writeBuf = m_encrypt.Encrypt(m_lastSelectedGoldCondition[ii].ToString());
            writer.WriteLine(writeBuf);
        }

        writeBuf = m_encrypt.Encrypt(m_GCMRegKey);
        writer.WriteLine(writeBuf);

        for (int ii = 0; ii < m_hideInfo.Length; ++ii)
        {
            writeBuf = m_encrypt.Encrypt(m_hideInfo[ii].ToString());
            writer.WriteLine(writeBuf);
        }

        // A GUID string is 36 characters, so ten copies make 360. Doubling nine times gives 360 ×
        // 512 = 184,320 characters on one final line. Load stops after the hide-info lines and
        // never reads this line.
        string filler = Guid.NewGuid().ToString();
        writeBuf = string.Empty;
        for (int ii = 0; ii < 10; ++ii)
            writeBuf += filler;
        for (int ii = 0; ii < 9; ++ii)
            writeBuf += writeBuf;

        writer.WriteLine(writeBuf);

        writer.Flush();
        writer.Close();
    }
}

#endregion

public class DataStruct
{
    public DataStruct()
    {
    }
}
