/*
 * Loading indicator that always spins its transform in the same 16-step, 22.5-degree cycle as
 * PopupLoading, using its step angle, with no timeout or close flag.
 */
using UnityEngine;

public class PopupLoadingStill : MonoBehaviour
{
	public Transform m_transLoadingS;

	public void Open()
	{
	}

	public void Close()
	{
		DestroyImmediate(gameObject, false);
	}

	// Use this for initialization
	void Start () 
	{
		m_transLoadingS.localRotation = Quaternion.EulerAngles (0, 0, PopupLoading.ROTATION_RAD);
	}
	
	// Update is called once per frame
	void Update () 
	{
		int seq = (int)(Time.time * 15f) % 16;
		{
			m_transLoadingS.localRotation = Quaternion.EulerAngles (0, 0, seq * PopupLoading.ROTATION_RAD);
		}
	}
}
