/*
 * Loading popup that spins its indicator in 22.5-degree steps when the static isRotation flag is
 * set, and otherwise hides its mesh and removes the indicator. Each instance destroys itself after
 * five seconds, or earlier, in the frame it sees the static iscloseloading flag.
 */
using UnityEngine;
using System.Collections;

public class PopupLoading : UIPopup
{
    /// <summary>
    /// Quaternion.EulerAngles takes radians, so the step angle is stored already converted.
    /// </summary>
    public const float ROTATION_RAD = -22.5f * Mathf.Deg2Rad;

    public Transform m_transLoading;

    public static bool isRotation;

    public static bool iscloseloading = false;

    public void Open()
    {
    }

    public void Close()
    {
        DestroyImmediate(gameObject, false);
    }

    void Start()
    {
        if (!isRotation)
        {
            GetComponent<MeshRenderer>().enabled = false;
            m_transLoading.gameObject.SetActive(false);
            DestroyImmediate(m_transLoading.gameObject);
        }
        else
        {
            m_transLoading.localRotation = Quaternion.EulerAngles(0, 0, ROTATION_RAD);
        }

        StartCoroutine(CheckToDestroy());
    }

    void Update()
    {
        // Moves 15 steps per second through 16 positions, one full turn every 16/15 s; at
        // Time.time 2.0 the step is 30 % 16 = 14.
        int seq = (int)(Time.time * 15f) % 16;
        if (isRotation)
        {
            m_transLoading.localRotation = Quaternion.EulerAngles(0, 0, seq * ROTATION_RAD);
        }

        if (iscloseloading)
        {
            iscloseloading = false;
            gameObject.SetActive(false);
            DestroyImmediate(gameObject);
        }
    }

    IEnumerator CheckToDestroy()
    {
        yield return new WaitForSeconds(5.0f);

        gameObject.SetActive(false);
        DestroyImmediate(gameObject);
    }
}
