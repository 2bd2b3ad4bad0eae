/*
 * Slides a short push message down from above, holds it, and slides it back, driven each frame by
 * a small state machine in Update. ShowMsg sets the text, names the object POPUP_NAME so it can be
 * found, and starts the slide in. Each slide takes 0.3 s and the hold lasts 3 s. Afterwards the
 * object stays parked at the start position.
 */
using UnityEngine;

public class PopupPush : MonoBehaviour
{
	public const string POPUP_NAME = "PUSH_MSG_POPUP";
	
	private readonly Vector3 POS_OUT = new Vector3(0f, 8f, Z_POS);
	private readonly Vector3 POS_IN = new Vector3(0f, 4.1f, Z_POS);

	private const float Z_POS = -99f;
	private const float ANI_TIME = 0.3f;
	private const float SHOW_TIME = 3f;
	private float m_aniStartTime;

	public SpriteText m_txt;

	private Vector3 m_pos = new Vector3();

	private enum ANI_STATE
	{
		ANI_NONE = -1,
		ANI_IN = 0,
		ANI_SHOW,
		ANI_OUT,
	};

	private ANI_STATE m_aniState = ANI_STATE.ANI_NONE;

	private void SetState(ANI_STATE state, float curTime)
	{
		m_aniState = state;
		m_aniStartTime = curTime;
	}
	
	public void ShowMsg(string strMsg)
	{
		gameObject.name = POPUP_NAME;
		Tools.SetText(m_txt, strMsg, Tools.LANGUAGE_CATEGORY.LC_SYSTEM);
		transform.position = POS_OUT;
		SetState(ANI_STATE.ANI_IN, Time.time);
	}

	void Update()
	{
		switch(m_aniState)
		{
		case ANI_STATE.ANI_IN:
			AniIn();
			break;
		case ANI_STATE.ANI_SHOW:
			AniShow();
			break;
		case ANI_STATE.ANI_OUT:
			AniOut();
			break;
		}
	}

	private void AniIn()
	{
		float curTime = Time.time;
		float rate = ((curTime - m_aniStartTime) / ANI_TIME);
		if(rate > 1f)
		{
			m_pos = POS_IN;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_SHOW, curTime);
			return;
		}

		// Scaling by 1.05 overshoots slightly before the snap: at rate 0.99 the y is 8 - 3.9 *
		// 1.0395, about 3.95, just below the resting 4.1.
		rate = rate * 1.05f;
		m_pos = (POS_OUT * (1f - rate)) + (POS_IN * rate);
		transform.position = m_pos;
	}

	private void AniShow()
	{
		float curTime = Time.time;
		float rate = ((curTime - m_aniStartTime) / SHOW_TIME);
		if(rate > 1f)
		{
			m_pos = POS_IN;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_OUT, curTime);
			return;
		}
	}

	private void AniOut()
	{
		
		float curTime = Time.time;
		float rate = ((curTime - m_aniStartTime) / ANI_TIME);
		if(rate > 1f)
		{
			m_pos = POS_OUT;
			transform.position = m_pos;
			SetState(ANI_STATE.ANI_NONE, curTime);
			return;
		}

		rate = rate * 1.05f;
		m_pos = (POS_IN * (1f - rate)) + (POS_OUT * rate);
		transform.position = m_pos;
	}
}
