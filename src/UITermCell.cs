/*
 * Loads a page texture by resource path and sizes the list item and sprite at 0.01 units per
 * pixel, so a 547 by 218 image becomes 5.47 by 2.18.
 */
using UnityEngine;

public class UITermCell : MonoBehaviour
{
	public SimpleSprite m_txt;
	
	public void Set(UIListItem item, string strFile)
	{
		Texture2D tex = Resources.Load(strFile) as Texture2D;
		float fWidth = tex.width * 0.01f;
		float fHeight = tex.height * 0.01f;
		item.SetSize(fWidth, fHeight);
		m_txt.GetComponent<Renderer>().material.mainTexture = tex;
		// Pixel corners passed to Setup, from (0, height - 1) to (width, height).
		Vector2 uv1 = new Vector2(0, tex.height - 1);
		Vector2 uv2 = new Vector2(tex.width, tex.height);
		
		m_txt.Setup(fWidth, fHeight, uv1, uv2);		
	}	
}
