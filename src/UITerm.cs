/*
 * Terms popup with two scrolling lists of page images. Its layout and back behaviour depend on the
 * state: the intro state shows agreement checkboxes and asks before quitting, while the common
 * state hides them and closes directly. ShowPopup sizes and places both lists, then starts Set,
 * which loads the pages from Resources. When both checkboxes are checked, OnCheck closes the popup
 * and asks the intro to show the join flow.
 */
using UnityEngine;
using System.Collections;

public class UITerm : UIPopup
{
	private const int MAX_TERM_COUNT = 2;
	/// <summary>
	/// Page counts per term: pages 0 to 8 for the first and 0 to 4 for the second.
	/// </summary>
	private static readonly int[] MAX_PAGE = {9, 5};
	/// <summary>
	/// Background sizes, indexed by state.
	/// </summary>
	private static readonly Vector2[] LIST_SIZE = { new Vector2(5.47f, 2.18f), new Vector2(5.47f, 2.9f) };
	
	public const int STATE_INTRO = 0;	
	public const int STATE_COMMON = 1;
	private const int MAX_STATE = 2;
	
	bool m_bSet = false;
	IntroMgr m_intro = null;
	int m_state = STATE_INTRO;
	GlobalMgr m_global;
	/// <summary>
	/// List positions and viewable sizes, indexed by state and then by list.
	/// </summary>
	Vector3[,] m_posList = new Vector3[MAX_STATE,2];
	Vector2[,] m_sizeList = new Vector2[MAX_STATE,2];

	public UIScrollList[] m_listTerm = new UIScrollList[2];
	public UIStateToggleBtn[] m_check = new UIStateToggleBtn[2];
	
	public PackedSprite[] m_listBG = new PackedSprite[2];
	public GameObject[] m_goListGroup = new GameObject[2];
	
	public override void OnEscape()
	{
		OnBack();
	}
	
	public void OnBack()
	{
		// In the intro state, back asks whether to quit; in the common state it closes at once.
		switch(m_state)
		{
		case STATE_INTRO:
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_YES_NO, Tools.GetErrorMsg(2000013), OnQuitResult, transform, -5);
			break;
		case STATE_COMMON:
			Close();
			break;
		}
	}
	
	public void OnQuitResult(UICommonPopupSmall.POPUP_ANSWER_TYPE answer)
	{
		switch(answer)
		{
		case UICommonPopupSmall.POPUP_ANSWER_TYPE.PAT_YES:
			{
				Close();
			}
			break;
		}
	}
	
	void Close()
	{
		m_global.PopPopup();
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);	
		GetComponent<Animation>().Play ("Disappear4Way");
		StartCoroutine(destroy());	
	}
	
	IEnumerator destroy()
	{
		yield return new WaitForSeconds(0.5f);
		DestroyImmediate(gameObject);			
	}
	
	public void ShowPopup(IntroMgr mgr, int state, Transform parentTrans, float zDelta)
	{
		m_global = GlobalMgr.instance;	
		
		transform.position = new Vector3( 0, 0, parentTrans.position.z + zDelta);
		
		m_intro = mgr;
		m_state = state;
		
		// The agreement checkboxes exist only in the intro state and always start unchecked.
		m_check[0].gameObject.SetActive ( m_state == STATE_INTRO);
		m_check[1].gameObject.SetActive ( m_state == STATE_INTRO);
		
		m_check[0].SetToggleState(0);
		m_check[1].SetToggleState(0);
		
		SetListControl();
		gameObject.name = "PopupTerms";
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN);
		GetComponent<Animation>().Play ("Appear4Way");
		
		StartCoroutine(Set());
		m_global.AddPopup(this);
	}
	
	/// <summary>
	/// Refills both tables on every call; SetListControl calls it before reading them.
	/// </summary>
	void Init()
	{
		m_posList[ STATE_INTRO, 0]  = new Vector3(0, 0,-0.1f);
		m_posList[ STATE_INTRO, 1]  = new Vector3(0, 0,-0.1f);
			
		m_sizeList[ STATE_INTRO, 0] = new Vector2(5.2f, 2.1f);
		m_sizeList[ STATE_INTRO, 1] = new Vector2(5.2f, 2.1f);
	
		m_posList[ STATE_COMMON, 0] = new Vector3(0, -0.4f, -0.1f);
		m_posList[ STATE_COMMON, 1] = new Vector3(0, -0.4f, -0.1f);		
	
		m_sizeList[ STATE_COMMON, 0] = new Vector2(5.2f, 2.8f);
		m_sizeList[ STATE_COMMON, 1] = new Vector2(5.2f, 2.8f);
	
	}
	
	void SetListControl()
	{
		Init();
		m_listTerm[0].viewableArea = m_sizeList[m_state, 0];
		m_listTerm[1].viewableArea = m_sizeList[m_state, 1];		
		
		// The lists are re-measured after their viewable area changes.
		m_listTerm[0].SetupCameraAndSizes();	
		m_listTerm[1].SetupCameraAndSizes();		
		
		m_listBG[0].SetSize(LIST_SIZE[m_state].x, LIST_SIZE[m_state].y);
		m_listBG[1].SetSize(LIST_SIZE[m_state].x, LIST_SIZE[m_state].y);		
		
		m_goListGroup[0].transform.localPosition = m_posList[m_state, 0];
		m_goListGroup[1].transform.localPosition = m_posList[m_state, 1];	
	}
	
	public void OnCheck()
	{
		bool bCheck = true;
		for(int i = 0; i < MAX_TERM_COUNT; ++ i)
		{
			// Every checkbox must be in state 1; if one is unchecked, nothing happens.
			bCheck &= (m_check[i].StateNum == 1);
		}
		if(!bCheck)
			return;
		
		Close();
		// In the common state m_intro may be null, and then the popup only closes.
		if(m_intro != null)
			m_intro.ShowJoin();		
	}
	
	/// <summary>
	/// Loads page 0 of both terms before the first yield so both lists have content early, then
	/// adds the rest. It pauses after pages 2, 5 and 8, so the first term pauses three times and
	/// the second once. Global input is re-enabled only when all pages are in.
	/// </summary>
	IEnumerator Set()
	{		
		yield return new WaitForSeconds(0.3f);
		m_bSet = true;		
		
		GameObject pref = Resources.Load("Intro/pref/prefTermCell") as GameObject;				
		
		for(int termType = 0; termType < MAX_TERM_COUNT; termType++)
		{
			int page     = 0;			
			{		
				GameObject goCell = Instantiate(pref) as GameObject;				
				UITermCell cell   = goCell.GetComponent<UITermCell>();			
				UIListItem item   = goCell.GetComponent<UIListItem>();				
				// The resource path comes from the term index and page number.
				string strFile    = "Intro/tex/Term_" + termType + "/" + page;
				cell.Set(item, strFile);			
				m_listTerm[termType].AddItem(item);
			}	
		}
		
		for(int termType = 0; termType < MAX_TERM_COUNT; termType++)
		{			
			for(int page = 1; page < MAX_PAGE[termType]; page++)
			{					
				GameObject goCell = Instantiate(pref) as GameObject;				
				UITermCell cell   = goCell.GetComponent<UITermCell>();			
				UIListItem item   = goCell.GetComponent<UIListItem>();				
				string strFile    = "Intro/tex/Term_" + termType + "/" + page;
				cell.Set(item, strFile);
				
				m_listTerm[termType].AddItem(item );
				if( page % 3 == 2)
					yield return new WaitForSeconds(0.01f);
			}
		}
		
		m_global.EnableInput(true);
	}
}
