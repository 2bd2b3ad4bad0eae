/*
 * Shows a popup where the player types a memo to another user and pays the displayed price to send
 * it. The caller sets the target and a callback parent through Show. Start scales the panel to
 * zero and plays the appear animation, and only then measures and shows the IMGUI text area.
 * Whenever a small message popup appears, m_bShowInput turns off, and coShowGUI turns it back on
 * afterwards. Closing pops the popup, plays the disappear animation and destroys the object.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupSendMsg : UIPopup {
	#region members

	public GameObject		m_goPopup;
	public SpriteText		m_txtPrice;

	public UIButton			m_btnOK;
	public UIButton			m_btnCancel;

    public PackedSprite     m_imgFemaleFree;

	/// <summary>
	/// Measured from m_textArea after the appear animation, because the panel starts at zero scale
	/// and the sprite's rectangle is only final then.
	/// </summary>
	Rect					m_rcTextArea		= new Rect();
	
	/// <summary>
	/// Controls whether OnGUI draws the text area; it is turned off while another popup is up,
	/// since the IMGUI field would otherwise draw over it.
	/// </summary>
	bool					m_bShowInput;
	
	string					m_inputString		= string.Empty;

	GUISkin					m_guiSkin;
	GlobalMgr				m_global;
	ClientMgr				m_client;
	Config					m_config;
	long					m_targetUserNo;
    public SimpleSprite     m_textArea;
	
	PopupInviteFriendfinished		m_parent;
	#endregion

	#region MonoBehaviour function

	void Start() {
		m_goPopup.transform.localScale			= new Vector3( 0f, 0f, 1f );
		Init();

		StartCoroutine( coOpen() );
	}
	#endregion

	#region public function
	
	public void Show( long targetUserNo, PopupInviteFriendfinished parent, Transform transParent, float zDelta ) {
		m_targetUserNo							= targetUserNo;
		m_parent								= parent;
		// The popup is centred at x and y 0 and offset in depth from the given parent by zDelta.
		transform.position						= new Vector3( 0, 0, transParent.position.z + zDelta );
	}
	#endregion
	
	void Init() {
		m_global								= GlobalMgr.instance;
		m_client								= m_global.GetClientMgr();
		m_config								= Config.instance;

		GUISkinManager		mgrGUISkin			= GUISkinManager.GetMgr();
		m_guiSkin								= mgrGUISkin.m_skinInput;
		
		int price = 0;
		// The sale price replaces the normal price only while SEND_MEMO_IN_SALE is set.
		if(m_config.SEND_MEMO_IN_SALE)
		{
			price = m_config.SEND_MEMO_SALED_PRICE;
		}
		else
		{
			price = m_config.SEND_MEMO_PRICE;
		}
		m_txtPrice.Text					= price.ToString();
		
		// The buttons call OnOK and OnCancel by name on this script, so renaming those methods
		// breaks them.
		m_btnOK.scriptWithMethodToInvoke		= this;
		m_btnCancel.scriptWithMethodToInvoke	= this;
		
		m_btnOK.methodToInvoke					= "OnOK";
		m_btnCancel.methodToInvoke				= "OnCancel";

        // The female-free image is hidden for male players.
        m_imgFemaleFree.Hide( GlobalMgr.instance.m_myInfo.m_gender == Info.GENDER.MALE );
		m_global.AddPopup( this );
	}
	
	public void OnOK() {
		// An empty memo is never sent; the message's reply runs OnErrorReply, which brings the
		// input back.
		if( m_inputString.Length <= 0 ) {
			m_bShowInput						= false;
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg( 2900101 ), OnErrorReply, transform, _POPUP_UP_POS );
			return ;
		}
		
		m_bShowInput							= false;
		Tools.ShowPopupLoading( transform, _POPUP_UP_POS );
		m_client.DoSendMemo( m_global.m_myInfo, m_global.m_myCharInfo, m_targetUserNo, m_inputString,OnSendMemoResult );
	}
	
	public void OnSendMemoResult( bool bSuccess, string strError ) {
		Tools.ClosePopupLoading();
		if( bSuccess ) {
			
			// The parent is told about success before this popup closes.
			m_parent.OnSendMsgSuccess();
			
			// Closed first, so its PopPopup takes this popup and not the message shown next.
			OnClose();
			Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg( 2019000 ), null, transform, _POPUP_UP_POS );
		}
		else {
			switch( strError ) {
				case "-2019101":
					// Only this code offers a yes/no choice; yes closes this popup and opens the
					// gold shop tab.
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg( strError ), OnGoShopReply, transform, _POPUP_UP_POS );
					break;
				default:
					Tools.ShowCommonPopupSmall( UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg( strError ), OnGoShopReply, transform, _POPUP_UP_POS );
					break;
			}
		}
	}
	
	public void OnGoShopReply( UICommonPopupSmall.POPUP_ANSWER_TYPE type ) {
		switch( type ) {
			case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
				OnClose();
				Tools.ShowShopPopup( GlobalDefine.SHOP_CATEGORY_GOLD, transform, _POPUP_UP_POS, null );
				break;
			default :
				StartCoroutine( coShowGUI() );
				break;
		}
	}

	public void OnErrorReply( UICommonPopupSmall.POPUP_ANSWER_TYPE answer ) {
		StartCoroutine( coShowGUI() );		
	}

	/// <summary>
	/// The 0.3-second delay keeps the text area hidden while the message popup closes.
	/// </summary>
	IEnumerator coShowGUI() {
		yield return new WaitForSeconds( 0.3f );
		m_bShowInput							= true;
	}

	public void OnCancel() {
		OnClose();
	}
	
	void OnClose() {
		m_bShowInput							= false;
		m_global.PopPopup();
		
		StartCoroutine( coClose() );
	}
	
	void OnGUI() {
		if( m_bShowInput == false ) {
			return ;
		}
		
		GUI.skin								= m_guiSkin;
		// GUI.TextArea limits the memo to 300 characters.
		m_inputString							= GUI.TextArea( m_rcTextArea, m_inputString, 300 );
	}

	IEnumerator coOpen() {
		m_goPopup.GetComponent< Animation >().Play( "Appear4Way" );
		yield return new WaitForSeconds( 0.5f );
		
		m_rcTextArea							= Tools.GetSpriteGUIRect( m_textArea );
		m_bShowInput							= true;
	}

	IEnumerator coClose() {
		m_goPopup.GetComponent< Animation >().Play( "Disappear4Way" );
		yield return new WaitForSeconds( 0.5f );
		// The destroy waits 0.5 seconds for the disappear animation.
		DestroyImmediate( this.gameObject );
	}

	public override void OnEscape() {
		OnClose();
	}
}
