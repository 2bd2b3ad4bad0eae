/*
 * Drives five group tabs for the SMS invitation popup. The buttons call a parameterless method by
 * name, so each tab is bound to its own OnClick_N, which passes the index on to the parent's
 * OnSelectGroup.
 */
using UnityEngine;

public class UITabName : MonoBehaviour 
{	
	PopupSMSInvitation   m_parent;
	public UIButton[]       m_btn = new UIButton[5]; 
	
	public void Init(PopupSMSInvitation parent)
	{
		m_parent = parent;
		for(int i = 0; i < 5; ++ i)
		{
			m_btn[i].scriptWithMethodToInvoke = this;
			// The name built from the index must match one of OnClick_0 to OnClick_4.
			m_btn[i].methodToInvoke = "OnClick_" + i;
		}		
	}
	
	public void SetGroup( int group)
	{
		for(int i = 0; i < 5; ++i)
		{			
			// The selected tab is disabled, so clicking it again does nothing.
			m_btn[i].SetControlState( group == i ? UIButton.CONTROL_STATE.DISABLED : UIButton.CONTROL_STATE.NORMAL);
		}
	}
	
	private void OnClick(int group)
	{
		m_parent.OnSelectGroup( group);
	}
	
	public void OnClick_0()
	{		
		OnClick(0);
	}
	
	public void OnClick_1()
	{
		OnClick(1);
	}
	
	public void OnClick_2()
	{
		OnClick(2);
	}
	
	public void OnClick_3()
	{
		OnClick(3);
	}
	
	public void OnClick_4()
	{
		OnClick(4);
	}	
}
