using UnityEngine;

/// <summary>
/// The "perfect" sign after every block is cleared.
/// </summary>
public class UIPerfect : MonoBehaviour
{
	public Animation	m_ani;

	public void Show()
	{
		gameObject.SetActive(true);
		m_ani.Play("Perfect");
	}

	public void Hide()
	{
		gameObject.SetActive(false);
	}
}
