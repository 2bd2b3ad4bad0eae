using UnityEngine;
using System.Collections;

/// <summary>
/// A member's small photo: downloaded from its address and shown at IMG_SIZE; hidden until it
/// arrives, and left hidden when the download fails.
/// </summary>
public class UIThumbNail : MonoBehaviour
{
	public static Vector2 IMG_SIZE = new Vector2(1.15f, 0.97f);

	public SimpleSprite m_photo;

	public void Set(string strURL)
	{
		m_photo.Hide(true);

		StopAllCoroutines();
		StartCoroutine(download(strURL));
	}

	IEnumerator download(string strURL)
	{
		WWW www = new WWW(strURL);
		yield return www;

		Texture2D tex = www.texture;
		if (www.error != null || tex == null)
		{
			yield break;
		}

		m_photo.SetTexture(tex);
		// Maps the whole texture, anchored at its top-left texel, as UIPhotoCell does.
		m_photo.Setup(IMG_SIZE.x, IMG_SIZE.y, new Vector2(0f, tex.height - 1f), new Vector2(tex.width, tex.height));
		m_photo.Hide(false);
	}
}
