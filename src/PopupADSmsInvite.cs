/*
 * Shows a popup that plays its appear animation half a second after Start and its disappear
 * animation on close. ShowPopup must run first: it places the popup in front of the parent,
 * collapses it to zero scale for the appear animation, and registers it on the global popup stack
 * that Close pops.
 */
using System.Collections;
using UnityEngine;

public class PopupADSmsInvite : UIPopup
{
	private GlobalMgr m_global;
	private bool m_bClosing = false;

	public GameObject m_goPopup;

	private void Start ()
	{
		StartCoroutine(coOpen());
	}

	private IEnumerator coOpen()
	{
		yield return new WaitForSeconds(0.5f);
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
	}

	public void ShowPopup(Transform transParent, float zPos)
	{
		m_global = GlobalMgr.instance;

		transform.position = new Vector3(0, 0, transParent.position.z + zPos);
		m_goPopup.transform.localScale = new Vector3(0, 0, 1);

		name = "PopupADSmsInvite";
		m_global.AddPopup(this);
	}


	public void ShowSmsInvitePopup() {
		Close();
		Tools.ShowPopupSmsInvitationStatus(transform, 0, true);
	}


	public void Close()
	{
		// The flag lets Close run only once, so repeated taps or Escape do not pop the stack
		// twice.
		if (m_bClosing)
			return;
		m_bClosing = true;
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();
		StartCoroutine(coClose());
	}

	private IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);
	}

	public override void OnEscape()
	{
		Close();
	}
}
