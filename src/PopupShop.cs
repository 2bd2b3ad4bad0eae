/*
 * Shop popup holding several UIShop tabs, only one shown at a time, registered on the GlobalMgr
 * popup stack. ShowPopup initialises, places and animates it and asks the selector for the
 * starting tab. Closing hides it off screen instead of destroying it, then runs the optional
 * callback.
 */
using UnityEngine;
using System.Collections;

public class PopupShop : UIPopup 
{
	public delegate void delReturn();
	private delReturn m_del = null;

	public ShopSelector m_selector;


	public UIShop[] m_shop	= new UIShop[6];
	public int	m_mode			= 0;

	GlobalMgr m_global   = null;
	ClientMgr m_client   = null;

	public UnityEngine.Animation m_ani;

	public void ShowPopup(int shopType, UnityEngine.Transform trans, float zDeltaPos, delReturn del = null)
	{
		Init();

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		if (trans == null)
		{
			this.transform.position = new UnityEngine.Vector3(0f, 0f, zDeltaPos);
		}
		else
		{
			this.transform.position = new UnityEngine.Vector3(0f, 0f, trans.position.z + zDeltaPos);
		}
		
		m_ani.Play("PopupAppearVertical");


		// Tab numbers below 1 become 1; the loops only touch indices 1 to 5, so m_shop[0] is never
		// shown or parented.
		if (shopType < 1)
			shopType = 1;

		SetMode(shopType);
		m_del = del;

		Tools.ClosePopupLoadingStill();

		UnityEngine.Debug.Log("ShowPopup()");

	}

	void Init() {
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();

		m_global.AddPopup(this);

		for (int i = 1; i < 6; i++)
		{
			m_shop[i].SetParent(this);
		}

		// Closes any lingering loading popup again half a second after Init, in addition to the
		// immediate close in ShowPopup.
		StartCoroutine(closeloadings());

	}

	public void SetMode(int mode)
	{
		m_selector.OnSelect(mode);
	}

	public void OnSelect(int mode)
	{
		m_mode = mode;

		for (int i = 1; i < 6; i++)
		{
			// Only the shop whose index equals the mode is shown; every other tab is hidden.
			m_shop[i].Show(m_mode == i);
		}
	}
	
	public override void OnEscape()
	{
		OnClose();
	}

	public void OnClose()
	{
		// Closing is refused while a store purchase is in progress.
		if (IosManager.Instance.isBuying() == 1)
		{
			return;
		}

		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		m_ani.Play("PopupDisappearVertical");

		m_global.PopPopup();
		StartCoroutine(close());
	}

	public void Hide() {
		// Moves the popup far back along z so it leaves view while the object stays alive.
		this.transform.position = new UnityEngine.Vector3(0f, 0f, -10000f);
	}
	

	IEnumerator close()
	{
		yield return new UnityEngine.WaitForSeconds(0.5f);
		Hide();

		if (m_del != null)
		{
			m_del();
		}
	}

	void OnApplicationPause(bool paused) {
		// On resume the character info is refreshed, but only once Init has set the client.
		if (paused == false && m_client != null)
			m_client.DoRefreshCharInfo(null);
	}

	IEnumerator closeloadings() 
	{
		yield return new UnityEngine.WaitForSeconds(0.5f);
		Tools.ClosePopupLoadingStill();
	}
}
