/*
 * Shows a status icon whose animation index is the status value. Values 0 to 2 play that
 * animation, and any other value hides the icon.
 */
using UnityEngine;

public class UIConfirmStatus : MonoBehaviour {
	public PackedSprite m_icon;
	private int m_status;
	// NOT_CONFIRM = 0				미인증
	// WAIT_CONFIRM = 1				확인중
	// END_CONFIRM = 2				인증완료

	public void Init() {
		switch(m_status) {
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

	public void Hide() {
		m_icon.Hide(true);
	}

	public void SetStatus(int status) {
		m_status = status;

		Init();
	}

	public void OnClick() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
	}
}
