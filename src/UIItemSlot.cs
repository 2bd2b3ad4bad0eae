/*
 * One selectable item in the selector: it shows the item's sprite and held count and reports
 * clicks back to the selector that set it.
 */
using UnityEngine;

public class UIItemSlot : MonoBehaviour 
{
	private const int BTN_POSSESSED = 0;

	private const int BTN_NON_POSSESSED = 1;

	public PackedSprite	m_spriteItem;
	
	public UIButton m_btnSelect;
	
	public UIItemCount m_itemCount;
	
	private ItemInfo m_item;
	
	private UIItemSelector m_selector;
	
	public void Init()
	{
		m_btnSelect.scriptWithMethodToInvoke = this;
		m_btnSelect.methodToInvoke = "OnClick";
	}
	
	// Use this for initialization
	void Start () 
	{
		Init();
	}
	
	public void SetItem(ItemInfo item, UIItemSelector objSelector)
	{
		m_item = item;
		m_selector = objSelector;
		
		m_spriteItem.defaultAnim = m_item.m_gameItemGroup;
		m_spriteItem.PlayAnim(m_item.m_gameItemGroup);
		
		m_itemCount.SetNum(item.m_count);
	}
	
	public void ShowAddAni()
	{
		Tools.ShowItemAddAni(m_spriteItem.transform, 0.0f, 0.0f, -0.5f);
	}
	
	public void UpdateItemCount(ItemInfo item)
	{
		m_itemCount.SetNum(item.m_count);
	}

	public void OnClick()
	{
		
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	    
		// The item group is passed as the slot index, so this highlights the slot whose index
		// equals the group.
		m_selector.OnSelect(m_item.m_gameItemGroup, m_item);
		
		// The selected look is the animation three past the group, so group 1 plays 4;
		// OnSelected(false) returns it to the group's own animation.
		int anim = m_item.m_gameItemGroup + 3;
		
		m_spriteItem.PlayAnim(anim);
	}
	
	public void OnSelected(bool bSelected)
	{
		if(bSelected)
		{
			m_btnSelect.SetControlState(UIButton.CONTROL_STATE.DISABLED);
		}
		else
		{
			m_btnSelect.SetControlState(UIButton.CONTROL_STATE.NORMAL);
			m_spriteItem.PlayAnim(m_item.m_gameItemGroup);
		}
	}
}
