/*
 * Yes/no popup. ShowPopup wires the buttons and plays the appear animation from zero height. Yes
 * sets GlobalMgr's direct-join flag and loads the Intro scene. No plays the disappear animation
 * and destroys the popup 0.05 seconds later.
 */
using UnityEngine;
using System.Collections;

public class PopupPleaseJoin : MonoBehaviour
{
	public UIButton	m_btnY;
	public UIButton	m_btnN;
	
	public GameObject	m_goPopup;
	
	GlobalMgr		m_global;
	
	public void ShowPopup()
	{
		m_global = GlobalMgr.instance;
		
		m_goPopup.transform.localScale = new Vector3(1, 0, 1);
		
		m_btnY.scriptWithMethodToInvoke = this;
		m_btnN.scriptWithMethodToInvoke = this;
		
		m_btnY.methodToInvoke = "OnSelectY";
		m_btnN.methodToInvoke = "OnSelectN";
				
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
	}
	
	public void OnSelectY()
	{		
		m_global.m_directJoin = true;
		Application.LoadLevel("Intro");
	}
	
	public void OnSelectN()
	{		
		StartCoroutine(coClose());
	}
	
	IEnumerator coClose()
	{
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		
		yield return new WaitForSeconds(0.05f);
		
		DestroyImmediate(gameObject, false);
	}	
}
