/*
 * Edits four keyword answers of a profile through the on-screen keyboard and saves them with the
 * client. ShowPopup registers the popup, picks the title frame and copies the stored answers into
 * the labels. Each OnEdit_n opens a keyboard for one slot, and Update polls it every frame through
 * CheckKeyboard. That preview shows typing live, restores the stored answer on cancel and writes
 * it into the answers when done. OnEditComplete sends the answers once the first two are filled,
 * and OnEditResult or OnBack pops the popup and plays the out animation.
 */
using UnityEngine;

//1번째는 “좋아하는 한마디”, 2번째는 “내가 꽂혀 있는”, 3번째는 “직업은”, 4번째는 “연애는”이 들어감

public class UIEditKeyword : UIPopup {
	private const int MAX_KEYWORD_LEN = 20;
	public UIProfile m_uiProfile;
	public PackedSprite m_spriteTitle;
	
	public UIButton[] m_btnEdit = new UIButton[4];
	public SpriteText[] m_text = new SpriteText[4];
	
	private int m_questionIndex;
	/// <summary>
	/// Slot being edited, or -1 when none; CheckKeyboard does nothing while it is negative.
	/// </summary>
	int m_curIndex = -1;
	
	private KeywordIinfo m_keyword;
	
	private TouchScreenKeyboard m_keyBoard;
	
	private GlobalMgr m_global;
	private ClientMgr m_client;
	
	void Update() 
	{
		CheckKeyboard();
	}
	
	public void CheckKeyboard()
    {
		if(m_curIndex < 0)
			return;
			
		if(m_keyBoard == null)
			return;
			
        // Text over 20 characters is cut back to 20 with an alert, and that frame's preview is
        // skipped.
        if(m_keyBoard.text.Length > MAX_KEYWORD_LEN)
        {
            m_keyBoard.text = m_keyBoard.text.Substring(0, MAX_KEYWORD_LEN);
            string msg = MAX_KEYWORD_LEN + ErrorMsg.instance.GetMsg(-9999910);
			Tools.ShowSystemAlert("Ting Game", msg, "OK");
            return;
        }
        
        // Cancel puts back the last saved answer, discarding whatever was typed since.
        if(m_keyBoard.wasCanceled)
		{
			m_text[m_curIndex].Text = m_keyword.m_answer[m_curIndex];
			m_curIndex = -1;
	        m_keyBoard = null;
			MakeInputDefaultState();
    		return;
		}
		
		string strText = m_keyBoard.text;
		// Typing is shown live but only stored in m_keyword on done; dropping the keyboard then
		// stops the polling, even though m_curIndex keeps its value.
		m_text[m_curIndex].Text = strText;
        if(m_keyBoard.done)
        {
            m_text[m_curIndex].Text = strText;
            m_keyword.m_answer[m_curIndex] = strText;
            m_keyBoard = null;
            MakeInputDefaultState();
            return;
        }
	}
	
	public void ShowPopup(int questionIndex, KeywordIinfo keyword)
	{
		m_global = GlobalMgr.instance;
		m_client = m_global.GetClientMgr();
		m_global.AddPopup(this);
	
		m_questionIndex = questionIndex;
		m_keyword = keyword;
		// questionIndex is 1-based: question 1 plays title frame 0.
		m_spriteTitle.PlayAnim(m_questionIndex - 1);
		
		GetComponent<Animation>().Play("AniUIIn");
		
		for(int i=0 ; i<4; ++i)
			m_text[i].Text = m_keyword.m_answer[i];
	}
	
	void MakeInputDefaultState() 
	{
		for(int i=0; i<4; ++i)
			m_btnEdit[i].SetControlState(UIButton.CONTROL_STATE.NORMAL);
	}
	
	public void OnEdit_0()
	{
		OnEdit(0);
	}
	public void OnEdit_1()
	{
		OnEdit(1);
	}
	public void OnEdit_2()
	{
		OnEdit(2);
	}
	public void OnEdit_3()
	{
		OnEdit(3);
	}
	void OnEdit(int index)
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		MakeInputDefaultState();
		m_curIndex = index;
		m_btnEdit[index].SetControlState(UIButton.CONTROL_STATE.FOCUSED);

		// The keyboard opens empty, so the slot's preview is replaced by new typing rather than
		// extended.
		m_keyBoard = TouchScreenKeyboard.Open(string.Empty, TouchScreenKeyboardType.Default , false, false, false);
	}

	public void OnEditComplete()
	{
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		// Only the first two answers are required; a null or empty one shows a message and nothing
		// is sent.
		if(m_keyword.m_answer[0] == null || m_keyword.m_answer[1] == null ||
			m_keyword.m_answer[0].Length == 0 || m_keyword.m_answer[1].Length == 0)
		{
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(2001021), null, transform, _POPUP_UP_POS);
			return;
		}
		
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);
		m_client.DoUpdateKeywordProfile(m_questionIndex, m_keyword, OnEditResult);
	}
	
	public void OnEditResult(bool bSuccess, string strError)
	{
		Tools.ClosePopupLoading();
		// The popup is popped and animated out on failure too; only success refreshes the profile
		// view.
		m_global.PopPopup();
		if(bSuccess)
			m_uiProfile.Refresh();
		
		GetComponent<Animation>().Play("AniUIOut");
		Tools.PlayCommonSound (CommonSoundMgr.SOUND.LS_POPUP_CLOSE);
	}
	
	public void OnBack()
	{
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_BUTTON);
		GetComponent<Animation>().Play("AniUIOut");
	}
	
    public override void OnEscape()
    {
    	OnBack();
    }
}
