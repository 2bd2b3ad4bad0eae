using UnityEngine;
using System.Collections;

/// <summary>
/// アカウントに関する処理
/// </summary>
public class UIAccount : UIPopup {
	// 選択ボックスを開く
	public GameObject m_goPopup;

	// 入力イメージ
	public SpriteRoot m_imgInputIDName;
	public SpriteRoot m_imgInputIDMobile;
	public SpriteRoot m_imgInputPwdID;
	public SpriteRoot m_imgInputPwdMobile;

	private string m_strIDName = string.Empty;
	private string m_strIDMobile = string.Empty;
	private string m_strPwdID = string.Empty;
	private string m_strPwdMobile = string.Empty;

	// 入力位置
	private Rect m_rcInputIDName;
	private Rect m_rcInputIDMobile;
	private Rect m_rcInputPwdID;
	private Rect m_rcInputPwdMobile;

	// 共用メモリ
	private GlobalMgr m_global;
	private UserInfo m_myInfo;
	private Setting m_setting;
	private ClientMgr m_client;

	// キィーボード
	private TouchScreenKeyboard m_keyBoard;

	// 編集位置
	private enum INPUT_MODE {
		IM_NONE = 0,
		IM_ID_NAME,
		IM_ID_MOBILE,
		IM_PWD_ID,
		IM_PWD_MOBILE
	}
	private INPUT_MODE m_inputMode;

	// 検索モード
	private enum SEARCH_MODE {
		/// <summary>
		/// SM_NONE is the default. A success result that arrives in this mode shows no popup.
		/// </summary>
		SM_NONE = 0,
		SM_ID,
		SM_PWD
	}
	private SEARCH_MODE m_searchMode;

	// ユーザー情報
	private UserInfo m_user = new UserInfo();

	// 編集ウィンドウを開いたか
	private bool m_bShowInput = false;

	// GUIスキン
	private GUISkin m_guiSkin;
	
	//==============================
	/// <summary>
	/// GUIで入力エリア生成
	/// </summary>
	private void OnGUI() {
		// 入力ウィンドウではない場合
		if (m_bShowInput == false) {
			// The text fields stay hidden until the open animation finishes, and from the start of an
			// ID search until its result popup is answered. IMGUI draws them at fixed screen rects,
			// on top of the scaling popup and the loading indicator.
			return;
		}

		// スキンを設定
		GUI.skin = m_guiSkin;

		// IDを入力するテキストエリアを表示
		m_strIDName = GUI.TextField(m_rcInputIDName, m_strIDName, 100);
		// phone Noを入力するテキストエリアを表示
		m_strIDMobile = GUI.TextField(m_rcInputIDMobile, m_strIDMobile, 100);
		// パスワードを入力するテキストエリアを表示 
		m_strPwdID = GUI.TextField(m_rcInputPwdID, m_strPwdID, 100);
		// phone Noを入力するテキストエリアを表示
		m_strPwdMobile = GUI.TextField(m_rcInputPwdMobile, m_strPwdMobile, 100);
	}

	//==============================
	/// <summary>
	/// 初期化
	/// </summary>
	private void Init() {
		m_global = GlobalMgr.instance;
		m_myInfo = m_global.m_myInfo;
		m_setting = Setting.instance;
		m_client = m_global.GetClientMgr();

		// 共有スキン取得
		GUISkinManager gskinMgr = GUISkinManager.GetMgr();
		m_guiSkin = gskinMgr.m_skinIntroInput;

		// 入力イメージの座標を取得
		m_rcInputIDName = Tools.GetSpriteGUIRect(m_imgInputIDName);
		// The rects are read once for each ShowPopup. If a sprite moves later, its text field does
		// not follow it.
		m_rcInputIDMobile = Tools.GetSpriteGUIRect(m_imgInputIDMobile);
		m_rcInputPwdID = Tools.GetSpriteGUIRect(m_imgInputPwdID);
		m_rcInputPwdMobile = Tools.GetSpriteGUIRect(m_imgInputPwdMobile);
	}

	//====================
	/// <summary>
	/// ポップアップの表示
	/// </summary>
	public void ShowPopup(Transform transParent, float zDelta) {
		// Init must run first, because coOpen and AddPopup use m_global, and the input rects come
		// from the sprite positions.
		Init();

		// 「ポップアップを開く」の効果音再生
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_OPEN);

		// アニメーションスタート
		StartCoroutine(coOpen());

		// ポップアップと位置合わせして前方に置く
		transform.position = new Vector3(0f, 0f, transParent.position.z + zDelta);
		// 大きさゼロで一旦表示して、Appearアニメで膨らませていく
		m_goPopup.transform.localScale = new Vector3(0f, 0f, 1f);

