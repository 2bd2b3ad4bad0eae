using UnityEngine;

/// <summary>
/// Shows the combo count at the tapped block.
/// </summary>
public class UICombo : MonoBehaviour
{
	public SpriteText	m_txtCombo;
	public Animation	m_ani;

	public void ShowCombo( int combo, Position pos )
	{
		transform.localPosition = IntroBlockPosition.GetBlockPosition(pos.m_x, pos.m_y);

		m_txtCombo.Text = combo.ToString();
		m_ani.Play("Combo");
	}
}
