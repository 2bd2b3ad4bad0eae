/*
 * Shows the profile held in GlobalMgr.m_showProfile. Start registers the popup and asks the server
 * for that profile through ClientMgr; OnProfileResult then rebuilds the photo list and a scroll
 * list of rows made from prefabs. SetProfileMode, called before Start, switches to an overlay that
 * animates in and out and destroys itself; otherwise closing returns to the previous scene.
 * Whether the profile is the viewer's own decides the editing controls on the rows and whether the
 * viewer's cached photo is updated. Title rows report clicks back through delOnClick.
 */
using UnityEngine;
using System.Collections;
using System.Collections.Generic;

public class UIProfile : UIPopup {
	/// <summary>
	/// Optional callback that OnBack invokes before any closing step.
	/// </summary>
	public delegate void delOnClose();

	/// <summary>
	/// Handed to title rows. The int is whatever the row passes: OnGrade reads it as a popup
	/// choice, and the edit handlers ignore it.
	/// </summary>
	public delegate void delOnClick( int key );

	public UIPhotoList m_listPhoto;
	public UIScrollList m_listProfile;
	public UIButton m_btnCertDesc;

	private delOnClose m_del;

	// Data
	private ProfileMode m_mode;
	private Profile m_profile;
	private GlobalMgr m_global;
	private AddressDB m_addr;
	private CodeTable m_code;
	private ClientMgr m_client;

	/// <summary>
	/// True when the shown profile's number equals the viewer's own; set in Start before the first
	/// refresh.
	/// </summary>
	private bool m_bMine;

	enum ProfileMode {
		PM_NORMAL,
		PM_OTHER,
	};

	/// <summary>
	/// Prefab cache by slot: 0 photo row, 1 section title, 2 basic-info cell, 3 etc block, 4 blank
	/// spacer, 5 grade cell.
	/// </summary>
	GameObject[] m_prefRow = new GameObject[6];

	public void SetDel( delOnClose del ) {
		m_del = del;
	}

	/// <summary>
	/// Must run before Start, which reads m_mode. The world z becomes the parent's z plus zDelta,
	/// so a parent at -10 with zDelta -5 puts the popup at -15.
	/// </summary>
	public void SetProfileMode( Transform transParent, float zDelta ) {
		m_mode = ProfileMode.PM_OTHER;

		transform.localPosition = new Vector3( -6.5f, 0, 0 );
		transform.position = new Vector3( 0, 0, transParent.position.z + zDelta );
	}

	void Start() {
		m_global = GlobalMgr.instance;
		m_addr = m_global.m_address;
		m_code = m_global.m_codeTable;
		m_client = m_global.GetClientMgr();
		m_profile = m_global.m_showProfile;

		switch( m_mode ) {
			case ProfileMode.PM_OTHER: {
				GetComponent<Animation>().Play( "Appear4Way" );
				Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_OPEN );
				break;
			}
			// Normal mode starts with no animation or sound.
			case ProfileMode.PM_NORMAL: {
				
				break;
			}
		}

		// Registered with GlobalMgr; OnBack's PopPopup later undoes this.
		m_global.AddPopup( this );

		m_bMine = (m_profile.m_no == m_global.m_myInfo.m_no);

