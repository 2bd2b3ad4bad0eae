/*
 * Plays in-game sound effects through a pool of ten child AudioSources used in turn, so up to ten
 * clips can sound at once. Init runs once, loads all fifteen clips from Resources into the slots
 * given by their SOUND values and locates the children sound_0 to sound_9. Play depends on the
 * Setting that Init caches, so Init must come first.
 */
using UnityEngine;

public class GameSoundMgr : MonoBehaviour {
	/// <summary>
	/// Each value is the index of its clip in m_soundClip. MAX_LS_COUNT equals the fifteen values,
	/// so adding a sound means raising that constant too.
	/// </summary>
	public enum SOUND {
		LS_BLOCK_BREAK_0,	// Break Block
		LS_BLOCK_BREAK_1,	// Break Block
		LS_BLOCK_BREAK_2,	// Break Block
		LS_BLOCK_DROP_0,	// Block Drop
		LS_BLOCK_DROP_1,	// Block Drop
        LS_START_ARRANGE,   // Chequer Voice1
		LS_BOMB_0,		    // Bomb1
		LS_SHUFFLE,			// 변경
		LS_SHUFFLE_VOICE,		// 변경
		LS_PERFECT,		    // Parfect
        LS_READY,           // Ready
        LS_START,           // START
		LS_GF,				// Game Final
		LS_TIME_WARNING_ALRAM,		//time_warning_alram
		LS_TIME_WARNING_VOICE,		//time_warning_voice
		// NEVER MOVE. ADD ONLY BELOW.
	}
	
	private const int MAX_LS_COUNT = 15;
	private const int MAX_AUDIO_GO = 10;

	Setting m_setting;
	AudioClip[] m_soundClip = new AudioClip[ MAX_LS_COUNT ];
	GameObject[] m_goSound = new GameObject[ MAX_AUDIO_GO ];
	int m_curGoSeq = 0;

	bool m_bInit;
	
	public void Init() {
		if( m_bInit == true )
			return;
		m_bInit = true;

		// The loads happen out of enum order. This is harmless because each clip is stored under
		// its own enum index.
		m_soundClip[ (int)SOUND.LS_BLOCK_BREAK_0 ] = Resources.Load( "Sound/Game/snd_touch_01" ) as AudioClip;
		
		m_soundClip[ (int)SOUND.LS_BLOCK_BREAK_1 ] = Resources.Load( "Sound/Game/snd_touch_02" ) as AudioClip;
		
		m_soundClip[ (int)SOUND.LS_BLOCK_BREAK_2 ] = Resources.Load( "Sound/Game/snd_touch_03" ) as AudioClip;
		
		m_soundClip[ (int)SOUND.LS_BLOCK_DROP_0 ] = Resources.Load( "Sound/Game/snd_blockdrop_01" ) as AudioClip;
		
		m_soundClip[ (int)SOUND.LS_BLOCK_DROP_1 ] = Resources.Load( "Sound/Game/snd_blockdrop_02" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_BOMB_0 ] = Resources.Load( "Sound/Game/snd_bomb" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_START_ARRANGE ] = Resources.Load( "Sound/Game/snd_start_blockdrop" ) as AudioClip;
				
				
		m_soundClip[ (int)SOUND.LS_GF ] = Resources.Load( "Sound/Game/snd_closing_narration" ) as AudioClip;
						

		m_soundClip[ (int)SOUND.LS_SHUFFLE ] = Resources.Load( "Sound/Game/snd_shuffle" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_SHUFFLE_VOICE ] = Resources.Load( "Sound/Game/snd_shuffle_voice" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_READY ] = Resources.Load( "Sound/Game/snd_ready" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_START ] = Resources.Load( "Sound/Game/snd_start" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_PERFECT ] = Resources.Load( "Sound/Game/perfect" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_TIME_WARNING_ALRAM ] = Resources.Load( "Sound/Game/snd_time_alarm" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_TIME_WARNING_VOICE ] = Resources.Load( "Sound/Game/snd_time_warning" ) as AudioClip;

		for ( int i = 0 ; i < MAX_AUDIO_GO ; i++ ) {
			string name = "sound_" + i.ToString();
			// Each child must exist, or FindChild returns null and reading gameObject throws.
			m_goSound[ i ] = transform.FindChild( name ).gameObject;
		}

		m_setting = Setting.instance;
	}

	public void Play( SOUND sound ) {
		// Muted when the effect setting is 0; the slot counter then does not advance.
		if( m_setting.m_effect == 0 )
			return;

		m_goSound[ m_curGoSeq ].GetComponent< AudioSource >().clip = m_soundClip[ (int)sound ];
		m_goSound[ m_curGoSeq].GetComponent< AudioSource >().Play();
		// Wraps 9 back to 0, so an eleventh sound that starts before the first one finishes reuses
		// and restarts source 0.
		m_curGoSeq = (m_curGoSeq + 1) % MAX_AUDIO_GO;
	}
}
