/*
 * Shows a description popup that registers on the global popup stack and unfolds vertically. On
 * close, by its button or Escape, it pops the stack, plays the fold animation and destroys itself
 * after half a second.
 */
using UnityEngine;
using System.Collections;

public class PopupConfirmDesc : UIPopup 
{
	public UIButton m_btnClose;
	private GlobalMgr m_global;

	public void ShowPopup(Transform transParent, float zDeltaPos)
	{	
		name = "PopupConfirmDesc";
		m_global = GlobalMgr.instance;

		// Zero vertical scale is the start state for the vertical appear animation.
		transform.localScale = new Vector3(1f, 0f, 1f);
		m_btnClose.scriptWithMethodToInvoke = this;
		m_btnClose.methodToInvoke = "Close";

		gameObject.SetActive(true);
		m_global.AddPopup(this);
		
		GetComponent<Animation>().Play("PopupAppearVertical");
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);


		transform.position = new Vector3(0f, 0f, transParent.position.z + zDeltaPos);
	}

	public void Close()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(close());
	}

	IEnumerator close()
	{
		GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject, false);
		Tools.ClearMemory();
	}
	
	public override void OnEscape()
	{
		Close();
	}
}