		RefreshAll();
	}
	
	public void RefreshAll() {
		// Asynchronous: OnProfileResult receives the outcome and redraws from m_profile.
		m_client.DoGetProfile( m_global.m_myInfo.m_no, m_profile.m_no, new ClientMgr.delReturn( OnProfileResult ) );
	}

	public void OnProfileResult( bool bSuccess, string strError ) {
		Tools.ClosePopupLoading();
		// The list is rebuilt whether or not bSuccess is true, so a failed request redraws the
		// data already held.
		Refresh();
		if (m_bMine)
		{
			for( int i = 0; i < Profile.MAX_PHOTO; i++ ) {		
				// A negative representative index means no chosen photo, so the viewer's cached
				// photo is cleared; otherwise it takes that photo's entry.
				if( m_profile.m_representPhotoSeq >= 0 ) {
					m_global.m_myInfo.m_photo = m_profile.m_profilephoto[m_profile.m_representPhotoSeq];
				}
				else {
					m_global.m_myInfo.m_photo = string.Empty;
				}
			}	
		}
		// The still-loading indicator closes half a second later rather than at once.
		StartCoroutine( coCloseLoadingStill() );
	}

	public void Refresh() {
		// Init runs first because both builders read the prefab cache.
		Init();
		MakePhotoUI();
		MakeProfileUI();
	}

	void Init() {
		// Each prefab loads at most once per instance, and later refreshes reuse it.
		if( m_prefRow[0] == null ) {
			m_prefRow[0] = Resources.Load( "Profile/pref/prefUIProfilePhotoRow") as GameObject;
		}
		if( m_prefRow[1] == null ) {
			m_prefRow[1] = Resources.Load( "Profile/pref/prefUIProfileTitleRow") as GameObject;
		}
		if( m_prefRow[2] == null ) {
			m_prefRow[2] = Resources.Load( "Profile/pref/prefUIProfileListBasicInfo") as GameObject;
		}
		if( m_prefRow[3] == null ) {
			m_prefRow[3] = Resources.Load( "Profile/pref/prefUIProfileListEtc") as GameObject;
		}
		if( m_prefRow[4] == null ) {
			m_prefRow[4] = Resources.Load( "Profile/pref/prefUIProfileListEmpty") as GameObject;
		}
		if( m_prefRow[5] == null ) {
			m_prefRow[5] = Resources.Load( "Profile/pref/prefUIProfileListGrade") as GameObject;
		}
	}

	void MakePhotoUI() {
		m_listPhoto.Set( m_profile, this );
	}

	void MakeProfileUI() {
		m_listPhoto.transform.parent = transform;
		// Old rows are cleared first so that repeated refreshes do not stack duplicates.
		m_listProfile.ClearList( true );
		// The description button is shown only on the viewer's own profile.
		m_btnCertDesc.Hide( !m_bMine );
		
		// Row order: grade section, photo section (adds no rows), spacer, basic section, spacer,
		// etc section.
		AddGradeInfo();
		AddPhotoInfo();

		m_listProfile.CreateItem( m_prefRow[ 4 ] );
		
		AddBasicInfo();
		
		m_listProfile.CreateItem( m_prefRow[ 4 ] );
		
		AddEtcInfo();

		Tools.ClearMemory();
	}

	// =============================
	// index 0.
	// 계급, 참여횟수
	// =============================
	void AddGradeInfo() {
		UIListItem item = m_listProfile.CreateItem( m_prefRow[ 1 ] );
		UIProfileTitleRow row = item.GetComponent< UIProfileTitleRow >();
		// Section 0 with -1 as its confirm status; clicks on this title go to OnGrade.
		row.Set( 0, m_bMine, -1 );
		row.SetDel( new delOnClick( OnGrade ) );

		item = m_listProfile.CreateItem( m_prefRow[ 5 ] );
		UIProfileListGradeCell grade = item.GetComponent< UIProfileListGradeCell >();
		// The grade cell shows the profile's grade and participation count.
		grade.Set( m_profile.m_grade.m_grade, m_profile.m_grade.m_participatedNum, m_bMine );
	}

	// =============================
	// index 1
	// 사진
	// =============================
	void AddPhotoInfo() {

	}

	// =============================
	// index 2.
	// 기본 정보
	// =============================
	void AddBasicInfo() {
		UIListItem item = m_listProfile.CreateItem( m_prefRow[ 1 ] );
		UIProfileTitleRow title = item.GetComponent< UIProfileTitleRow >();
		// The section 2 title carries the profile's confirm status for basic info.
		title.Set( 2, m_bMine, m_profile.m_basicConfirmStatus );
		title.SetDel( new delOnClick( OnEditProfile ) );

		title.name = "Title_Basic";

		CellProfileBasic cell = GetNewBasicProfileCell();
		cell.name = "Cell_Basic_Name";
		// Every cell pairs a label looked up in the ETC code table with a value. The list shows
		// rows in the order of these calls, not in the order of the label codes.
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1000 ),
							m_profile.m_name );

		cell = GetNewBasicProfileCell();
		cell.name = "Cell_Basic_Gender";
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1001 ),
							m_profile.GetGenderString() );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1002 ),
						 m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1 ) + " " + m_profile.m_age.ToString() );

		cell = GetNewBasicProfileCell();
		// Each row of m_basicCode holds one category, and column 0 is its first pick; the
		// single-value categories use only that column.
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1004 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_BLOOD, m_profile.m_basicCode[ 0, 0 ] ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1003 ),
							m_addr.GetAddr1( m_profile.m_addr1 ) + " " + m_addr.GetAddr2( m_profile.m_addr1, m_profile.m_addr2 ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1005 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_RELIGION, m_profile.m_basicCode[ 1, 0 ] ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1007 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ATTAINMENT , m_profile.m_basicCode[ 3, 0 ] ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1006 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_JOB, m_profile.m_basicCode[ 2, 0 ] ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1008 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_HEIGHT, m_profile.m_basicCode[ 4, 0 ] ) );
	
		cell = GetNewBasicProfileCell();
		// These three categories show two picks, columns 0 and 1 joined by a comma, such as "A,
		// B".
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1009 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[ 5, 0 ] ) + ", " + 
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_FAVORITE, m_profile.m_basicCode[ 5, 1 ] ) );
	
		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1010 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[ 6, 0 ] ) + ", " + 
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_IDEAL, m_profile.m_basicCode[ 6, 1 ] ) );

		cell = GetNewBasicProfileCell();
		cell.Set( m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_ETC, 1011 ),
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[ 7, 0 ] ) + ", " + 
							m_code.GetDesc( CodeTable.CODE_TYPE.CODE_TYPE_PROUD, m_profile.m_basicCode[ 7, 1 ] ) );
	}
	
	CellProfileBasic GetNewBasicProfileCell() {
		// Each call appends one new row to the end of the list.
		UIListItem item = m_listProfile.CreateItem( m_prefRow[ 2 ] );
		return item.GetComponent< CellProfileBasic >();
	}

	// =============================
	// index 3.
	// 기타 정보
	// =============================
	void AddEtcInfo() {
		UIListItem item = m_listProfile.CreateItem( m_prefRow[ 1 ] );
		UIProfileTitleRow title = item.GetComponent< UIProfileTitleRow >();
		title.Set( 3, m_bMine, m_profile.m_etcConfirm );
		title.SetDel( new delOnClick( OnEditETC ) );

		title.name = "Title_ETC";

		// Unlike the other rows, this one is instantiated directly and then appended with AddItem.
		GameObject objEtc = (GameObject)GameObject.Instantiate( m_prefRow[ 3 ] );
		item = objEtc.GetComponent< UIListItem >();
		UIProfileListEtcInfo cellEtc = item.GetComponent< UIProfileListEtcInfo >();
		
		cellEtc.Set( m_profile.m_etc );

		cellEtc.name = "Cell_ETC";
		
		m_listProfile.AddItem( item );
	}

	public int GetKeywordConfirmStatus() {
		// 키워드는 확인상태 없음
		return -1;
	}
	// =============================
	// 편집 페이지 이동.
	// =============================
	public void OnEditProfile( int none ) {
		// The int argument is ignored; the popup is given this profile and this view.
		GameObject prefPopup = Resources.Load( "Profile/pref/popup/prefPopupEditProfileBasic" ) as GameObject;
		GameObject objPopup = (GameObject)GameObject.Instantiate( prefPopup );
		PopupEditProfileBasic popup = objPopup.GetComponent< PopupEditProfileBasic >();
		popup.Show( m_profile, transform, _POPUP_UP_POS, this );
	}

	public void OnEditETC( int none ) {
		GameObject prefPopup = Resources.Load( "Profile/pref/popup/prefPopupEditProfileEtc" ) as GameObject;
		GameObject objPopup = (GameObject)GameObject.Instantiate( prefPopup );
		PopupEditProfileEtc popup = objPopup.GetComponent< PopupEditProfileEtc >();
		popup.Show( m_profile, transform, _POPUP_UP_POS, this );
	}

	public void OnGrade( int type ) {
		// 0 opens the grade list and 1 opens the give-grade popup for this profile; any other
		// value does nothing.
		switch(type) {
		case 0:			// 계급 팝업
			{
				GameObject prefPopup = Resources.Load("Profile/pref/popup/prefPopupGradeList") as GameObject; 
				GameObject objPopup = (GameObject)GameObject.Instantiate( prefPopup ); 
				PopupGradeList popup = objPopup.GetComponent< PopupGradeList >(); 
				popup.ShowPopup( transform, -5.0f );
			} break;

		case 1:         // 프로필 평가하기 팝업
			{
				GameObject prefPopup = Resources.Load("Profile/pref/popup/prefPopupProfileGiveGrade") as GameObject; 
				GameObject objPopup = (GameObject)GameObject.Instantiate( prefPopup ); 
				PopupProfileGiveGrade popup = objPopup.GetComponent< PopupProfileGiveGrade >(); 
				popup.ShowPopup( m_profile, transform, -5.0f, this );
			} break;
		}
	}
	
	public void OnEditKeyword( int keyword ) {
		// 키워드는 ETC로 통합됨.
	}

	// =============================
	// 신뢰도 설명.
	// =============================
	public void OnCertDesc() {
		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		Tools.ShowPopupConfirmDesc( transform, _POPUP_UP_POS );
	}

	// =============================
	// 닫기.
	// =============================
	public void OnBack() {
		// The close callback runs before the popup is popped or destroyed.
		if( m_del != null ) {
			m_del();
		}

		Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_BUTTON );
		m_global.PopPopup();

		// Overlay mode animates out and destroys itself; normal mode leaves the scene instead.
		switch( m_mode ) {
			case ProfileMode.PM_OTHER: {
				Tools.PlayCommonSound( CommonSoundMgr.SOUND.LS_POPUP_CLOSE );
				StartCoroutine( coClose() );
				break;
			}
			case ProfileMode.PM_NORMAL: {
				m_global.GoPrevScene();
				break;
			}
		}
	}

	IEnumerator coClose() {
		GetComponent<Animation>().Play( "Disappear4Way" );
		// Gives Disappear4Way half a second to play before the object is destroyed.
		yield return new WaitForSeconds( 0.5f );
		DestroyImmediate( gameObject, false );
		Tools.ClearMemory();
	}

	public override void OnEscape() {
		// Escape follows the same path as the back button.
		OnBack();
	}
	IEnumerator coCloseLoadingStill() {
		yield return new WaitForSeconds( 0.5f );
		Tools.ClosePopupLoadingStill();
	}
}
