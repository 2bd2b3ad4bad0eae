/*
 * Manages the account screen. Show(true) activates it, registers it with the global popup stack,
 * rebinds the close button and shows the user ID, then plays the appear animation and sets up the
 * password and phone panels after 0.5 s. m_bShowInput is switched off while the logout
 * confirmation or the withdraw popup is up, and back on when logout is declined. Closing goes
 * through MoreMgr.OnBack when the main camera has one; otherwise the screen hides itself, popping
 * the popup stack and deactivating after the disappear animation.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class UIAccountMgr : MoreUIMgr {
    public UIButton             m_btnClose;

    public SpriteText           m_txtID;
	private ClientMgr 	        m_client;
	private GlobalMgr 	        m_global;

    public UIAccountPwd         m_accountPwd;
    public UIAccountPhone       m_accountPhone;
    public Transform            m_floatingLayer;
    /// <summary>
    /// Set true after the open delay, by ShowInput and when logout is declined; set false while
    /// closing and when logout or withdraw starts.
    /// </summary>
    public bool                 m_bShowInput;
	
	public override void Show(bool bShow) {
        if (bShow) {
            m_accountPhone.Show(true);
            gameObject.SetActive(true);
            GlobalMgr.instance.AddPopup(this);
			Init();

			GetComponent<Animation>().Play("Appear4Way");
			StartCoroutine(coOpen());
        } else {
            // Ignores hide requests when already inactive, so PopPopup doesn't run again for one
            // AddPopup.
            if (gameObject.activeInHierarchy == false)
                return;
			StartCoroutine(coClose());
		}
	}
	
	private IEnumerator coOpen() {
        yield return new WaitForSeconds(0.5f);
        m_bShowInput    = true;
        m_accountPwd.SetGUI();
        m_accountPhone.SetGUI();
	}
	private IEnumerator coClose() {
        m_bShowInput    = false;
		GetComponent<Animation>().Play("Disappear4Way");
        // The popup is popped at the start of the close, before the 0.5 s animation wait.
        GlobalMgr.instance.PopPopup();
		yield return new WaitForSeconds(0.5f);

        m_accountPhone.Show(false);
        gameObject.SetActive(false);
	}

	public void Init() {
		m_global			= GlobalMgr.instance;
		m_client			= m_global.GetClientMgr();
		
		m_btnClose.scriptWithMethodToInvoke	= this;
		m_btnClose.methodToInvoke			= "OnClose";

        m_txtID.Text        = m_global.m_myInfo.m_ID;
     }

    public void OnShowTerms() {
        ((GameObject)Instantiate(Resources.Load("Intro/pref/prefPopupTerm"))).GetComponent<UITerm>().ShowPopup(null, UITerm.STATE_COMMON, transform, _POPUP_UP_POS);
    }

    public void ShowInput() {
        m_bShowInput        = true;
    }

    public void OnLogout() {
        m_bShowInput        = false;
        Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, ErrorMsg.instance.GetMsg(2900000), OnLogoutResult, transform, -1f);
    }

    public void OnLogoutResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
        switch (answer) {
        case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
            StartCoroutine(DoLogout());
            break;
        case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
            // Any other answer leaves input switched off.
            m_bShowInput        = true;
            break;
        }
    }

    /// <summary>
    /// Logs out and shows a loading popup, then after 0.5 s clears the scene history before loading
    /// the "Logo" scene.
    /// </summary>
    private IEnumerator DoLogout() {
        Tools.Logout();
        Tools.ShowPopupLoading(transform, _POPUP_UP_POS);

        yield return new WaitForSeconds(0.5f);
        m_global.ClearSceneHistory();
        m_global.GoScene("Logo");
    }

    public void OnWithdraw() {
        m_bShowInput        = false;
        Tools.ShowPopupWithdraw(this, transform, _POPUP_UP_POS);
    }

    public override void OnEscape()
    {
        OnClose();
    }
	
	/// <summary>
	/// With a MoreMgr on the main camera, closing is left to its OnBack; otherwise this screen
	/// hides itself.
	/// </summary>
	public void OnClose() {
		MoreMgr mgr = Camera.main.GetComponent<MoreMgr>();
		if (mgr == null) {
			Show(false);
			return;
		}
		mgr.OnBack();
	}
}
