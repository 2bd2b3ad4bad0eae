/*
 * Plays the title screen's opening sequence once and then hands control to the intro manager.
 * Start hides the bottom text and runs one coroutine. The coroutine starts the three footer
 * animations 0.1 s apart, waits 0.5 s, then plays the title animation and sound and fades the
 * bottom text in. It finishes by calling StartIntro, and opens the join flow too when the shared
 * direct-join flag is set.
 */
using UnityEngine;
using System.Collections;

public class IntroBGAnimation : MonoBehaviour
{
    public const int MAX_FOOTER_BG = 3;

    //! components
    public PackedSprite[] m_footerBG = new PackedSprite[MAX_FOOTER_BG];
    public PackedSprite m_txtForVelmetia;
	public IntroMgr m_intro;
    public GameObject m_char_4_0;
    public GameObject m_char_4_1;

    /// <summary>
    /// Four character objects, sized here; the sequence below never touches them.
    /// </summary>
    public GameObject[] m_char = new GameObject[4];
    public FadeEffector m_effectBottomText;
	private GlobalMgr			m_global;
	public GameObject newheart;

    // Use this for initialization
    void Start()
    {
        // A 0.01 s fade-out makes the bottom text invisible from the first frame, so the later
        // FadeIn has something to reveal.
        m_effectBottomText.FadeOut(m_effectBottomText.transform, 0.01f);
		// The global manager is cached before the coroutine starts because the coroutine reads the
		// direct-join flag at its end.
		m_global = GlobalMgr.instance;
        StartCoroutine(Ani());                
    }

    private IEnumerator Ani()
    {        
        m_footerBG[0].GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.1f);

        m_footerBG[1].GetComponent<Animation>().Play();
        yield return new WaitForSeconds(0.1f);

        m_footerBG[2].GetComponent<Animation>().Play();
        // The longer wait after the last footer lets the footer animations run before the title
        // appears.
        yield return new WaitForSeconds(0.5f);

        m_txtForVelmetia.GetComponent<Animation>().Play();
        Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_TITLE);

        m_effectBottomText.FadeIn(m_effectBottomText.transform, 0.3f);
        m_txtForVelmetia.gameObject.SetActive(false);
		newheart.gameObject.SetActive(true);
		// The direct-join flag is cleared before use, so it opens the join flow only once.
		// StartIntro still runs first, so auto-login or the intro screen is set up under the join
		// popup.
		if(m_global.m_directJoin) {
			m_global.m_directJoin = false;
			m_intro.StartIntro();
			m_intro.OnShowJoin();
		} else {
	        m_intro.StartIntro();
		}
    }
}
