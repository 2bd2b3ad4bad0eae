/*
 * Fills a profile row with a title, written to two text fields with the second left unrendered,
 * and a value.
 */
using UnityEngine;

public class CellProfileBasic : MonoBehaviour {
	
	public SpriteText m_txtTitle_0;
	public SpriteText m_txtTitle_1;
	public SpriteText m_txtValue;

	public void Set(string Title, string Value) {
		m_txtTitle_0.Text = Title;
		m_txtTitle_1.Text = Title;
		m_txtTitle_1.gameObject.GetComponent<MeshRenderer>().enabled = false;
		m_txtValue.Text = Value;
	}	
}
