/*
 * Lets the viewer rate a profile with a slider in steps of 0.1, drawing the chosen step as a
 * truncated star and a three-sprite number. ShowPopup stores the profile and parent view and runs
 * Init, which registers the popup and hooks OnScroll to the slider. OnGiveGrade sends the rounded
 * step to the client, and OnGiveGradeResult refreshes the parent and closes on success.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

public class PopupProfileGiveGrade : UIPopup
{
    const int MAX_CIPHER = 3;//0.1~100.0 : 3자리
    const float DEFAULT_GRADE = 0.7f;

	public GameObject m_goPopup;
    public UISlider m_inputSlider;
    public PackedSprite[] m_num = new PackedSprite[MAX_CIPHER];
    public PackedSprite m_gradeStar;
	
	private Profile m_profile;
	private GlobalMgr m_global;
	private ClientMgr m_client;
	private UIProfile m_uiProfile;

	// Use this for initialization
	void Start () 
	{
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
	}
	
    public void ShowPopup(Profile profile, Transform transParent, float zGap, UIProfile parent)
    {
		m_profile = profile;
		m_uiProfile = parent;
		transform.position = new Vector3(0, 0, transParent.position.z + zGap);
		Init();
	}
	
	void Init()
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_global.AddPopup(this);
		
		// The default 0.7 rounds to grade 7 in GetGridGrade.
		m_inputSlider.defaultValue = DEFAULT_GRADE;
		m_inputSlider.AddValueChangedDelegate(OnScroll);
		
		m_goPopup.transform.localScale = new Vector3(0.0f,0.0f,1.0f);
	}

    public void OnScroll(IUIObject obj)
    {
        float fVal = m_inputSlider.Value;

        // Values under 0.1 are pushed back to 0.1 and not drawn this time, so the lowest grade is
        // 1.
        if(fVal < 0.1f)
        {
            m_inputSlider.Value = 0.1f;
            return;
        }
        
        int grade = GetGridGrade(fVal);
        SetGrade(grade);
    }
    
    /// <summary>
    /// Grade 7 truncates the star at 0.7 and draws 70 with the sprite at index 2 hidden; only grade
    /// 10, drawn as 100, shows all three sprites.
    /// </summary>
    void SetGrade(int grade)
    {
    	float fVal = grade * 0.1f;
		m_gradeStar.TruncateRight(fVal);
		
		int val = grade*10;
		Tools.DrawSpriteNum(val, MAX_CIPHER, m_num);
		if(val < 100)
			m_num[2].Hide(true);
    }

    public int GetGridGrade(float val)
    {
        // Rounds to the nearest tenth step, e.g. 0.74 gives 7 and 0.76 gives 8.
        return Mathf.RoundToInt(val * 10);
    }
    
    public void OnGiveGrade()
    {
		Tools.ShowPopupLoading(transform, -5.0f);
		// Rounded the same way as the display in OnScroll, so the sent grade matches the drawn
		// number.
		int grade = GetGridGrade(m_inputSlider.Value);
		m_client.DoProfileGiveGrade(m_profile,grade, OnGiveGradeResult);
    }
    
	public void OnGiveGradeResult(bool bSuccess, string error)
	{
		if(bSuccess)
		{
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(2002002), null, transform, -5.0f);
            
            m_uiProfile.RefreshAll();
            
			Close();
		}
		else
		{
            Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, Tools.GetErrorMsg(error), null, transform, -5.0f);
			// The success path leaves this to coClose, so only failure closes the loading popup
			// here, and the rating popup stays open.
			Tools.ClosePopupLoading();
		}
	}

	public void Close()
	{
		m_global.PopPopup();
		StartCoroutine(coClose());
	}
	
    IEnumerator coClose()
    {
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");

        Tools.ClosePopupLoading();
        
		yield return new WaitForSeconds(0.3f);

		DestroyImmediate(this.gameObject);	
    }
    
    public override void OnEscape()
    {
    	Close();
    }
}
