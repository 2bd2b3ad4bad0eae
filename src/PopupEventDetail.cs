/*
 * Shows the detail popup for one event. ShowPopup places it in front of the given transform and
 * calls Refresh, which clears the list, pushes the background far back and asks the client for the
 * event detail. On success the single EventDetailItem builds itself and calls ShowBG to bring the
 * background forward; on failure an error popup appears and this popup closes. The item also calls
 * Refresh after each subscription.
 */
using UnityEngine;
using System.Collections;

public class PopupEventDetail : UIPopup {
    public GameObject m_goBG;
	private EventInfo	m_eventInfo;
	
    public UIScrollList m_list;
	public UIButton m_btnClose;

    public EventDetailItem m_item;
	
	private GlobalMgr 	m_global;
	private ClientMgr	m_client;
	private DownLoader	m_downLoader;
	private void Init() {
		m_global	= GlobalMgr.instance;
		m_client	= m_global.GetClientMgr();
		m_downLoader= m_global.GetDownloader();
		
		m_btnClose.scriptWithMethodToInvoke	= this;
		m_btnClose.methodToInvoke		   	= "OnClose";
	}

	public void ShowPopup(EventInfo info, Transform trans, float zPos)
	{
		m_eventInfo		= info;
		// Must run before Refresh, which uses m_global and m_client.
		Init ();
		transform.position	= new Vector3(0f, 0f, trans.position.z + zPos);

        Refresh();
	}

    public void Refresh() {
        m_list.ClearList(false);
        // Reactivates the item and pushes the background to z -1000, so nothing shows until the
        // item calls ShowBG.
        m_item.gameObject.SetActive(true);
        m_goBG.transform.localPosition    = new Vector3(0f, 0f, -1000f);
        Tools.ShowPopupLoading(transform, _POPUP_LOADING_POS);
        m_client.DoGetEventDetail(m_global.m_myInfo, m_eventInfo, OnGetEventDetail);
    }

    public void OnGetEventDetail(bool bSuccess, string strError) {
        Tools.ClosePopupLoading();
        if (bSuccess) {
            m_item.Set(m_eventInfo, m_list, this);
        } else {
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(strError), null, transform, -5f);
            OnClose();
        }
    }

    public void ShowBG(bool bFirstTime) {
        m_goBG.transform.localPosition    = new Vector3(0f, 0f, -0.1f);
        if (bFirstTime) {
            // The appear animation plays only for the item's first image, so later refreshes just
            // move the background forward.
            m_goBG.GetComponent<Animation>().Play("PopupAppearVertical");
        }
    }
	
	private IEnumerator close() {
        m_goBG.GetComponent<Animation>().Play("PopupDisappearVertical");
        // Waits 0.5 s for the disappear animation before destroying the popup.
        yield return new WaitForSeconds(0.5f);
        DestroyImmediate(gameObject, false);
	}
	
	public void OnClose() {
        StartCoroutine(close());
	}

    public override void OnEscape()
    {
        OnClose();
    }
}
