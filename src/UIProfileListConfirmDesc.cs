/*
 * Wires a button that, when clicked, plays the button sound and opens the confirm description
 * popup.
 */
using UnityEngine;

public class UIProfileListConfirmDesc : MonoBehaviour {
	public UIButton m_btnDesc;

	void Start () {
		m_btnDesc.scriptWithMethodToInvoke = this;
		m_btnDesc.methodToInvoke = "OnClick";
	}
	
	
	public void OnClick() {
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.ShowPopupConfirmDesc(transform, -30);
	}
}
