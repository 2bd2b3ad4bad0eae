/*
 * Places itself at height y, zDelta along z from a given transform, and destroys itself on Close.
 */
using UnityEngine;

public class PopupWaitPhoto : MonoBehaviour
{
	public void ShowPopup(Transform trans, float y, float zDelta)
	{
		transform.position = new Vector3(0f, y, trans.position.z + zDelta);
	}

	public void Close()
	{
		GameObject.DestroyImmediate(gameObject);
	}
}
