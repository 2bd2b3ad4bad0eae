using UnityEngine;

/// <summary>
/// Top banner of the More page; it only holds the image.
/// </summary>
public class UIMoreTopBanner : MonoBehaviour
{
	public SimpleSprite m_imgBanner;

	// Use this for initialization
	void Start()
	{
	}
}
