using UnityEngine;
using System;
using System.Globalization;
using System.IO;
using System.Text;
using System.Xml;

/// <summary>
/// Shared helpers: request fields and reply values, number and date text, local files, sounds,
/// logout, and the popups that scripts open from their prefabs.
/// </summary>
public static class Tools
{
	public enum JoinDepth
	{
		FIRST,
		SECOND,
		THIRD,
	}

	public enum LANGUAGE_CATEGORY
	{
		LC_SYSTEM,
	}

	const float SELECTOR_Z = -200f;
	const float SYSTEM_ALERT_Z = 5f;
	const float ITEM_ADD_ANI_TIME = 1f;

	static PopupLoading m_loading;
	static PopupLoadingStill m_loadingStill;
	static PopupShop m_shop;
	static CommonSoundMgr m_commonSound;
	static GameSoundMgr m_gameSound;
	static BGMMgr m_bgm;
	static HeartBeat m_heartBeat;

	#region request and reply
	public static void AddParam(WWWForm form, string name, string val)
	{
		form.AddField(name, val, Encoding.UTF8);
	}

	public static void AddParam(WWWForm form, string name, int val)
	{
		AddParam(form, name, val.ToString());
	}

	public static void AddParam(WWWForm form, string name, long val)
	{
		AddParam(form, name, val.ToString());
	}

	public static string GetPacket(WWW www)
	{
		return www.text;
	}

	public static string GetStringVal(XmlNode node)
	{
		return node.InnerText;
	}

	public static int GetIntVal(XmlNode node)
	{
		return GetIntVal(node, 0);
	}

	public static int GetIntVal(XmlNode node, int defaultVal)
	{
		return GetIntVal(node.InnerText, defaultVal);
	}

	public static int GetIntVal(string str, int defaultVal)
	{
		int val;
		return int.TryParse(str, out val) ? val : defaultVal;
	}

	public static long GetInt64Val(XmlNode node)
	{
		long val;
		return long.TryParse(node.InnerText, out val) ? val : 0;
	}
	#endregion

	#region numbers, dates and text
	public static string FormatNumber(int num)
	{
		return num.ToString("#,##0", CultureInfo.InvariantCulture);
	}

	/// <summary>
	/// The place of the highest digit: 0 for 0..9, 3 for 1000..9999.
	/// </summary>
	public static int GetMaxCipher(int num)
	{
		int cipher = 0;
		for(; num >= 10; num /= 10)
		{
			cipher++;
		}
		return cipher;
	}

	/// <summary>
	/// The digit at a place, 0 being the ones: GetCipherNum(853, 1) is 5.
	/// </summary>
	public static int GetCipherNum(int num, int cipher)
	{
		for(int i = 0; i < cipher; i++)
		{
			num /= 10;
		}
		return num % 10;
	}

	/// <summary>
	/// Sprite i shows the digit at place i as its frame. Leading zeros are hidden unless
	/// bFillZero is set; the ones digit always shows.
	/// </summary>
	public static void DrawSpriteNum(int num, int cipher, PackedSprite[] sprites, bool bFillZero = false)
	{
		int maxCipher = GetMaxCipher(num);
		for(int i = 0; i < cipher; i++)
		{
			sprites[i].PlayAnim(0, GetCipherNum(num, i));
			sprites[i].Hide(!bFillZero && i > maxCipher);
		}
	}

	public static string GetDateFormat(DateTime date)
	{
		return date.ToString("yyyy-MM-dd", CultureInfo.InvariantCulture);
	}

	public static string GetFullDateTimeFormat(DateTime date)
	{
		return date.ToString("yyyy-MM-dd HH:mm", CultureInfo.InvariantCulture);
	}

	public static int GetAge(DateTime birthday)
	{
		DateTime today = DateTime.Today;
		int age = today.Year - birthday.Year;
		if(birthday.AddYears(age) > today)
		{
			age--;
		}
		return age;
	}

	public static void SetText(SpriteText txt, string str)
	{
		txt.Text = str;
	}

	/// <summary>
	/// Shows at most maxLine lines of the text.
	/// </summary>
	public static void SetText(SpriteText txt, string str, int maxLine)
	{
		string[] lines = str.Split('\n');
		txt.Text = (lines.Length > maxLine) ? string.Join("\n", lines, 0, maxLine) : str;
	}

