/*
 * One condition row in a premium list. Init restores the last value chosen for this condition
 * index from Setting and shows its description from the code table. In mode 1 it also sets up a
 * use toggle and draws a two-digit price. Picking a new value through the scroll selector saves it
 * back to Setting at once. GetCode and GetPrice report the value and price only while the row
 * counts as checked.
 */
using UnityEngine;

public class PremiumListCell : MonoBehaviour
{
	private const int MAX_CIPHER = 2;

	private const int STATE_BTN_NOT_USE = 0;
	private const int STATE_BTN_USE = 1;

	public PackedSprite[] m_priceNum = new PackedSprite[MAX_CIPHER];

	public UIButton m_btnInput;
	public SpriteText m_txt;

	public UIStateToggleBtn m_btnUse;

	private GlobalMgr m_global;

	private UIGameModeGold m_parent;
	private PremiumConditionInfo m_condition;

	private Setting m_setting;

	private int m_premiumMode;

	public void Set(UIGameModeGold parent, PremiumConditionInfo condition, int premiumMode)
	{
		m_parent = parent;
		m_condition = condition;
		m_premiumMode = premiumMode;

		Init();
	}

	/// <summary>
	/// Without a parent, OnCheckChanged plays its sound but notifies no one.
	/// </summary>
	public void Set(PremiumConditionInfo condition, int premiumMode)
	{
		m_condition = condition;
		m_premiumMode = premiumMode;
		
		Init();
	}

	private void Init()
	{
		m_global = GlobalMgr.instance;
		m_setting = Setting.instance;

		m_btnInput.scriptWithMethodToInvoke = this;
		m_btnInput.methodToInvoke = "OnClickInput";
		
		// m_condition.m_index indexes the saved array, and m_val is overwritten from it on every
		// Init.
		m_condition.m_val = m_setting.m_lastSelectedGoldCondition[m_condition.m_index];

		// Mode 1 starts unchecked and draws the price. Mode 2 sets up no toggle.
		switch( m_premiumMode )
		{
		case 1:
			m_btnUse.scriptWithMethodToInvoke = this;
			m_btnUse.methodToInvoke = "OnCheckChanged";
			m_btnUse.SetToggleState(STATE_BTN_NOT_USE);
			
			Tools.DrawSpriteNum(m_condition.m_price, MAX_CIPHER, m_priceNum, true);
			break;
			
		case 2:
			break;
		}

		switch (m_condition.m_index)
		{
		case 1:
			if(m_global.m_myInfo.m_bMinorAge)
			{
				m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR, m_condition.m_val);
			}
			else
			{
				m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE, m_condition.m_val);
			}
			break;
		case 0:
			// The value is the address index, and the area codes count from 1.
			m_txt.Text = m_global.m_codeTable.GetDesc(CodeTable.CODE_TYPE.CODE_TYPE_AREA, m_condition.m_val + 1);
			break;
		}
	}

	/// <summary>
	/// Only mode 1 depends on the toggle state. Every other mode counts as checked.
	/// </summary>
	public bool IsChecked()
	{
		switch( m_premiumMode )
		{
		case 1:
			
			return ( m_btnUse.StateNum == STATE_BTN_USE );
			
		case 2:
			return true;
			
		default:
			return true;
		}
	}

	public void OnCheckChanged()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);

		if (m_parent != null)
		{
			m_parent.UpdateCondition();
		}
	}

	public void OnClickInput()
	{
		switch (m_condition.m_index)
		{
		case 1:
		{
			// Minors are offered the minor age table. The chosen code is stored unchanged in
			// OnSelectAge.
			UIScrollSelector selector = Tools.ShowSelector();
			if(m_global.m_myInfo.m_bMinorAge == true)
			{
				selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE_MINOR), OnSelectAge, transform, false);
			}
			else
			{
				selector.Set(m_global.m_codeTable.GetCodeTable(CodeTable.CODE_TYPE.CODE_TYPE_AGE_RANGE), OnSelectAge, transform, false);
			}
		}
		break;
		case 0:
		{
			UIScrollSelector selector = Tools.ShowSelector();
			selector.Set(m_global.m_address.GetAddressList1(), OnSelectArea, transform, false, true);
		}
		break;
		}
	}

	public void OnSelectAge(bool bSelect, int code, string strDesc)
	{
		if (bSelect)
		{
			m_condition.m_val = code;
			m_setting.m_lastSelectedGoldCondition[m_condition.m_index] = code;
			m_setting.Save();
			m_txt.Text = strDesc;
		}
	}

	public void OnSelectArea(bool bSelect, int code, string strDesc)
	{
		if (bSelect)
		{
			m_condition.m_val = code;
			m_setting.m_lastSelectedGoldCondition[m_condition.m_index] = code;
			m_setting.Save();
			m_txt.Text = strDesc;
		}
	}

	/// <summary>
	/// Returns 0 when the row is unchecked. For example, an unchecked row with m_val 3 returns 0,
	/// so callers cannot tell that case from a stored code of 0.
	/// </summary>
	public int GetCode()
	{
		if(IsChecked() == false)
		{
			return 0;
		}
		
		return m_condition.m_val;
	}
	
	/// <summary>
	/// Follows the same rule as GetCode. An unchecked mode 1 row costs 0.
	/// </summary>
	public int GetPrice()
	{
		if (IsChecked())
		{
			return m_condition.m_price;
		}
		
		return 0;
	}
}
