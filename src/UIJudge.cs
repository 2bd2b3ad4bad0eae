using UnityEngine;

/// <summary>
/// Shows the judge of a break (Judge.JUDGE_0..JUDGE_3) as the frame of its sprite.
/// </summary>
public class UIJudge : MonoBehaviour
{
	public PackedSprite	m_imgJudge;
	public Animation	m_ani;

	public void ShowJudge( int judge )
	{
		m_imgJudge.Hide(false);
		m_imgJudge.PlayAnim(judge);
		m_ani.Play("Judge");
	}
}
