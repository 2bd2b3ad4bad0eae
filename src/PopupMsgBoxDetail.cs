/*
 * Detail popup for a single message. Show wires the buttons, requests the sender's profile for the
 * thumbnail, and sets its own z from the caller. Start plays the open animation and fills in the
 * text half a second later. OK and Cancel each ask for confirmation, send an invite update with
 * action 1 or 2, and then receive the message. Two error codes instead offer the VIP shop. Closing
 * refreshes the parent list, pops the popup stack, and destroys the object after the close
 * animation.
 */
using UnityEngine;
using System.Collections;

public class PopupMsgBoxDetail : UIPopup
{
	public GameObject m_goPopup;

	public UIThumbNail m_thumbNail;
	public UIScrollList m_ctrlList;
	public UIListItem m_listItem;
	public SpriteText m_txtItem;

	/// <summary>
	/// The list item is always 3.10 wide and at least 1.90 tall.
	/// </summary>
	private const float CELL_WIDTH = 3.10f;
	private const float CELL_MIN_HEIGHT = 1.90f;

	public UIButton m_btnProfile_0;
	public UIButton m_btnProfile_1;
	public UIButton m_btnOK;
	public UIButton m_btnCancel;
	public UIButton m_btnClose;

	private MessageBoxInfo m_msg;
	private PopupMsgBox m_parent;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	private int m_actionType;

	/// <summary>
	/// Show must run before Start, because coOpen uses the m_global that Init sets. This holds when
	/// Show is called right after Instantiate.
	/// </summary>
	void Start()
	{
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);
		StartCoroutine(coOpen());
	}

	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_btnProfile_0.scriptWithMethodToInvoke = this;
		m_btnProfile_1.scriptWithMethodToInvoke = this;
		m_btnOK.scriptWithMethodToInvoke = this;
		m_btnCancel.scriptWithMethodToInvoke = this;
		m_btnClose.scriptWithMethodToInvoke = this;

		m_btnProfile_0.methodToInvoke = "ShowProfie";
		m_btnProfile_1.methodToInvoke = "ShowProfie";
		m_btnOK.methodToInvoke = "OnOK";
		m_btnCancel.methodToInvoke = "OnCancel";
		m_btnClose.methodToInvoke = "OnClose";
	}

	public void Show(MessageBoxInfo msg, PopupMsgBox parent, Transform transParent, float zDelta)
	{
		Init();


		m_client.DoGetProfile(m_global.m_myInfo.m_no, msg.m_no, OnProfileResult);

		m_parent = parent;
		m_msg = msg;

		// x and y are zeroed and z is offset from the caller. For example, a caller at z -5 with
		// zDelta -3 puts this popup at -8.
		transform.position = new Vector3(0, 0, transParent.position.z+zDelta);
	}

	public void OnProfileResult(bool bSuccess, string strError)
	{
		if (bSuccess)
		{
			m_thumbNail.Set(m_global.m_showProfile.GetPhotoURL(PhotoInfo.PHOTO_TYPE.PHOTO_SMALL, -1));
		}
	}

	public void Set()
	{
		SetText();
	}

	/// <summary>
	/// Writes the sender's number into the shared m_showProfile, so that the profile popup opened
	/// next shows the sender.
	/// </summary>
	public void ShowProfie()
	{
		m_global.m_showProfile.m_no = m_msg.m_no;

		Tools.ShowPopupProfile(transform, -1f);
	}

	/// <summary>
	/// The action is stored because the reply callback receives only the answer. OK sends action 1
	/// and Cancel sends action 2.
	/// </summary>
	public void OnOK()
	{
		m_actionType = 1;

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
		                           ErrorMsg.instance.GetMsg(1100001),
		                           OnUpdateFriendReply,
		                           transform,
		                           -3f);
	}

	public void OnCancel()
	{
		m_actionType = 2;

		Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
		                           ErrorMsg.instance.GetMsg(1100002),
		                           OnUpdateFriendReply,
		                           transform,
		                           -3f);
	}

	public void OnUpdateFriendReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			Tools.ShowPopupLoading(transform, _POPUP_UP_POS);

			m_client.DoUpdateInvite(m_msg.m_no, m_actionType, OnUpdateFriendResult);

			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}

	/// <summary>
	/// Codes -2015101 and -2015301 stop the flow and offer the shop. Every other outcome, success
	/// or not, goes on to receive the message. The loading popup stays open until OnReceiveResult
	/// closes it.
	/// </summary>
	public void OnUpdateFriendResult(bool bSuccess, string strError)
	{
		if (!bSuccess)
		{
			string strMsg = ErrorMsg.instance.GetMsg(strError);
			switch (strError)
			{
			case "-2015101":
			case "-2015301":
				Tools.ClosePopupLoading();
				Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO,
				                           strMsg,
				                           OnServerResultReply,
				                           transform,
				                           -3f);

				break;
			default:
				m_client.DoReceiveGift(m_msg, OnReceiveResult);
				break;
			}
		}
		else
		{
			m_client.DoReceiveGift(m_msg, OnReceiveResult);
		}
	}

	/// <summary>
	/// The popup closes whether or not the receive succeeded.
	/// </summary>
	public void OnReceiveResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			m_parent.UpdateList();
		}

		OnClose();
	}

	public void OnServerResultReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch (answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			OnShop();
			break;
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_NO:
			break;
		}
	}

	public void OnShop()
	{
		Tools.ShowShopPopup(GlobalDefine.SHOP_CATEGORY_VIP, transform, _POPUP_UP_POS, null);
	}

	public void OnClose()
	{
		m_parent.UpdateList();
		StartCoroutine(coClose());
	}

	private IEnumerator coOpen()
	{
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");

		m_global.AddPopup(this);

		yield return new WaitForSeconds(0.5f);

		Set();
	}

	/// <summary>
	/// The popup is popped from GlobalMgr at once. The object is destroyed 0.5 s later, after the
	/// disappear animation.
	/// </summary>
	private IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");

		m_global.PopPopup();

		yield return new WaitForSeconds(0.5f);

		DestroyImmediate(gameObject);
	}

	/// <summary>
	/// The height comes from the text bounds. For example, a top at y 1.2 and a bottom at y -0.5
	/// give 1.7, which is raised to the 1.90 minimum. The text is then placed at x -1.55 and at
	/// half the height.
	/// </summary>
	private void SetText()
	{
		m_txtItem.Text = m_msg.m_strMsg;

		Vector3 p0 = m_txtItem.TopLeft;
		Vector3 p1 = m_txtItem.BottomRight;

		float fHeight = -(p1.y - p0.y);
		if (fHeight < CELL_MIN_HEIGHT)
			fHeight = CELL_MIN_HEIGHT;

		m_listItem.SetSize(CELL_WIDTH, fHeight);
		m_txtItem.transform.localPosition = new Vector3((CELL_WIDTH / 2f) * -1f,
		                                              fHeight * 0.5f,
		                                              0f);
		m_ctrlList.AddItem(m_listItem);
	}
}
