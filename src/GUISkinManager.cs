/*
 * Scales the text-area and text-field font size of three input skins to the screen width, through
 * a single manager object that is found by name or created from a prefab. GetMgr runs the scaling
 * again on every call, so a width change is picked up the next time the manager is fetched.
 */
using UnityEngine;

public class GUISkinManager : MonoBehaviour
{
    const string GO_NAME = "GUI_SKIN_MANAGER";
    const int DEFAULT_FONT_SIZE = 24;

    public GUISkin m_skinInput;
    public GUISkin m_skinIntroInput;
    public GUISkin m_skinInputChat;

    int m_fontSize = 16;
    float STANDARD_WIDTH = 640f;

    public static GUISkinManager GetMgr()
    {
        GameObject goMgr = GameObject.Find(GO_NAME);
        if (goMgr == null)
        {
            GameObject goPref = Resources.Load("Common/pref/UI/prefGUISkinManager") as GameObject;
            goMgr = Instantiate(goPref) as GameObject;
            goMgr.name = GO_NAME;
        }

        GUISkinManager resultMgr = goMgr.GetComponent<GUISkinManager>();
        resultMgr.Init();

        return resultMgr;
    }

    void Init()
    {
        // Font size is 24 scaled by width/640 and truncated: 1280 px gives 48, and 700 px gives
        // 26.25, which is stored as 26.
        float rate = Screen.width / STANDARD_WIDTH;
        m_fontSize = (int)(DEFAULT_FONT_SIZE * rate);

        m_skinInput.textArea.fontSize = m_fontSize;
        m_skinInput.textField.fontSize = m_fontSize;

        m_skinIntroInput.textArea.fontSize = m_fontSize;
        m_skinIntroInput.textField.fontSize = m_fontSize;

        m_skinInputChat.textArea.fontSize = m_fontSize;
        m_skinInputChat.textField.fontSize = m_fontSize;
    }

    void Start()
    {
        transform.position = new Vector3(0, 0, -1000);
    }
}
