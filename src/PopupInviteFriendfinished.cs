/*
 * Popup with close, profile and send-message buttons. ShowPopup registers it on the global popup
 * stack, places it in front of a parent and wires the buttons by method name, and Start plays the
 * appear animation. The buttons close the popup, open the player's own profile, or open a
 * send-message popup. Closing plays the disappear animation, pops the popup from the stack and
 * destroys it.
 */
using UnityEngine;
using System.Collections;

public class PopupInviteFriendfinished : UIPopup
{	
	public GameObject	m_goPopup;

	public UIButton		m_btnX;
	public UIButton		m_btnExit;
	public UIButton		m_btnProfile;
	public UIButton		m_btnSendMsg;
	
	GlobalMgr			m_global;
	
	bool	m_bSendMsg = false;
	
	// Use this for initialization
	void Start ()
	{
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
	}
	
	public void ShowPopup( Transform transParent, float zDeltaPos )
	{
		m_global = GlobalMgr.instance;
		
		m_global.AddPopup(this);
		
		transform.parent = transParent;	
		transform.position = new Vector3(0, 0, transParent.position.z + zDeltaPos);
		
		// Collapsed to zero height so the appear animation in Start can grow it.
		m_goPopup.transform.localScale = new Vector3(1, 0, 1);
		
		m_btnX.scriptWithMethodToInvoke = this;
		m_btnExit.scriptWithMethodToInvoke = this;
		m_btnSendMsg.scriptWithMethodToInvoke = this;
		m_btnProfile.scriptWithMethodToInvoke = this;
		
		// The buttons call these methods by name, so renaming a method breaks its button.
		m_btnX.methodToInvoke = "OnClose";
		m_btnExit.methodToInvoke = "OnClose";
		m_btnSendMsg.methodToInvoke = "OnSendMsg";
		m_btnProfile.methodToInvoke = "OnProfile";
	}
	
	public void OnProfile()
	{
		// Opens the player's own profile, with Lobby as the only scene in history to return to.
		m_global.m_showProfile.m_no = m_global.m_myInfo.m_no;

		m_global.ClearSceneHistory();
		m_global.AddSceneName( "Lobby" );
		
		m_global.GoScene("Profile");
		
		Tools.PlayBGM((int)GameDefine.BGM_TYPE.PROFILE);
	}
	
	public void OnSendMsg()
	{
		GameObject	prefPopup = Resources.Load("Game/pref/prefPopupSendMsg") as GameObject;
		GameObject		popup = Instantiate(prefPopup) as GameObject;
		
		PopupSendMsg	script = popup.GetComponent<PopupSendMsg>();
		
		// The message goes to the target user, and the new popup is placed under this one, 20
		// units nearer on z.
		script.Show(m_global.m_targetUser.m_no, this, transform, -20.0f);
	}
	
	public void OnSendMsgSuccess()
	{
		m_bSendMsg = true;
		
		m_btnSendMsg.SetControlState( UIButton.CONTROL_STATE.DISABLED );
	}
	
	public void OnClose()
	{		
		StartCoroutine(coClose());
	}
	
	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		
		yield return new WaitForSeconds(0.5f);
				
		// Pops the popup only after the 0.5 second animation wait, then destroys it.
		m_global.PopPopup();
		
		DestroyImmediate(gameObject, false);
	}
	
	public override void OnEscape()
	{
		OnClose();
	}
}
