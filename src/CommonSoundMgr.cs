/*
 * Plays one-shot UI sound effects by cycling through five child AudioSources, so up to five clips
 * can overlap. Init runs once, loads each clip into the slot given by its SOUND value and finds
 * the children named sound_0 to sound_4. It must run before Play, which reads the Setting that
 * Init caches.
 */
using UnityEngine;

public class CommonSoundMgr : MonoBehaviour {
	/// <summary>
	/// Each value is the index of its clip in m_soundClip, so reordering would pair names with the
	/// wrong clips, and MAX_LS_COUNT must cover every value.
	/// </summary>
	public enum SOUND {
		LS_INTRO,
		LS_TITLE,
		LS_BUTTON,			// Lobby common touch.
		LS_TAB,				// Tap common touch.
		LS_POPUP_OPEN,
		LS_POPUP_CLOSE,
		LS_ITEM_BUY_SUCCESS,
		LS_START_GAME,
        LS_WITHDRAW,
        LS_CANDY_GIFT_RECEIVED,

		// NEVER MOVE. ADD ONLY BELOW.
	}
	
	private const int MAX_LS_COUNT = 10;
	private const int MAX_AUDIO_GO = 5;

	private Setting m_setting;
	private AudioClip[] m_soundClip = new AudioClip[ MAX_LS_COUNT ];
	private GameObject[] m_goSound = new GameObject[ MAX_AUDIO_GO ];
	private int m_curGoSeq = 0;

	private bool m_bInit;
	
	public void Init() {
		if( m_bInit == true )
			return;
		m_bInit = true;

		m_soundClip[ (int)SOUND.LS_INTRO ] = Resources.Load( "Sound/Common/you_intro" ) as AudioClip;
		
		m_soundClip[ (int)SOUND.LS_TITLE ] = Resources.Load( "Sound/Common/snd_title_01" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_BUTTON ] = Resources.Load( "Sound/Common/snd_button_01" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_TAB ] = Resources.Load( "Sound/Common/snd_button_tab" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_POPUP_OPEN ] = Resources.Load( "Sound/Common/snd_popup" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_POPUP_CLOSE ] = Resources.Load( "Sound/Common/snd_popdown" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_ITEM_BUY_SUCCESS ] = Resources.Load( "Sound/Common/item_buy_success" ) as AudioClip;

		m_soundClip[ (int)SOUND.LS_START_GAME ] = Resources.Load( "Sound/Common/start_game" ) as AudioClip;

        m_soundClip[ (int)SOUND.LS_WITHDRAW ] = Resources.Load( "Sound/Common/snd_withdraw" ) as AudioClip;

        m_soundClip[ (int)SOUND.LS_CANDY_GIFT_RECEIVED ] = Resources.Load( "Sound/Common/candy_gift" ) as AudioClip;

        for ( int i = 0 ; i < MAX_AUDIO_GO ; i++ ) {
			string name = "sound_" + i.ToString();
			// Each child must exist, or FindChild returns null and reading gameObject throws.
			m_goSound[ i ] = transform.FindChild( name ).gameObject;
		}

		m_setting = Setting.instance;
	}

	public void Play( SOUND sound ) {
		// An effect setting of 0 mutes every sound, and the slot counter does not advance.
		if( m_setting.m_effect == 0 )
			return;

		m_goSound[ m_curGoSeq ].GetComponent< AudioSource >().clip = m_soundClip[ (int)sound ];
		m_goSound[ m_curGoSeq].GetComponent< AudioSource >().Play();
		// Round-robin: after slot 4 comes (4+1)%5 = 0, so a sixth overlapping sound restarts the
		// first source with the new clip.
		m_curGoSeq = (m_curGoSeq + 1) % MAX_AUDIO_GO;
	}
}
