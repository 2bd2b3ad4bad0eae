/*
 * Shows the gift and message box popup. Show registers it with GlobalMgr, plays the open animation
 * and asks ClientMgr for the gift list. The result callback rebuilds the scroll list from
 * GlobalMgr.m_msgBoxList and updates the count badge. Cells call UpdateList again after each
 * receive, so every refresh rebuilds the list from the shared data.
 */
using UnityEngine;

public class PopupMsgBox : UIPopup
{
	private const int BTN_STATE_0 = 0;
	private const int BTN_STATE_1 = 1;
	private const int MAX_BTN_STATE = 2;

	private GlobalMgr m_global;
	private ClientMgr m_client;

	public UIScrollList m_list;
	private GameObject m_pref;

	public UIItemCount m_uiGiftCount;

	/// <summary>
	/// Index 0 is shown when m_showCount is zero or less, and index 1 otherwise.
	/// </summary>
	public UIButton[] m_btnShowGiftPopup = new UIButton[MAX_BTN_STATE];

	public GameObject m_goNoData;


	void Start()
	{
		// Animation 끝나기 전에 터치 방지.
		transform.localScale = new Vector3(0f, 1f, 0f);
	}

	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		
		m_goNoData.SetActive(false);
	}

	public void Show()
	{
		Init();

		m_global.AddPopup(this);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		GetComponent<Animation>().Play("PopupAppearVertical");

		UpdateList();
	}

	public void UpdateList()
	{
		Tools.ShowPopupLoading(transform, -50f);

		m_client.DoGetGiftList(OnGiftListResult);
	}

	/// <summary>
	/// The count and buttons are updated even when the request fails, using whatever m_showCount
	/// the shared list already holds.
	/// </summary>
	public void OnGiftListResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();

		if (bSuccess)
		{
			MakeList();
		}

		SetGiftCount( m_global.m_msgBoxList.m_showCount);
	}

	/// <summary>
	/// The cell prefab is loaded once and cached. The list is emptied, then one cell is created per
	/// message in list order.
	/// </summary>
	private void MakeList()
	{
		if(m_pref == null)
		{
			m_pref = Resources.Load("Lobby/pref/prefMsgBoxCell") as GameObject;
		}

		m_list.ClearList( true );

		for (int i = 0; i < m_global.m_msgBoxList.GetCount(); i++)
		{
			MessageBoxInfo info = m_global.m_msgBoxList.GetAt(i);

			UIListItem item = m_list.CreateItem(m_pref);

			PopupMsgBoxCell cell = item.GetComponent<PopupMsgBoxCell>();

			cell.Set(this, info);
		}

		// Init hides this marker each time the popup is shown.
		if(m_global.m_msgBoxList.GetCount() == 0)
		{
			m_goNoData.SetActive(true);
		}
	}

	public void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		GetComponent<Animation>().Play("PopupDisappearVertical");
		m_global.PopPopup();
	}

	public override void OnEscape()
	{
		Close();
	}

	/// <summary>
	/// Reads GlobalMgr.instance again, so this does not depend on Init having run.
	/// </summary>
	public void SetGiftCount(int count)
	{
		m_global = GlobalMgr.instance;

		m_uiGiftCount.SetNum(m_global.m_msgBoxList.m_showCount);

		if (m_global.m_msgBoxList.m_showCount <= 0)
		{
			m_btnShowGiftPopup[BTN_STATE_0].gameObject.SetActive (true);
			m_btnShowGiftPopup[BTN_STATE_1].gameObject.SetActive (false);
		}
		else
		{
			m_btnShowGiftPopup[BTN_STATE_0].gameObject.SetActive (false);
			m_btnShowGiftPopup[BTN_STATE_1].gameObject.SetActive (true);
		}

	}
}