		// オブジェクト名をセット
		name = "PopupAccount";
	}

	//==============================
	/// <summary>
	/// ポップアップを開くアニメーション
	/// </summary>
	/// <returns>The open.</returns>
	private IEnumerator coOpen() {
		// ポップアップの数を増やす
		m_global.AddPopup(this);

		// アニメーションスタート
	    yield return new WaitForSeconds(0.02f);			// 一瞬待たないと左上に表示されます
		m_goPopup.GetComponent<Animation>().Play("Appear4Way");
		// The input fields only appear after the 0.8 second Appear4Way animation, once the popup
		// has reached its full size under the fixed rects.
		yield return new WaitForSeconds(0.8f);

		// 編集ウィンドウを表示
		m_bShowInput = true;
	}
	
	//==============================
	/// <summary>
	/// 戻る
	/// </summary>
	public void OnBack() {
		// 「ポップアップを閉じる」の効果音再生
		Tools.PlayCommonSound(CommonSoundMgr.SOUND.LS_POPUP_CLOSE);

		// ポップアップの数を減らす
		m_global.PopPopup();
	
		// コルーチンスタート
		StartCoroutine(coClose());
	}
	
	//============================================================
	/// <summary>
	/// 閉じるアニメーション
	/// </summary>
	/// <returns>The open.</returns>
	private IEnumerator coClose() {
		// 閉じるアニメーションを再生
		m_goPopup.GetComponent<Animation>().Play("Disappear4Way");
		// This wait lets Disappear4Way play before the object is destroyed.
		yield return new WaitForSeconds(0.5f);

		// ポップアップを削除
		DestroyImmediate(gameObject);
	}

	//==============================
	/// <summary>
	/// アカウント情報をCheetahAppServerへ送信
	/// </summary>
	public void OnClickFindID() {
		// 検索条件が設定されていない場合
		if (m_strIDName.Length <= 0) {
			// An empty name or phone number does nothing and shows no message. Both fields are
			// required.
			return;
		}
		if (m_strIDMobile.Length <= 0) {
			return;
		}

		// m_user is reused between searches, so fields set by an earlier search, such as m_ID,
		// stay set.
		m_user.m_name = m_strIDName;
		m_user.m_phoneNo = m_strIDMobile;
		// The mode must be set before the request, because OnSearchResult uses it to choose which
		// success message to show.
		m_searchMode = SEARCH_MODE.SM_ID;

		// GUI BOXを非表示にする
		m_bShowInput = false;

		// Show Loading
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);

		// ID検索
		m_client.DoSearchID(m_user, OnSearchResult);
	}

	public void OnClickFindPWD() {
		// 検索条件が設定されていない場合
		if (m_strPwdID.Length <= 0) {
			return;
		}
		if (m_strPwdMobile.Length <= 0) {
			return;
		}

		// m_name from an earlier ID search stays in m_user.
		m_user.m_ID = m_strPwdID;
		m_user.m_phoneNo = m_strPwdMobile;
		// This mode must also be set before DoSearchPWD, for the same reason.
		m_searchMode = SEARCH_MODE.SM_PWD;

		// Show Loading
		Tools.ShowPopupLoading(transform, _POPUP_UP_POS);

		// パスワード検索
		m_client.DoSearchPWD(m_user, OnSearchResult);
	}

	//==============================
	/// <summary>
	/// 結果コード処理
	/// </summary>
	public void OnSearchResult(bool bSuccess, string strOutput) {
		// Close Loading
		Tools.ClosePopupLoading();

		// 成功の場合
		if (bSuccess == true) {
			// 検索タイプによって処理を分ける
			switch (m_searchMode) {
				// A successful ID search shows the server output text directly.
				case SEARCH_MODE.SM_ID:				// ID検索
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strOutput, OnSimpleReply, transform, _POPUP_UP_POS);
					break;
				case SEARCH_MODE.SM_PWD:			// パスワード検索
					// A successful password search shows fixed message 2000100 and does not use
					// strOutput.
					Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, ErrorMsg.instance.GetMsg(2000100), null, transform, _POPUP_UP_POS);
					break;
			}
		}
		else {
			// IDとパスワードが違う場合などを見て出力メッセージ分担
			Tools.ClosePopupLoading();
			// On failure, the server output is turned into a readable message by
			// Tools.GetErrorMsg.
			string strMessage = Tools.GetErrorMsg(strOutput);

			// 情報を見せる
			Tools.ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, strMessage, OnSimpleReply, transform, _POPUP_UP_POS);
		}
	}

	//==============================
	/// <summary>
	/// Shows the input fields again once the result popup is answered.
	/// </summary>
	public void OnSimpleReply(UICommonPopupSmall.POPUP_ANSWER_TYPE answer) {
		StartCoroutine(coShowGUI());
	}

	private IEnumerator coShowGUI() {
		// The short delay keeps the fields hidden until the result popup has gone.
		yield return new WaitForSeconds(0.2f);

		m_bShowInput = true;
	}

	//==============================
	/// <summary>
	/// Backボタン押した時の処理
	/// </summary>
	public override void OnEscape() {
		// 閉じるボタンを押した時の動作と同じ
		OnBack();
	}
}
