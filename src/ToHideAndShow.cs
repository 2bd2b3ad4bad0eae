/*
 * On start, optionally opens the SMS invitation popup under this transform, then optionally
 * deactivates and destroys its own object.
 */
using UnityEngine;

public class ToHideAndShow : MonoBehaviour
{
	public bool isshow = true;
	public bool iscloseload = false;
	
	void Start ()
	{
		if(isshow)
		{
			Tools.ShowPopupSmsInvitation( transform, 0);
		}
		if(iscloseload)
		{
			gameObject.SetActive(false);	
			DestroyImmediate( gameObject);				
		}
	}
	
	void Update ()
	{
	
	}
}
