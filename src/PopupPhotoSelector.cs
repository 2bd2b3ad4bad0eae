using UnityEngine;
using System.Collections;

/// <summary>
/// Album/camera chooser for one photo cell; each choice closes it after forwarding to that cell.
/// </summary>
public class PopupPhotoSelector : MonoBehaviour {

	private UIPhotoCell m_parent;
	
	public void Show(UIPhotoCell parent)
	{
		m_parent = parent;
		gameObject.SetActive(true);
		transform.position = new Vector3(0, 0, 0);
		transform.localScale = new Vector3(1, 0, 0);
		GetComponent<Animation>().Play("PopupAppearVertical");
        gameObject.name = "PopupPhotoSelector";
        Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_POPUP_OPEN);
	}
	
	public void OnAlbum()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        // Rotation flag stays on for 0.5 s, then coStopLoadingRotation clears it.
        PopupLoading.isRotation = true;
		print ("ccc");
		Tools.ShowPopupLoading(transform, -10.0f);
		// Runs on the client manager, which outlives this popup and the scene that the parent call
		// leaves, so the flag is cleared after the 0.5 s.
		GlobalMgr.instance.GetClientMgr().StartCoroutine(coStopLoadingRotation());
		m_parent.OnSelectAtAlbum();
		StartCoroutine(close());
	}
	
	public void OnCamera()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
        PopupLoading.isRotation = true;
		print ("ddd");
		Tools.ShowPopupLoading(transform, -10.0f);
		GlobalMgr.instance.GetClientMgr().StartCoroutine(coStopLoadingRotation());
		m_parent.OnSelectAtCamera();
		StartCoroutine(close());
	}
	
	public void OnCancel()
	{
        Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_BUTTON);
		StartCoroutine(close());
	}
	
	IEnumerator close()
	{
		GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.3f);
		// Tools.ClearMemory runs after destruction so the popup's own objects are already
		// released.
		DestroyImmediate(gameObject,false);
		Tools.ClearMemory();
	}
	
	IEnumerator coStopLoadingRotation()
	{
		yield return new WaitForSeconds(0.5f);
		PopupLoading.isRotation = false;
	}
}
