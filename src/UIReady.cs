using UnityEngine;

/// <summary>
/// The "ready" sign: shown from the start time for READY_TIME seconds, then kept until Hide.
/// </summary>
public class UIReady : MonoBehaviour
{
	const float READY_TIME = 1.5f;

	public PackedSprite	m_imgReady;
	public Animation	m_ani;

	float	m_startTime;
	bool	m_bAni = false;
	bool	m_bShow = false;

	public void StartAni( float startTime )
	{
		m_startTime = startTime;
		m_bAni = true;
		m_bShow = false;

		m_imgReady.Hide(true);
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
			m_imgReady.Hide(false);
			m_ani.Play("Ready");

			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_READY);
		}

		if( curTime < m_startTime + READY_TIME )	return false;

		m_bAni = false;
		return true;
	}

	public void Hide()
	{
		m_imgReady.Hide(true);
	}
}
