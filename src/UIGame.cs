using UnityEngine;

/// <summary>
/// The round's panel; shows the count of blocks left.
/// </summary>
public class UIGame : MonoBehaviour
{
	public SpriteText	m_txtRemainCount;

	public void UpdateRemainCount( int remainCount )
	{
		m_txtRemainCount.Text = remainCount.ToString();
	}
}
