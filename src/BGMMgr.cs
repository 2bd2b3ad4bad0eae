/*
 * Keeps one background-music AudioSource alive across scene loads and loads the lobby or game clip
 * from Resources whenever the mode changes. Init must run first, since PlayBGM and SetBGM read the
 * Setting it caches. m_lastMode records the mode in force before the latest change, which is what
 * Resume replays.
 */
using UnityEngine;

public class BGMMgr : MonoBehaviour {
	public const int BGM_NONE = -1;
	public const int BGM_LOBBY = 0;
	public const int BGM_GAME = 1;

	public const int MAX_BGM = 2;
	const float FADE_TIME = 0.1f;

	enum BGM_FADE {
		BGM_ANI,
		BGM_NONE,
	};

	/// <summary>
	/// Per-mode volume, indexed by BGM_LOBBY or BGM_GAME.
	/// </summary>
	private readonly float[] VOLUME = { 1.0f, 1.0f };

	Setting m_setting;
	float m_startVolume;
	float m_targetVolume;
	float m_startTime;

	AudioClip m_bgm;
	int m_lastMode = BGM_NONE;
	int m_mode = BGM_NONE;

	BGM_FADE m_fadeMode = BGM_FADE.BGM_NONE;
	
	public void Init() {
		m_setting = Setting.instance;

		DontDestroyOnLoad( gameObject );
	}

	public void Clear() {
		GetComponent< AudioSource >().Stop();		
		m_bgm = null;
		GetComponent< AudioSource >().clip = m_bgm;
		// The current mode moves into m_lastMode here, so a later Resume replays what was stopped:
		// GAME, then Clear, then Resume plays GAME again.
		SetMode( BGM_NONE );
		Tools.ClearMemory();
	}
	
	public void Resume() {
		PlayBGM( m_lastMode );
	}
	
	public void SetAudioClip() {
		switch (m_mode) {
		case BGM_LOBBY:	m_bgm = Resources.Load("Sound/Common/bgm_lobby") as AudioClip;	break;
		case BGM_GAME:	m_bgm = Resources.Load("Sound/Game/bgm_play") as AudioClip;	break;
		default:		m_bgm = null;													break;
		}
		GetComponent< AudioSource >().clip = m_bgm;
		Tools.ClearMemory();
	}

	public void SetMode( int mode ) {
		// A repeated mode keeps both the loaded clip and m_lastMode untouched.
		if( mode == m_mode ) {
			return;
		}
		m_lastMode = m_mode;
		m_mode = mode;
		SetAudioClip();
	}

	public void PlayBGM( int mode ) {
		if(m_setting.m_BGM == 1) {
			SetMode( mode );
			// Calling this while the track is already playing does not restart it.
			if( GetComponent<AudioSource>().isPlaying == false ) {
				GetComponent<AudioSource>().Play();
			}
		} else {
			StopBGM();
		}
	}

	public void StopBGM() {
		if(GetComponent<AudioSource>().isPlaying) {
			GetComponent<AudioSource>().Stop();
		}
	}
	
	public void SetBGM() {
		if(m_setting.m_BGM == 1) {
			PlayBGM( BGM_LOBBY );
		} else {
			StopBGM();
		}
	}

	void DoFade() {
		float curTime = Time.time;
		// delta runs from 0 to 1 over FADE_TIME; 0.05 s after m_startTime it is 0.5, so volume
		// sits halfway between start and target.
		float delta = (curTime - m_startTime) / FADE_TIME;
		if( delta > 1.0f ) {
			m_fadeMode = BGM_FADE.BGM_NONE;
			// Ends on VOLUME[m_mode], so this path expects m_mode to be lobby or game.
			GetComponent< AudioSource >().volume = VOLUME[ m_mode ];
			return;
		}
		
		float volume = ((m_targetVolume - m_startVolume) * delta) + m_startVolume;
		GetComponent< AudioSource >().volume = volume;
	}
}
