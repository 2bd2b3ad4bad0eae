/*
 * One row of the message box list. Set picks the background, icon and buttons from the message
 * type and wires all three buttons to this cell. The click handlers either open a detail popup or
 * ask the server to receive the gift. After a successful receive, and again when a result popup is
 * answered, the parent list is refreshed through PopupMsgBox.UpdateList.
 */
using UnityEngine;

public class PopupMsgBoxCell : MonoBehaviour
{
	/// <summary>
	/// These are the frame indices passed to PlayAnim for both the background and icon sprites.
	/// </summary>
	private const int TYPE_ADMIN = 0;
	private const int TYPE_USER = 1;

	public PackedSprite m_bg;
	public PackedSprite m_icon;
	public SpriteText m_txtMsg;
	public UIButton m_btnReceive;
	public UIButton m_btnConfirm;
	public UIButton m_btnView;

	private PopupMsgBox m_parent;
	private MessageBoxInfo m_msg;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	public void Set(PopupMsgBox parent, MessageBoxInfo msg)
	{
		m_parent = parent;
		m_msg = msg;

		switch (m_msg.m_type)
		{
		case MessageBoxInfo.MESSAGE_TYPE.MT_ADMIN: // 관리자.
		{
			m_bg.PlayAnim(TYPE_ADMIN);

			m_icon.PlayAnim(TYPE_ADMIN);

			// Admin messages with an attached item show Receive, and those without show Confirm.
			if(m_msg.m_bItemAttached == true)
			{
				m_btnReceive.Hide(false);
				m_btnConfirm.Hide(true);
			}
			else
			{
				m_btnReceive.Hide(true);
				m_btnConfirm.Hide(false);
			}

			m_btnView.Hide( true );
		}
		break;
		case MessageBoxInfo.MESSAGE_TYPE.MT_USER: // 유저쪽지.
		{
			m_bg.PlayAnim(TYPE_USER);

			m_icon.PlayAnim(TYPE_USER);

			m_btnReceive.Hide(true);
			m_btnConfirm.Hide(true);

			m_btnView.Hide(false );
		}
		break;
		}

		// Confirm and Receive share OnReceiveClick, so confirming a plain admin message also goes
		// through DoReceiveGift.
		m_btnReceive.scriptWithMethodToInvoke = this;
		m_btnReceive.methodToInvoke = "OnReceiveClick";

		m_btnConfirm.scriptWithMethodToInvoke = this;
		m_btnConfirm.methodToInvoke = "OnReceiveClick";

		m_btnView.scriptWithMethodToInvoke = this;
		m_btnView.methodToInvoke = "OnViewClick";

		Tools.SetText(m_txtMsg, m_msg.m_strMsg, 4);
	}

	public void OnViewClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		// The detail prefab is loaded on every click. Show places the new popup at this cell's z
		// minus 3.
		GameObject obj = Resources.Load("Lobby/pref/prefPopupMsgBoxDetail") as GameObject;
		GameObject goPopup = Instantiate(obj) as GameObject;

		PopupMsgBoxDetail popupDetail = goPopup.GetComponent<PopupMsgBoxDetail>();

		popupDetail.Show(m_msg, m_parent, transform, -3f);
	}


	public void OnReceiveClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Tools.ShowPopupLoading(transform, UIPopup._POPUP_UP_POS);

		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_client.DoReceiveGift(m_msg, OnReceiveResult);
	}

	/// <summary>
	/// On success the list is refreshed at once. A confirmation popup appears only for messages
	/// with an item attached, and answering it refreshes the list again through OnReply. On
	/// failure, the message text is looked up by the server's error code.
	/// </summary>
	public void OnReceiveResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_parent.UpdateList();

			if (m_msg.m_bItemAttached)
			{
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
				                           ErrorMsg.instance.GetMsg(2100000),
				                           OnReply,
				                           transform,
				                           UIPopup._POPUP_UP_POS);

			}

		}
		else
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK,
			                           ErrorMsg.instance.GetMsg(strError),
			                           OnReply,
			                           transform,
			                           UIPopup._POPUP_UP_POS);
		}
	}

	public void OnReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{	
		m_parent.UpdateList();
	}
}
