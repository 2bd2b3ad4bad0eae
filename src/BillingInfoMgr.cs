/*
 * Holds billing records in a public list, which Clear empties.
 */
using System.Collections.Generic;

public class BillingInfoMgr
{
	public List<BillingInfo> m_list = new List<BillingInfo>();

	public void Clear()
	{
		m_list.Clear();
	}
}
