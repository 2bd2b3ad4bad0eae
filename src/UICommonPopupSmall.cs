/*
 * Small OK or Yes/No popup that shows either an image frame or a text message, reports the chosen
 * answer through a delegate and then animates out. Both ShowPopup overloads play the open sound,
 * pick the button group by type, place the popup relative to a parent's depth, bind the three
 * buttons to OnOK, OnNo and OnYes by method name, register with GlobalMgr and close any still
 * loading popup. Each answer handler unregisters, calls the delegate if one was given, and closes.
 */
using UnityEngine;

public class UICommonPopupSmall : UIPopup
{
    //팝업 창 타입.
    public enum POPUP_TYPE
    {
        PT_OK,
        PT_YES_NO,
    }

    //팝업 답 타입.
    public enum POPUP_ANSWER_TYPE
    {
        PAT_OK,
        PAT_YES,
        PAT_NO
    }

    //팝업 텍스트.
    public const int POPUP_TEXT_QUIT_APP = 0;
    public const int POPUP_TEXT_QUIT_GAME = 1;
    public const int POPUP_TEXT_QUIT_GF = 2;
    public const int POPUP_TEXT_QUIT_BUY_COMPLETE = 3;

    //델리게이트.
    public delegate void OnReply(POPUP_ANSWER_TYPE answer);
    /// <summary>
    /// Stays PT_OK until ShowPopup sets it; OnEscape reads it to choose the answer.
    /// </summary>
    POPUP_TYPE m_type;
    OnReply m_del;

    //팝업객체.
    public SpriteText m_txt1;
    public SpriteText m_txt2;
    public PackedSprite m_imgText;
    public GameObject m_uiOK;
    public GameObject m_uiYesNo;
    public UIButton m_btnOK;
    public UIButton m_btnNo;
    public UIButton m_btnYes;



    GlobalMgr m_global;

    /// <summary>
    /// textSeq selects the frame of m_imgText's animation 0, and both text labels are hidden in
    /// this form.
    /// </summary>
    public void ShowPopup(POPUP_TYPE type, int textSeq, OnReply del, Transform transParent, float zPos)
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

        m_type = type;
        m_del = del;



        m_txt1.Hide(true);
        m_txt2.Hide(true);
        m_imgText.Hide(false);
        m_imgText.PlayAnim(0, textSeq);
        
        m_global = GlobalMgr.instance;

        switch (m_type)
        {
            case POPUP_TYPE.PT_OK: 
                m_uiOK.SetActive(true);
                m_uiYesNo.SetActive(false);
                break;
            case POPUP_TYPE.PT_YES_NO: 
                m_uiOK.SetActive(false);
                m_uiYesNo.SetActive(true);
                break;
        }


        // Depth is relative: a parent at z -10 with zPos -2 puts the popup at z -12.
        transform.position = new Vector3(0, 0, transParent.position.z + zPos);
        GetComponent<Animation>().Play("PopupAppearVertical");

        gameObject.name = "Popup";

        // Buttons call back by name, so these strings must match the handler method names below.
        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnNo.scriptWithMethodToInvoke = this;
        m_btnYes.scriptWithMethodToInvoke = this;

        m_btnOK.methodToInvoke = "OnOK";
        m_btnNo.methodToInvoke = "OnNo";
        m_btnYes.methodToInvoke = "OnYes";

        m_global.AddPopup(this);

        Tools.ClosePopupLoadingStill();
    }


    public void ShowPopup(POPUP_TYPE type, string strText, OnReply del, Transform transParent, float zPos)
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

        // Each backslash character becomes a newline, so text such as A\B shows on two lines.
        strText = strText.Replace("\\", "\n");
        m_type = type;
        m_del = del;


        m_txt1.Text = strText;
        m_txt2.Text = strText;
        m_txt1.Hide(false);
        m_txt2.Hide(false);
        m_imgText.Hide(true);

        m_global = GlobalMgr.instance;

        switch (m_type)
        {
            case POPUP_TYPE.PT_OK:
                m_uiOK.SetActive(true);
                m_uiYesNo.SetActive(false);
                break;
            case POPUP_TYPE.PT_YES_NO:
                m_uiOK.SetActive(false);
                m_uiYesNo.SetActive(true);
                break;
        }


        transform.position = new Vector3(0, 0, transParent.position.z + zPos);
        GetComponent<Animation>().Play("PopupAppearVertical");

        gameObject.name = "Popup";

        m_btnOK.scriptWithMethodToInvoke = this;
        m_btnNo.scriptWithMethodToInvoke = this;
        m_btnYes.scriptWithMethodToInvoke = this;

        m_btnOK.methodToInvoke = "OnOK";
        m_btnNo.methodToInvoke = "OnNo";
        m_btnYes.methodToInvoke = "OnYes";

        m_global.AddPopup(this);

        Tools.ClosePopupLoadingStill();
    }

    //팝업 답 OK.
    public void OnOK()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        // Unregistering before the delegate runs means any popup the delegate opens is registered
        // after this one has been removed.
        m_global.PopPopup();

        if (m_del != null)
        {
            m_del(POPUP_ANSWER_TYPE.PAT_OK);
        }

        ClosePopup();
    }

    //팝업 답 Yes.
    public void OnYes()
    {

        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        m_global.PopPopup();

        if (m_del != null)
        {
            m_del(POPUP_ANSWER_TYPE.PAT_YES);
            GameObject obj;
            // After a Yes answer with a delegate, a still loading popup is shown over this popup,
            // but only if a friend list cell object exists in the scene.
            obj = GameObject.Find("prefUIFriendListCell(Clone)");

            if (obj != null)
            {
                Debug.Log("void OnYes()");
                Tools.ShowPopupLoadingStill(this.transform, _POPUP_UP_POS);
            }
        }

        ClosePopup();
    }

    //팝업 답 No.
    public void OnNo()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

        m_global.PopPopup();

        if (m_del != null)
        {
            m_del(POPUP_ANSWER_TYPE.PAT_NO);
        }

        ClosePopup();
    }

    //팝업 닫기.
    public void ClosePopup()
    {
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);


        // Destruction is delayed 0.5 s so the disappear animation can play.
        GetComponent<Animation>().Play("PopupDisappearVertical");
        Destroy(gameObject, 0.5f);
    }

    //처리.
    public override void OnEscape()
    {
        // Escape answers OK on an OK popup and No on a Yes/No popup.
        switch (m_type)
        {
            case POPUP_TYPE.PT_OK:
                OnOK();
                break;
            case POPUP_TYPE.PT_YES_NO:
                OnNo();
                break;
        }
    }
}
