/*
 * Shows the player's invite count and up to five stamps, one for each threshold reached. The
 * stamps appear one at a time, 0.3 seconds apart, and the X button is wired only after the last
 * stamp has shown. Escape can still close the popup earlier. On close, the popup can reopen the
 * SMS invitation popup, depending on the flag given to ShowPopup. SMSInviteAchievement turns an
 * invite count into the number of stamps earned.
 */
using UnityEngine;
using System.Collections;


public class PopupSMSInvitationStatus : UIPopup
{
	public GameObject m_goPopup;	
	public UIButton       m_btnX;
	
	public PackedSprite[] m_stamp = new PackedSprite[SMSInviteAchievement.MAX_ACHIEVEMEXT];
	public SpriteText     m_txtCount;
	
	GlobalMgr m_global;
	
	int m_achieveCount;
	bool m_bShowSmsPopup = false;
	
    public void ShowPopup(Transform transParent, float zPos, bool bShowSmsPopup)
	{
		m_global 	= GlobalMgr.instance;
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		m_bShowSmsPopup = bShowSmsPopup;
		
		transform.position = new Vector3(0, 0, transParent.position.z + zPos);
		m_global.AddPopup(this); 
		m_goPopup.GetComponent<Animation>().Play("PopupAppearVertical");
		m_txtCount.Text = m_global.m_myCharInfo.m_smsInviteCount.ToString();
		m_achieveCount = SMSInviteAchievement.CheckAchieveCount( m_global.m_myCharInfo.m_smsInviteCount);
		
		for(int i = 0; i < SMSInviteAchievement.MAX_ACHIEVEMEXT; ++ i)
		{
			// All stamps start hidden, and the coroutine then reveals only the earned ones.
			m_stamp[i].Hide(true);
		}
		StartCoroutine(coShowStamp());
	}
	
	IEnumerator coShowStamp()
	{
		yield return new WaitForSeconds(0.3f);
		for(int seq = 0; seq< m_achieveCount; ++ seq)
		{
			m_stamp[seq].Hide(false);
			m_stamp[seq].GetComponent<Animation>().Play("Appear4Way"); 	
			yield return new WaitForSeconds(0.3f);
		}
		m_btnX.scriptWithMethodToInvoke = this;
		m_btnX.methodToInvoke = "ClosePopup";
		yield return null;
	}

	public void ClosePopup()
	{
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON);
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
		m_global.PopPopup();		
		StartCoroutine( coClosePopup());
	}
	
	IEnumerator coClosePopup()
	{		
		m_goPopup.GetComponent<Animation>().Play("PopupDisappearVertical");
		yield return new WaitForSeconds(0.5f);
		
		// True when the caller wants the invitation list back after this popup closes.
		if(m_bShowSmsPopup) 
		{
			Tools.ShowPopupSmsInvitation( transform, 0);
		}
		yield return new WaitForSeconds(0.1f);
		
		gameObject.SetActive(false);	
		DestroyImmediate( gameObject);		
	}
	
	public override void OnEscape()
	{
		ClosePopup();
	}
}

public class SMSInviteAchievement
{
	public const int MAX_ACHIEVEMEXT = 5;
	
	public static readonly int[] ACHIEVE_STANDARD = {5, 10, 20, 30, 50};
	
	/// <summary>
	/// Scans the thresholds from highest to lowest and returns the first index that is met, plus
	/// one. For example, 25 fails 50 and 30 but meets 20, giving 3; 4 gives 0 and 50 or more gives
	/// 5.
	/// </summary>
	public static int CheckAchieveCount(int count)
	{
		for(int i = MAX_ACHIEVEMEXT - 1; i >= 0; -- i)
		{
			if(ACHIEVE_STANDARD[i] <= count)
				return i + 1;
		}
		return 0;
	}
}
