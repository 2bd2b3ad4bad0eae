/*
 * Shows an order-status icon: SetStatus stores the value, and Init plays animation 0, 1 or 2 for
 * those statuses and hides the icon for any other.
 */
using UnityEngine;

public class UIOrderStatus : MonoBehaviour {

	public PackedSprite m_icon;
	
	int m_status;
	
	
	public void Init()
	{
		switch(m_status)
		{
		case 0:
		case 1:
		case 2:
			m_icon.Hide(false);
			m_icon.PlayAnim(m_status);
			break;
		default:
			m_icon.Hide(true);
			break;
		}
	}
	
	public void Hide()
	{
		m_icon.Hide(true);
	}
	
	public void SetStatus(int status)
	{
		m_status = status;
		Init();
	}
	
	public void OnClick()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	}
}