	public static void SetText(SpriteText txt, string str, LANGUAGE_CATEGORY category)
	{
		txt.Text = str;
	}

	public static string GetCodeDesc(CodeTable.CODE_TYPE type, int code)
	{
		return GlobalMgr.instance.m_codeTable.GetDesc(type, code);
	}

	public static string GetErrorMsg(int code)
	{
		return ErrorMsg.instance.GetMsg(code);
	}

	public static string GetErrorMsg(string code)
	{
		return ErrorMsg.instance.GetMsg(code);
	}

	/// <summary>
	/// The screen rect (GUI coordinates, y down) of a sprite centred on its position, for a UI
	/// camera that shows 16 world units over the screen height.
	/// </summary>
	public static Rect GetSpriteGUIRect(SpriteRoot sprite)
	{
		float pixelPerUnit = Screen.height / 16f;
		Vector3 pos = sprite.transform.position;
		float width = sprite.width * pixelPerUnit;
		float height = sprite.height * pixelPerUnit;
		return new Rect(Screen.width * 0.5f + pos.x * pixelPerUnit - width * 0.5f,
			Screen.height * 0.5f - pos.y * pixelPerUnit - height * 0.5f, width, height);
	}
	#endregion

	#region local files and device
	public static string GetDefaultLocalPath()
	{
		return Application.persistentDataPath;
	}

	/// <summary>
	/// The address of a file under the local path, for WWW.
	/// </summary>
	public static string GetLocalPath(string file)
	{
		return "file://" + GetDefaultLocalPath() + file;
	}

	/// <summary>
	/// Makes the folder that the file will go in.
	/// </summary>
	public static void CheckDirectory(string filePath)
	{
		Directory.CreateDirectory(Path.GetDirectoryName(filePath));
	}

	public static FileStream SafeOpenFile(string filePath)
	{
		return new FileStream(filePath, FileMode.Create, FileAccess.Write);
	}

	public static string GetUDID()
	{
		return SystemInfo.deviceUniqueIdentifier;
	}

	public static string GetDeviceToken()
	{
		return GetUDID();
	}
	#endregion

