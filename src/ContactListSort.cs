/*
 * Orders contacts by name with string.CompareTo, which compares culture-sensitively.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class ContactListSort : IComparer<ContactInfo> {
		public int Compare(ContactInfo a, ContactInfo b) {
		
		return (a.m_strName.CompareTo(b.m_strName));
		
	}

}
