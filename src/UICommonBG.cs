/*
 * Passes fade-in and fade-out requests to its FadeEffector, along with this object's transform and
 * the duration.
 */
using UnityEngine;

public class UICommonBG : MonoBehaviour
{
    public FadeEffector m_effector;

    public void FadeIn(float aniTime)
    {
        m_effector.FadeIn(transform, aniTime);
    }

    public void FadeOut(float aniTime)
    {
        m_effector.FadeOut(transform, aniTime);
    }
}
