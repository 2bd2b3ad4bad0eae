/*
 * Fills the ad banner cells after the client has fetched banner info. Start makes the request only
 * when the "secondpopup" preference equals "1", and a successful OnResult then hands each slot its
 * ADInfo.
 */
using System;
using UnityEngine;

public class ADBannerMgr : MonoBehaviour
{
    private GlobalMgr m_global;
    private ClientMgr m_client;
    public ADBannerCell[] m_cell      = new ADBannerCell[ADInfo.MAX_AD_BANNER_COUNT];

	
	void Start()
	{
        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();

        string  popup = PlayerPrefs.GetString("secondpopup");
        if (popup.CompareTo("1")==0) {
            m_cell[0].gameObject.SetActive(true);
            m_client.DoADBannerInfo(OnResult);
        } else {
            // With the preference unset or different, only the first cell is hidden and no request
            // is made.
            m_cell[0].gameObject.SetActive(false);
        }
	}

    public void OnResult(bool bSuccess, string strError) {
        if (bSuccess) {
            Init();
        }
    }
	
	public void Init() {
		m_global    = GlobalMgr.instance;

        // Expects m_cell to hold MAX_AD_BANNER_COUNT entries. Each cell gets whatever GetAt
        // returns, and a null there deactivates that cell.
        for (int i = 0; i < ADInfo.MAX_AD_BANNER_COUNT; i++) {
            ADInfo obj	= m_global.m_adInfoList.GetAt(i);
            m_cell[i].Set(obj);
        }
	}
}
