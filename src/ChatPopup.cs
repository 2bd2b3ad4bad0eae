/*
 * Shows a confirm popup for exit, block or report in a chat UI: ShowPopup stores the type and
 * parent, activates the object and sets up sprites and button callbacks. OK calls the matching
 * ChatUI method only when the check toggle is set, and both buttons then animate the popup out.
 */
using UnityEngine;
using System.Collections;

/// <summary>
/// 차단
/// 신고
/// 나가기 팝업
/// </summary>
public class ChatPopup : MonoBehaviour {
	/// <summary>
	/// These values are also passed to PlayAnim as animation indexes for the three sprites.
	/// </summary>
	public const int POPUP_TYPE_EXIT = 0;
	public const int POPUP_TYPE_BLOCK = 1;
	public const int POPUP_TYPE_REPORT = 2;
	public const int MAX_POPUP_TYPE = 3;
	//타이틀
	public PackedSprite m_txtTitle;
	//내용
	public PackedSprite m_txtDesc;
	public PackedSprite m_txtBtn;
	//체크
	public UIStateToggleBtn m_check;
	//확인
	public UIButton m_btnOK;
	//취소
	public UIButton m_btnCancel;

	private ChatUI m_chatUI;
	private int m_popupType;

	void Start() {
		this.gameObject.SetActive( false );
	}

	void Init() {
		m_txtTitle.PlayAnim( m_popupType );
		m_txtDesc.PlayAnim( m_popupType );
		m_txtBtn.PlayAnim( m_popupType );
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.methodToInvoke = "OnCancel";
		// The check resets to state 0 on every show, so OK does nothing until it is ticked.
		m_check.SetToggleState( 0 );
	}

	public void ShowPopup(int type, ChatUI parent) {
		m_chatUI = parent;
		m_popupType = type;
		this.gameObject.SetActive( true );
		Init();
		GetComponent < Animation > ().Play("PopupAppearVertical");
	}

	void Close() {
		StartCoroutine( close() );
	}
		
	public void OnOK() {
		if (m_check.StateNum == 0) {
			return;
		}

		// Any other type calls nothing but still closes.
		switch (m_popupType) {
			case ChatPopup.POPUP_TYPE_EXIT :	m_chatUI.OnOut();		break;
			case ChatPopup.POPUP_TYPE_BLOCK :	m_chatUI.OnBlock();		break;
			case ChatPopup.POPUP_TYPE_REPORT :	m_chatUI.OnReport();	break;

		}	
		Close();		
	}

	public void OnCancel() {
		Close();		
	}
	
	IEnumerator close() {
		GetComponent < Animation > ().Play("PopupDisappearVertical");
		// The half-second wait lets the disappear animation play before the object is hidden.
		yield return new WaitForSeconds(0.5f);
		this.gameObject.SetActive( false );		
	}
}
