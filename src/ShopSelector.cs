using UnityEngine;

/// <summary>
/// The tab buttons of PopupShop (its child): tab button i opens shop tab i + 1. The open tab's
/// button is disabled.
/// </summary>
public class ShopSelector : MonoBehaviour
{
	public const int MAX_TAB = 5;

	public UIButton[] m_tab = new UIButton[MAX_TAB];

	PopupShop m_shop;

	void Awake()
	{
		m_shop = transform.parent.GetComponent<PopupShop>();

		for (int i = 0; i < MAX_TAB; i++)
		{
			m_tab[i].scriptWithMethodToInvoke = this;
			m_tab[i].methodToInvoke = "OnTab_" + (i + 1);
		}
	}

	public void OnSelect(int mode)
	{
		for (int i = 0; i < MAX_TAB; i++)
		{
			m_tab[i].SetControlState((i + 1 == mode) ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}

		m_shop.OnSelect(mode);
	}

	void OnTab(int mode)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TAB);
		OnSelect(mode);
	}

	public void OnTab_1()
	{
		OnTab(1);
	}

	public void OnTab_2()
	{
		OnTab(2);
	}

	public void OnTab_3()
	{
		OnTab(3);
	}

	public void OnTab_4()
	{
		OnTab(4);
	}

	public void OnTab_5()
	{
		OnTab(5);
	}
}
