/*
 * Runs the intro scene from start-up to the jump into the lobby. Start readies sound, the version
 * label and the device token. StartIntro, called by the background animation, either sends a
 * saved-credential login or shows the intro UI. Login results go to a version check, a join step,
 * or an error popup. Passing the check reveals the go-next button. From there GetItemTable loads
 * item data and moves to the lobby, while OnOrderResult and OnRecoverResult count outstanding
 * gem-recovery requests and move on when the count runs out.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class IntroMgr : MonoBehaviour
{ 
	public static string ANDROID_SPLIT = ":::";
    
    private GlobalMgr       	m_global;
	private ClientMgr			m_client;
    private Setting				m_setting;
    private Config              m_config;

    public UIJoin               m_uiJoin;

    public GameObject           m_goIntro;

    public UIButton             m_btnGoNext;
    public PackedSprite         m_spriteGoNext;

	public CameraMgr			m_camera;
    public PopupBanner          m_popupBanner;

    public SpriteText           m_txtVersion;

    /// <summary>
    /// The number of recovery replies still awaited. It is shared by OnOrderResult and
    /// OnRecoverResult.
    /// </summary>
    private int                 m_recoverCount = 0;
    private BillingInfoMgr      m_billMgr = new BillingInfoMgr();
    
    public int                  havedSend = 0;
    void Start()
    {
        // A missing key reads as an empty string, so the banner shows only when "firstpopup" was
        // saved as "1".
        string str = PlayerPrefs.GetString("firstpopup");
        if (str.CompareTo("1") == 0)
        { m_popupBanner.gameObject.SetActive(true); }
        else
        { m_popupBanner.gameObject.SetActive(false); }

        m_global = GlobalMgr.instance;
        m_client = m_global.GetClientMgr();
        m_setting = Setting.instance;
        m_config = Config.instance;

        m_goIntro.SetActive(false);
        m_btnGoNext.gameObject.SetActive(false);

        m_global.m_bGuestLogin = false;

        m_global.m_bFirstLobby = true;

        Tools.PrepareCommonSound();
		Tools.PlayBGM((int)GameDefine.BGM_TYPE.LOBBY); //00_Normal_BGM
		m_txtVersion.Text = m_config.GetClientVersionString();

        string strDeviceToken = Tools.GetDeviceToken();
        // The token is stored with "%" removed. It is later sent as the registration id in every
        // auto-login request.
        GameDefine.NO_GCM_REG_ID = strDeviceToken.Replace("%", string.Empty);

        Debug.Log("[IOS Device Token : " + GameDefine.NO_GCM_REG_ID + "]");
    }

    public void StartIntro()
    {
        // 자동 로긴을 해보자!!!
        bool bAutoLogin = DoAutologin();

        // When auto-login is sent, nothing more happens here. OnLoginResult decides the next
        // screen once the server answers.
        if (bAutoLogin)
        {
            // 뭔가를 해서 로비로 이동하고 UI에서 분기한다.
        }
        else
        {
            m_goIntro.SetActive(true);
            string str = PlayerPrefs.GetString("firstpopup");
            if (str.CompareTo("1") == 0)
            {
                m_popupBanner.ShowPopup();
            }
        }
    }

    private bool DoAutologin()
    {
        // Auto-login needs the setting switched on and both a saved ID and a saved password that
        // are not empty. Otherwise the caller shows the manual intro.
        if (m_setting.m_autoLogin == 0)  return false;
        if (m_setting.m_ID.Length <= 0)  return false;
        if (m_setting.m_Pwd.Length <= 0) return false;

        PopupLoading.isRotation = true;

        Tools.ShowPopupLoadingStill(this.transform, 10f);

		// A return of true means only that the request was sent. The loading popup stays up until
		// OnLoginResult closes it.
		m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, GameDefine.NO_GCM_REG_ID, new ClientMgr.delReturn(OnLoginResult));
        
        return true;
    }
    public void OnGetGCMKey(bool bSuccess, string strKey)
    {
        if (bSuccess)
        {
            m_setting.m_GCMRegKey = strKey;
            m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, strKey, new ClientMgr.delReturn(OnLoginResult));
            m_setting.Save();
        }
        else
        {
            // Without a new key, the registration id is replaced by the saved "id" preference,
            // falling back to its current value.
            GameDefine.NO_GCM_REG_ID = PlayerPrefs.GetString("id", GameDefine.NO_GCM_REG_ID);
            m_client.DoLogin(m_setting.m_ID, m_setting.m_Pwd, GameDefine.NO_GCM_REG_ID, new ClientMgr.delReturn(OnLoginResult));
        }
    }

	public void OnLoginResult(bool bSuccess, string strError)
	{
        // The loading popup is closed first, so every branch below starts with it gone.
        Tools.ClosePopupLoadingStill();

		if(bSuccess) 
		{
            if (strError == "0")
            {
                ReadyGoLobby();
            }
            else
            {
                switch (strError)
                {
                    #region 회원가입 2차필요
                    // These two codes take the same path whether bSuccess is true or false. A
                    // UserInfo is built from the global user number and the saved credentials, and
                    // the join popup reopens at the second or third step.
                    case "-1010111": // 2차 인증 완료되지 않은 경우
                        {
                            UserInfo info = new UserInfo();
                            info.m_no = m_global.m_myInfo.m_no;
                            info.m_ID = m_setting.m_ID;
                            info.m_Pwd = m_setting.m_Pwd;
                            GoJoinSecondDepth(info);
                        }
                        break;
                    #endregion

                    #region 회원가입 3차필요
                    case "-1010112": // 약관 미동의
                        {   
                            UserInfo info = new UserInfo();
                            info.m_no = m_global.m_myInfo.m_no;
                            info.m_ID = m_setting.m_ID;
                            info.m_Pwd = m_setting.m_Pwd;
                            GoJoinThirdDepth(info);
                        }
                        break;
                    #endregion

                    #region default:
                    default:
                        {
                            // Any other code shows the server's message and brings the intro back
                            // so the player can log in by hand.
                            string strMsgServer = Tools.GetErrorMsg(strError);

                            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsgServer, null, this.transform, 10f);
                            m_goIntro.SetActive(true);
                        }
                        break;
                    #endregion
                }
            }
		}
        else
		{
            switch(strError) {
                #region 회원가입 2차필요
                case "-1010111": // 2차 인증 완료되지 않은 경우
					{ 
                        UserInfo info = new UserInfo();
                        info.m_no = m_global.m_myInfo.m_no;
                        info.m_ID = m_setting.m_ID;
                        info.m_Pwd = m_setting.m_Pwd;
                        GoJoinSecondDepth(info);
					}
					break;
                #endregion

                #region 회원가입 3차필요
                case "-1010112": // 약관 미동의
					{ 
						UserInfo info = new UserInfo();
                        info.m_no = m_global.m_myInfo.m_no;
                        info.m_ID = m_setting.m_ID;
                        info.m_Pwd = m_setting.m_Pwd;
                        GoJoinThirdDepth(info);
					}
					break;
				#endregion
                
				#region default:
				default:
					{
						string strMsgServer = Tools.GetErrorMsg(strError);
						// A failed call reporting "0" gets a fixed message in place of the
						// looked-up one.
						if(strError == "0") 
						{
							strMsgServer = "网络连接不稳定,到山顶上试一试!!!";
						}
						Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsgServer, null, this.transform, 10f);
                        m_goIntro.SetActive(true);
                    }
					break;
				#endregion
			}
        }
    }

    public void OnAutoLoginErrorAlert(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        // Retries auto-login whatever the answer was. If the saved credentials are gone,
        // DoAutologin returns false and nothing else happens.
        DoAutologin();
    }

    public void OnShowLogin() 
    {
        // Input is disabled before the login popup opens.
        m_global.EnableInput(false);
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        Tools.ShowPopupLogin(this, this.transform, 50f);
    }

    public void ShowJoin() 
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        Tools.ShowPopupJoin(this, Tools.JoinDepth.FIRST, this.transform, 50f, null);
    }

    public void OnShowJoin()
    {
        Tools.ShowPopupLoadingStill(this.transform, 10f);
        // The loading popup stays for 0.5 s while the terms popup is loaded from Resources and
        // shown in the intro state.
        StartCoroutine(coCloseLoadingStill());
        ((GameObject)Instantiate(Resources.Load("Intro/pref/prefPopupTerm"))).GetComponent<UITerm>().ShowPopup(this, UITerm.STATE_INTRO, transform, 50f);
    }

    public void OnGuestLogin() 
    {
        PopupLoading.isRotation = true;
        Tools.ShowPopupLoadingStill(this.transform, 10f);

        // The guest flag is set before the request, so later screens see a guest session.
        m_global.m_bGuestLogin = true;
        m_client.DoGuestGame(100,
			new ClientMgr.delReturn(OnGuestLoginResult));
    }

    public void OnGuestLoginResult(bool bSuccess, string strError) 
    {
        m_global.EnableInput(false);
        Tools.ClosePopupLoadingStill();

        // Input is turned off and the gender picker opens for any result. The picker turns input
        // back on in its Start.
        Tools.ShowPopupSelectGender(this.transform, 50f);
    }

    public void GoJoinSecondDepth(UserInfo info) 
    {
        Tools.ShowPopupJoin(this, Tools.JoinDepth.SECOND, this.transform, 50f, info);
    }

    public void GoJoinThirdDepth(UserInfo info) 
    {
        Tools.ShowPopupJoin(this, Tools.JoinDepth.THIRD, this.transform, 50f, info);
    }

    public void ReadyGoLobby() 
    {
        Config.PATCH_STATE patch = Config.instance.CheckVersion();

        // A forced update gives only an OK button, so the player stays off the lobby path. A
        // recommended update offers Yes or No, and both reach Ready through GoStore. A state not
        // listed here leaves the screen as it is.
        switch (patch)
        {
            case Config.PATCH_STATE.PS_NONE:
                Ready();
                break;

            case Config.PATCH_STATE.PS_ENFORCE:
                {
                    string strMsg = ErrorMsg.instance.GetMsg("-9999999");
                    Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMsg, GoStore, this.transform, 10f);
                }
                break;

            case Config.PATCH_STATE.PS_RECOMM:
                {
                    string strMsg = ErrorMsg.instance.GetMsg("-9999998");
                    Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, strMsg, GoStore, this.transform, 10f);
                }
                break;
        }
    }

    private void Ready() 
    {
        string str = PlayerPrefs.GetString("firstpopup");
        if (str.CompareTo("1") == 0)
            m_popupBanner.ShowPopup();

       // The login UI is hidden and the animated go-next button takes its place.
       m_goIntro.SetActive(false);
       m_btnGoNext.gameObject.SetActive(true);
       m_spriteGoNext.GetComponent<Animation>().Play();
    }

    /// <summary>
    /// OK and Yes open the store; Yes on a recommended update then goes on to Ready, for when the
    /// player comes back, and so does any other answer, such as No.
    /// </summary>
    public void GoStore(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
    {
        switch(answer) 
        {
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_OK:
                Application.OpenURL(Config.instance.STORE_URL);
                break;
            case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
                Application.OpenURL(Config.instance.STORE_URL);
                Ready();
                break;

            default:
                Ready();
                break;
        }
    }

    public void GoLobby() 
    {
        m_global.GoScene("Lobby");
    }

	public void GetItemTable()
	{	
		PopupLoading.isRotation = true;
        Tools.ShowPopupLoadingStill(this.transform, -10f);
        // The result is not inspected. The callback always leads on to the lobby through
        // CheckBillAdjust.
        m_client.DoGetItemMasterInfo(new ClientMgr.delReturn(OnGetItemTableResult));
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	}

	public void OnGetItemTableResult(bool bSuccess, string strError)
	{
        CheckBillAdjust();
	}

    public void CheckBillAdjust()
    {
        GoLobby();
    }

    public void OnOrderResult(bool bSuccess, string strError)
    {
        // Replies that arrive while others are still pending return early. Only the last one goes
        // on.
        m_recoverCount--;        
        if (m_recoverCount > 0)
        {
            return;
        }

        foreach (BillingInfo info in m_billMgr.m_list)
        {
            if (false == info.m_bInProgress)
            {
                continue;
            } 
            else
            {
                // Each in-progress order gets one recovery request, and each request raises the
                // counter that OnRecoverResult counts down.
                m_client.DoRecoverGem(info.m_orderNo, "S", "R", new ClientMgr.delReturn(OnRecoverResult));
                m_recoverCount++;
            }
        }

        // The list is cleared once the requests are sent. The order numbers were already passed to
        // the requests.
        m_billMgr.Clear();

        // When no recovery was requested, the lobby is entered right away. Otherwise the last
        // OnRecoverResult does it.
        if (m_recoverCount == 0)
        {
            Tools.ClosePopupLoadingStill();
            GoLobby();
        }
    }

    public void OnRecoverResult(bool bSuccess, string strError)
    {
        // Each reply lowers the counter. The one that brings it to zero or below closes the
        // loading popup and enters the lobby.
        m_recoverCount--;
        if (m_recoverCount > 0)
        {
            return;
        }
        Tools.ClosePopupLoadingStill();
        GoLobby();
    }

    IEnumerator coCloseLoadingStill()
    {
        yield return new WaitForSeconds(0.5f);
        Tools.ClosePopupLoadingStill();       
    }
}
