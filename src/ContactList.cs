/*
 * Holds contacts in a plain list that allows duplicate phone numbers; lookups scan linearly, and
 * Sort orders by name through ContactListSort.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class ContactList {
	
	public List<ContactInfo> m_list = new List<ContactInfo>();
	
	public ContactList(){}

	public void Clear()
	{
		m_list.Clear();
	}
	
	public int GetCount()
	{
		return m_list.Count;
	}
	
	public void Add( ContactInfo info )
	{
		m_list.Add(info);
	}

	public ContactInfo GetAt( int seq )
	{
		// An out-of-range index returns null.
		if(seq < 0 || seq >= m_list.Count) return null;
		return m_list[seq];
	}

	public ContactInfo GetByPhoneNo( ContactInfo obj )
	{
		for(int i = 0; i < m_list.Count; ++i) {
			// Exact string match, so both numbers must have had their dashes stripped the same
			// way; the first match wins.
			if(obj.m_strPhoneNo == m_list[i].m_strPhoneNo)
				return m_list[i];
		}
		return null;
	}

	public bool isExistByPhoneNo( ContactInfo obj )
	{
		for(int i = 0; i < m_list.Count; ++i) {
			if(obj.m_strPhoneNo == m_list[i].m_strPhoneNo)
				return true;
		}
		
		return false;
	}
	
	#region FILE
	public void LoadFromFile(string strFile) {
	}

	public void SaveToFile(string strFile) {
	}
	#endregion
	
	public void Sort()
	{
		ContactListSort sort = new ContactListSort();
		m_list.Sort(sort);
	}
}
