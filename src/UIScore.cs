/*
 * Shows a score as text formatted by Tools.FormatNumber.
 */
using UnityEngine;

public class UIScore : MonoBehaviour
{
	public SpriteText	m_txtScore;

	public void SetScore( int score )
	{
		m_txtScore.Text = Tools.FormatNumber(score);
	}
}
