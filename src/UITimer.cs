using UnityEngine;

/// <summary>
/// Counts the round's time down on the game clock: the seconds left and a gauge, an alarm in the
/// last WARNING_SECOND seconds.
/// </summary>
public class UITimer : MonoBehaviour
{
	const int WARNING_SECOND = 10;

	public SpriteText	m_txtTime;
	public PackedSprite	m_spriteGauge;

	float	m_gameTime;
	float	m_endTime;
	int		m_lastSecond;
	bool	m_bRun = false;

	public void StartTimer( float curTime, float gameTime )
	{
		m_gameTime = gameTime;
		m_endTime = curTime + gameTime;
		m_lastSecond = -1;
		m_bRun = true;

		DoUpdate(curTime);
	}

	/// <summary>
	/// Returns true once, in the frame the time runs out.
	/// </summary>
	public bool DoUpdate( float curTime )
	{
		if( m_bRun == false )	return false;

		float remain = m_endTime - curTime;

		if( remain <= 0f )
		{
			m_bRun = false;
			m_txtTime.Text = "0";
			m_spriteGauge.TruncateRight(0f);

			Tools.PlayGameSound(GameSoundMgr.SOUND.LS_GF);
			return true;
		}

		int second = Mathf.CeilToInt(remain);

		if( second != m_lastSecond )
		{
			m_lastSecond = second;
			m_txtTime.Text = second.ToString();

			if( second == WARNING_SECOND )	Tools.PlayGameSound(GameSoundMgr.SOUND.LS_TIME_WARNING_VOICE);
			if( second <= WARNING_SECOND )	Tools.PlayGameSound(GameSoundMgr.SOUND.LS_TIME_WARNING_ALRAM);
		}

		m_spriteGauge.TruncateRight(remain / m_gameTime);
		return false;
	}

	public void Stop()
	{
		m_bRun = false;
	}

	public bool IsRunning()
	{
		return m_bRun;
	}
}
