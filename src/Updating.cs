/*
 * Animates a progress bar by setting its x scale to the current second's millisecond fraction, so
 * it sweeps from 0 to 1 every second.
 */
using UnityEngine;

public class Updating : MonoBehaviour
{
    public UIButton m_progress_bar;
    float m_curProgress;

    void start()
    {
        m_curProgress = 0;
    }

    void Update()
    {
        m_curProgress = System.DateTime.Now.Millisecond / 1000.0f;
        m_progress_bar.transform.localScale = new Vector3(m_curProgress, 1, 1);
    }
}
