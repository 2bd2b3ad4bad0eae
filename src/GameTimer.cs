/*
 * Measures game time from Unity's Time.time with pause support. Start runs it as a stopwatch,
 * while StartTimer also sets an end time for IsFinished. Each paused span is subtracted from the
 * elapsed time and added to the end time.
 */
using UnityEngine;

public class GameTimer
{
	float m_startTime;
	float m_endTime;
	
	bool m_isPaused;
	float m_pauseStartTime;
	float m_pausedGap;
	
	bool m_isStarted;
		
	public GameTimer()
	{
		InitTimer();
	}
	
	public void InitTimer()
	{
		m_startTime	= 0.0f;
		m_endTime	= 0.0f;
				
		m_pauseStartTime	= 0.0f;
		m_pausedGap			= 0.0f;
		
		m_isPaused = false;
		m_isStarted = false;
	}
	
	public void Start()
	{
		float curTime = Time.time;
		
		m_startTime	= curTime;
		m_endTime	= 0.0f;
		m_pausedGap	= 0.0f;
		
		m_isStarted = true;
		
		m_isPaused = false;
	}
	
	public void StartTimer( float elapseTime )
	{		
		float curTime = Time.time;
		
		m_startTime	= curTime;
		m_endTime	= curTime + elapseTime;
		m_pausedGap	= 0.0f;
		
		m_isStarted = true;
		
		m_isPaused = false;
	}
	
	public bool IsFinished()
	{
		if (m_isStarted == false)
			return false;
		
		if( m_isPaused )	return false;
		
		float curTime = Time.time;
		
		// The time must be strictly later than the end time, and a paused timer never reports
		// finished.
		if( curTime > m_endTime )	return true;
		
		return false;
	}
		
	public float GetCurTime()
	{
		if (m_isStarted == false)
			return 0.0f;
			
		float curTime = Time.time;
		
		if( m_isPaused )
		{
			// While paused, the time is frozen at the moment of the pause.
			return m_pauseStartTime - m_startTime - m_pausedGap;
		}
		
		return curTime - m_startTime - m_pausedGap;
	}
	
	public void Pause()
	{
		if( m_isPaused )	return;
		
		float curTime = Time.time;
		
		m_pauseStartTime = curTime;
		m_isPaused = true;
	}
	
	public float Resume()
	{
		if( m_isPaused == false )	return 0.0f;
		
		m_isPaused = false;
		
		float curTime = Time.time;
		// For example, started at 10, paused at 15 and resumed at 18: the gap becomes 3, and
		// GetCurTime at 20 returns 7.
		float pausedTime = curTime - m_pauseStartTime;
		
		m_endTime += pausedTime;
		m_pausedGap += pausedTime;
		
		return pausedTime;
	}
}
