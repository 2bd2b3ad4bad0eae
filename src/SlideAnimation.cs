/*
 * Slides the object's local position in a straight line between two points over a set time.
 * StartAni records the start time and both points, then switches to the animating state. Update
 * then calls DoAni every frame until the elapsed fraction passes 1. At that point the end position
 * is set exactly and the state returns to idle.
 */
using UnityEngine;

public class SlideAnimation : MonoBehaviour {

    Vector3 m_posStart = new Vector3(0f, 0f, 0f);
    Vector3 m_posEnd = new Vector3(0f, 0f, 0f);
    Vector3 m_posCur = new Vector3();

    float m_aniStartTime = 0;
    float m_aniTime;

    enum STATE_ANI
    {
        ANI_NONE,
        ANI_ANI,
    };


    STATE_ANI m_state;

    void SetState(STATE_ANI state)
    {
        m_state = state;
    }

    public void StartAni(float aniTime, Vector3 posStart, Vector3 posEnd)
    {
        m_aniStartTime = Time.time;
        m_aniTime = aniTime;
        m_posStart = posStart;
        m_posEnd = posEnd;

        SetState(STATE_ANI.ANI_ANI);
    }

	// Update is called once per frame
	void Update () {
        switch (m_state)
        {
            case STATE_ANI.ANI_ANI:
                DoAni();
                break;
        }
	}

    void DoAni()
    {
        float curTime = Time.time;

        // This is the fraction of the duration that has elapsed, for example 0.5 s into a 2 s
        // slide gives 0.25.
        float t = (curTime - m_aniStartTime) / m_aniTime;

        /////////////////////////////////////////////////////////////////////////
        //// (p1 - p0) * t + p0 이 방식이 Value.Lerp() 방식

        if (t > 1)
        {
            transform.localPosition = m_posEnd;

            SetState(STATE_ANI.ANI_NONE);
            return;
        }

        // Interpolates each axis separately, so at t = 0.25 from x 0 to x 100 the x position is
        // 25.
        m_posCur.Set(t * m_posEnd.x + (1f - t) * m_posStart.x, t * m_posEnd.y + (1f - t) * m_posStart.y, t * m_posEnd.z + (1f - t) * m_posStart.z);
        transform.localPosition = m_posCur;
    }
}