	#region sound and kept objects
	/// <summary>
	/// Makes an object from a prefab that lives across scene loads.
	/// </summary>
	static T Keep<T>(string path) where T : Component
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(path));
		GameObject.DontDestroyOnLoad(go);
		return go.GetComponent<T>();
	}

	public static void PrepareCommonSound()
	{
		if(m_commonSound == null)
		{
			m_commonSound = Keep<CommonSoundMgr>("Common/pref/prefCommonSoundMgr");
		}
		m_commonSound.Init();
	}

	public static void PrepareGameSound()
	{
		if(m_gameSound == null)
		{
			m_gameSound = Keep<GameSoundMgr>("Common/pref/prefGameSoundMgr");
		}
		m_gameSound.Init();
	}

	public static void PlayCommonSound(CommonSoundMgr.SOUND sound)
	{
		PrepareCommonSound();
		m_commonSound.Play(sound);
	}

	public static void PlayGameSound(GameSoundMgr.SOUND sound)
	{
		PrepareGameSound();
		m_gameSound.Play(sound);
	}

	static BGMMgr GetBGMMgr()
	{
		if(m_bgm == null)
		{
			m_bgm = Keep<BGMMgr>("Common/pref/prefBGMMgr");
			m_bgm.Init();
		}
		return m_bgm;
	}

	public static void PlayBGM(int mode)
	{
		GetBGMMgr().PlayBGM(mode);
	}

	/// <summary>
	/// Follows a change of the BGM setting.
	/// </summary>
	public static void SetBGM()
	{
		GetBGMMgr().SetBGM();
	}

	public static void ClearMemory()
	{
		GC.Collect();
	}

	/// <summary>
	/// The one heart beater, "HEART_BEATER", kept across scenes (even while paused, when it is
	/// inactive and cannot be found by name).
	/// </summary>
	public static HeartBeat GetHeartBeater()
	{
		if(m_heartBeat == null)
		{
			m_heartBeat = Keep<HeartBeat>("Common/pref/prefHeartBeat");
			m_heartBeat.name = HeartBeat.GO_NAME;
		}
		return m_heartBeat;
	}

	/// <summary>
	/// Tells the server, stops the heartbeat until the next lobby, then forgets the saved login so
	/// the next start does not log in again.
	/// </summary>
	public static void Logout()
	{
		GlobalMgr.instance.GetClientMgr().DoLogout();
		GetHeartBeater().PauseBeat();

		Setting setting = Setting.instance;
		setting.m_autoLogin = 0;
		setting.m_ID = string.Empty;
		setting.m_Pwd = string.Empty;
		setting.Save();
	}
	#endregion

	#region popups
	static T Open<T>(string path) where T : Component
	{
		GameObject go = (GameObject)GameObject.Instantiate(Resources.Load(path));
		return go.GetComponent<T>();
	}

	/// <summary>
	/// Opens a popup at z in front of (negative) or behind its parent, as the popups place
	/// themselves.
	/// </summary>
	static T Open<T>(string path, Transform parent, float z) where T : Component
	{
		T popup = Open<T>(path);
		popup.transform.position = new Vector3(0f, 0f, parent.position.z + z);
		return popup;
	}

	public static void ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE type, string strText, UICommonPopupSmall.OnReply del, Transform parent, float z = 0f)
	{
		Open<UICommonPopupSmall>("Common/pref/prefCommonPopupSmall").ShowPopup(type, strText, del, parent, z);
	}

	/// <summary>
	/// textSeq is the frame of the popup's text image.
	/// </summary>
	public static void ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE type, int textSeq, UICommonPopupSmall.OnReply del, Transform parent, float z = 0f)
	{
		Open<UICommonPopupSmall>("Common/pref/prefCommonPopupSmall").ShowPopup(type, textSeq, del, parent, z);
	}

	/// <summary>
	/// The caller shows it with its text (UICommonPopup.ShowPopup).
	/// </summary>
	public static UICommonPopup ShowCommonPopup()
	{
		return Open<UICommonPopup>("Common/pref/prefCommonPopup");
	}

	/// <summary>
	/// The native alert of the device, shown as a small OK popup.
	/// </summary>
	public static void ShowSystemAlert(string title, string msg, string button)
	{
		ShowCommonPopupSmall(UICommonPopupSmall.POPUP_TYPE.PT_OK, msg, null, GlobalMgr.instance.GetCameraMgr().transform, SYSTEM_ALERT_Z);
	}

	/// <summary>
	/// In front of everything; the caller fills it (UIScrollSelector.Set).
	/// </summary>
	public static UIScrollSelector ShowSelector()
	{
		UIScrollSelector selector = Open<UIScrollSelector>("Common/pref/prefUIScrollSelector");
		selector.transform.position = new Vector3(0f, 0f, SELECTOR_Z);
		return selector;
	}

	/// <summary>
	/// One loading popup at a time: a new one replaces the open one. It is not on the popup
	/// stack, so the back key passes to the popup under it.
	/// </summary>
	public static void ShowPopupLoading(Transform parent, float z = 0f)
	{
		ClosePopupLoading();
		m_loading = Open<PopupLoading>("Common/pref/prefPopupLoading", parent, z);
		m_loading.Open();
	}

	public static void ClosePopupLoading()
	{
		if(m_loading != null)
		{
			m_loading.Close();
		}
	}

	public static void ShowPopupLoadingStill(Transform parent, float z)
	{
		ClosePopupLoadingStill();
		m_loadingStill = Open<PopupLoadingStill>("Common/pref/prefPopupLoadingStill", parent, z);
		m_loadingStill.Open();
	}

	public static void ClosePopupLoadingStill()
	{
		if(m_loadingStill != null)
		{
			m_loadingStill.Close();
		}
	}

	/// <summary>
	/// The shop is made once per scene and hidden when closed (PopupShop.Hide), then shown again.
	/// </summary>
	public static void PreloadShopPopup()
	{
		if(m_shop == null)
		{
			m_shop = Open<PopupShop>("Common/pref/prefPopupShop");
			m_shop.Hide();
		}
	}

	public static PopupShop ShowShopPopup(int shopType, Transform parent, float z, PopupShop.delReturn del = null)
	{
		PreloadShopPopup();
		m_shop.ShowPopup(shopType, parent, z, del);
		return m_shop;
	}

	public static void ShowPopupLogin(IntroMgr introMgr, Transform parent, float z)
	{
		Open<UILogin>("Intro/pref/prefPopupLogin").ShowPopup(introMgr, parent, z);
	}

	public static void ShowPopupJoin(IntroMgr introMgr, JoinDepth depth, Transform parent, float z, UserInfo user)
	{
		Open<UIJoin>("Intro/pref/prefPopupJoin", parent, z).ShowPopup(introMgr, (int)depth, parent, z, user);
	}

	public static void ShowPopupAccount(Transform parent, float z)
	{
		Open<UIAccount>("Intro/pref/prefPopupAccount").ShowPopup(parent, z);
	}

	public static void ShowPopupSelectGender(Transform parent, float z)
	{
		Open<PopupSelectGender>("Intro/pref/prefPopupSelectGender").ShowPopup(parent, z);
	}

	/// <summary>
	/// Shows GlobalMgr.m_showProfile as a popup over the scene.
	/// </summary>
	public static void ShowPopupProfile(Transform parent, float z)
	{
		Open<UIProfile>("Profile/pref/popup/prefPopupProfile").SetProfileMode(parent, z);
	}

	public static void ShowPhotoPopup(UIProfile uiProfile, Transform parent, float z, string[] strURL, bool bMine, bool bRepresent, string strKey)
	{
		Open<PopupPhoto>("Profile/pref/popup/prefPopupPhoto").Show(uiProfile, parent, z, strURL, bMine, bRepresent, strKey);
	}

	public static void ShowPopupConfirmDesc(Transform parent, float z)
	{
		Open<PopupConfirmDesc>("Profile/pref/popup/prefPopupConfirmDesc").ShowPopup(parent, z);
	}

	public static void ShowPopupWithdraw(UIAccountMgr accountMgr, Transform parent, float z)
	{
		Open<PopupWithdraw>("More/pref/prefPopupWithdraw").ShowPopup(accountMgr, parent, z);
	}

	public static void ShowPopupCandyShop(Transform parent, float z = 0f)
	{
		Open<PopupCandyShop>("Common/pref/PopupCandy/prefPopupCandyShop", parent, z).ShowPopup(parent, z);
	}

	/// <summary>
	/// Takes the place of the candy shop that opens it.
	/// </summary>
	public static void ShowPopupCandyShopOrder(Transform parent)
	{
		Open<PopupCandyShopOrder>("Common/pref/PopupCandy/prefPopupCandyShopOrder", parent, 0f).ShowPopup(parent, 0f);
	}

	public static void ShowPopupSmsInvitation(Transform parent, float z)
	{
		Open<PopupSMSInvitation>("Common/pref/prefPopupSMSInvitation").ShowPopup(parent, z);
	}

	public static void ShowPopupSmsInvitationStatus(Transform parent, float z, bool bShowSmsPopup)
	{
		Open<PopupSMSInvitationStatus>("Common/pref/prefPopupSMSInvitationStatus").ShowPopup(parent, z, bShowSmsPopup);
	}

	public static void ShowEventDetailPopup(EventInfo info, Transform parent, float z)
	{
		Open<PopupEventDetail>("Event/pref/prefPopupEventDetail").ShowPopup(info, parent, z);
	}

	/// <summary>
	/// The tutorial places itself and starts on its first frame, after the caller set its mode.
	/// </summary>
	public static TutorialMgr ShowTutorial()
	{
		return Open<TutorialMgr>("Lobby/pref/prefTutorial");
	}

	/// <summary>
	/// False when the popup is within its hide window; it has then removed itself.
	/// </summary>
	public static bool ShowSuperInvite(Transform parent, float z, LobbyMgr.delPopupClose del)
	{
		return Open<PopupSuperInviteFriend>("Lobby/pref/prefPopupSuperInviteFriend").ShowPopup(parent, z, del);
	}

	/// <summary>
	/// Plays the item-added effect at an offset from the item and removes it when done.
	/// </summary>
	public static void ShowItemAddAni(Transform trans, float x, float y, float z)
	{
		Animation ani = Open<Animation>("Common/pref/prefItemAddAni");
		ani.transform.position = trans.position + new Vector3(x, y, z);
		ani.Play();
		GameObject.Destroy(ani.gameObject, ITEM_ADD_ANI_TIME);
	}
	#endregion
}
