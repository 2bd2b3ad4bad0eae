using UnityEngine;

/// <summary>
/// The "start" sign: shown after the delay for START_TIME seconds, then hidden.
/// </summary>
public class UIStart : MonoBehaviour
{
	const float START_TIME = 1.0f;

	public PackedSprite	m_imgStart;
	public Animation	m_ani;

	float	m_startTime;
	bool	m_bAni = false;
	bool	m_bShow = false;

	public void StartAni( float curTime, float delay )
	{
		m_startTime = curTime + delay;
		m_bAni = true;
		m_bShow = false;

		m_imgStart.Hide(true);
	}

	/// <summary>
	/// Returns true when the animation is over.
	/// </summary>
	public bool Ani( float curTime )
	{
		if( m_bAni == false )	return true;

		if( curTime < m_startTime )	return false;

		if( m_bShow == false )
		{
			m_bShow = true;
			m_imgStart.Hide(false);
			m_ani.Play("Start");

			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_START);
		}

		if( curTime < m_startTime + START_TIME )	return false;

		m_bAni = false;
		m_imgStart.Hide(true);
		return true;
	}
}
