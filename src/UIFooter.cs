/*
 * Six-button bottom menu that switches scenes. Init finds the children btn_0 to btn_5 and each
 * one's glow child, disables the button whose scene is already loaded and binds handlers by name.
 * New-icons 2 and 3 follow the Setting friend and chat flags, checked at start and then every ten
 * seconds. Selecting a menu highlights its button, shows the camera loading screen and loads the
 * scene at that index of GameDefine.MENU_SCENE_NAME.
 */
using UnityEngine;
using System.Collections;

public class UIFooter : MonoBehaviour
{
    private const float CHECK_TERM = 10.0f;

    UIButton[] m_btn = new UIButton[6];
    PackedSprite[] m_glow = new PackedSprite[6];

    /// <summary>
    /// Assigned in the inspector; all six entries must be set, because Init and CheckNew index
    /// every one of them.
    /// </summary>
    public PackedSprite[] m_iconNew = new PackedSprite[6];

    GlobalMgr m_global;
    public Setting m_setting;
    public Texture2D texture;

    float m_lastCheckTime;



    void Init()
    {
        m_global = GlobalMgr.instance;
        m_setting = Setting.instance;

        string strCurSceneName = Application.loadedLevelName;
        for (int i = 0; i < 6; i++)
        {
            m_btn[i] = transform.FindChild("btn_" + i).GetComponent<UIButton>();
            m_btn[i].scriptWithMethodToInvoke = this;

            m_glow[i] = m_btn[i].
                transform.FindChild("glow").
                GetComponent<PackedSprite>();

            // Button index i must line up with MENU_SCENE_NAME[i], the same table OnSelect loads
            // from.
            if (strCurSceneName.Equals(GameDefine.MENU_SCENE_NAME[i]) == true)
            {
                m_btn[i].SetControlState(UIButton.CONTROL_STATE.DISABLED);
            }
        }

        m_btn[0].methodToInvoke = "OnLobby";
        m_btn[1].methodToInvoke = "OnProfile";
        m_btn[2].methodToInvoke = "OnFriend";
        m_btn[3].methodToInvoke = "OnChat";
        m_btn[4].methodToInvoke = "OnInvite";
        m_btn[5].methodToInvoke = "OnMore";

        m_iconNew[0].Hide(true);
        m_iconNew[1].Hide(true);
        m_iconNew[4].Hide(true);
        m_iconNew[5].Hide(true);

    }

    void Start()
    {
        Init();

        CheckNew();

        m_lastCheckTime = Time.time;
    }

    public void CheckNew()
    {
        m_iconNew[2].Hide(!m_setting.m_bCheckFriend);
        if (m_setting.m_bCheckFriend)
        {
            m_iconNew[2].PlayAnim(0);
        }

        m_iconNew[3].Hide(!m_setting.m_bCheckChat);
        if (m_setting.m_bCheckChat)
        {
            m_iconNew[3].PlayAnim(0);
        }
    }

    void Update()
    {
        float curTime = Time.time;
        float term = curTime - m_lastCheckTime;
        // The test is strictly greater: with the last check at 3.0 s, a frame at 13.1 s (term
        // 10.1) checks again, and one at 13.0 s does not.
        if (CHECK_TERM < term)
        {
            m_lastCheckTime = curTime;

            CheckNew();
        }
    }

    public void OnLobby()
    {
        OnSelect(0);
    }


    public void OnProfile()
    {
        // Points the shown profile at the player's own number before the profile scene loads.
        m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;
        OnSelect(1);
    }

    public void OnFriend()
    {
        // Clearing the flag makes CheckNew hide the friend new-icon.
        m_setting.m_bCheckFriend = false;
        OnSelect(2);
    }

    public void OnChat()
    {
        m_setting.m_bCheckChat = false;
        OnSelect(3);
    }


    public void OnInvite()
    {
    }

    public void OnMore()
    {
        OnSelect(5);
    }

    //메뉴 선택.
    public void OnSelect(int menu)
    {
        
        m_iconNew[4].Hide(true);
        m_iconNew[5].Hide(true);
        
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        ShowGlow(menu);

        //카메라 로딩 표시후 씬이동.
        CameraMgr cameraMgr = m_global.GetCameraMgr();

        cameraMgr.ShowLoading();

        m_global.GoScene(GameDefine.MENU_SCENE_NAME[menu]);
    }

    void ShowGlow(int menu)
    {
        for (int seq = 0; seq < 6; seq++)
        {
            // The chosen button is disabled and glows, and every other button returns to normal
            // with no glow.
            m_btn[seq].SetControlState((seq == menu) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
            m_glow[seq].Hide(!(seq == menu));
        }
    }

    IEnumerator StartAni()
    {
        float aniGap = 0.5f;

        yield return new WaitForSeconds(aniGap);

        int seq = 0;
        while (seq < 6)
        {
            m_btn[seq].GetComponent<Animation>().Play();
            seq++;
        }
    }
}
