/*
 * Holds the game's shared state as one lazily created object: the player's own profile and
 * character, friend and chat lists, shop, notice and event data, scores, and the scene history.
 * Screens read and write these public fields directly. The methods find the main camera's
 * CameraMgr in the scene and hand scene changes, popup stacking and input toggling to it. The
 * downloader and client manager objects are looked up by name, or built from prefabs on first
 * request, and then cached. The top bar and footer are created at most once per scene by the same
 * name lookup, and GoScene pushes the scene being left so GoPrevScene can return to it.
 */
using UnityEngine;
using System.Collections;
using System.Security;
using System.Collections.Generic;

public class GlobalMgr
{
	#region define
	public enum UPLOAD_PIC_MODE
	{
		UPM_ALBUM = 0,
		UPM_CAMERA,
	};
	#endregion

	// singleton
	private static GlobalMgr m_instance;

	/// <summary>
	/// Created on first access, when Init also runs once; every later access returns that same
	/// object.
	/// </summary>
	public static GlobalMgr instance
	{
		get
		{
			if(m_instance == null)
			{
				// Set the only instance
				m_instance = new GlobalMgr();
				m_instance.Init();
			}
			
			return m_instance;
		}
	}

	#region member
	public bool m_bFirstLobby;	//first = true(첫시작), false(명예의 전당에서 로비시작)
	public int m_gameScore;
	public int m_rewardCoin;
	public bool m_directJoin;	//초대 받고 조인 했을때
	public int m_itemTimeUseCount;

	public GameInfo m_gameInfo = new GameInfo();
	public Setting m_gameSetting = new Setting();
	public AddressDB m_address = new AddressDB();
	public CodeTable m_codeTable = new CodeTable();
	public ServerMaintenanceInfo m_serverMaintenanceInfo = new ServerMaintenanceInfo();

	/// <summary>
	/// Prefab caches for CreateFooter and CreateTop, loaded from Resources on first need and reused
	/// so later scenes instantiate without loading again.
	/// </summary>
	private GameObject m_prefFooter;
	private GameObject m_prefTop;

	/// <summary>
	/// Per-round score parts; GetGameScore sums them and InitGameData empties them.
	/// </summary>
	public List<int> m_gameScoreAry = new List<int>();
	
	/// <summary>
	/// Names given to created instances so GameObject.Find in the getters and Create methods finds
	/// an existing one instead of making a second.
	/// </summary>
	public static readonly string FOOTER_NAME = "UI_FOOTER";
	public static readonly string TOP_NAME = "UI_TOP";
	public static readonly string DOWNLOADER_NAME = "DOWNLOADER";
	public static readonly string CLIENTMGR_NAME = "CLIENTMGR";
	public UPLOAD_PIC_MODE m_photoUploadMode = UPLOAD_PIC_MODE.UPM_ALBUM;

	public GameLoadingImageMgr m_gameloadingMgr = new GameLoadingImageMgr();
	private XmlParser m_xmlParser;
	public EventInfoList m_eventList = new EventInfoList();
	public PremiumConditionInfoList m_goldCondition = new PremiumConditionInfoList();
	public PremiumConditionInfoList m_vipCondition = new PremiumConditionInfoList();

	public string m_gameNo = string.Empty;
	public bool m_bGuestLogin = false;
	public int m_guestTargetGender = 0;
	public BannerInfoList m_bannerInfo = new BannerInfoList();
	public AdInfoList m_adInfoList = new AdInfoList();

	public UserInfo m_targetUser = new UserInfo();
	public ChatRoom m_chatRoom = new ChatRoom();
	public ChatRoomList m_chatRoomList = new ChatRoomList();
	public ItemShopInfo m_itemShopInfo = new ItemShopInfo();
	public CandyGoodsList m_candyGoodsInfo = new CandyGoodsList();
	public List<UserInfo> m_rateUserList = new List<UserInfo>();

	public FriendList m_friendList = new FriendList();
    public FriendList m_blockedList = new FriendList();
	public FriendList m_invitedList = new FriendList();
	public FriendList m_inviteList = new FriendList();

	public UserInfo m_myInfo = new UserInfo();
	public CharacterInfo m_myCharInfo = new CharacterInfo();
	public Profile m_showProfile = new Profile();

	public MessageBoxInfoList m_msgBoxList = new MessageBoxInfoList();
	public MessageInfo m_messageInfo = new MessageInfo();
	public NoticeInfoList m_systemNoticeList = new NoticeInfoList();
	public NoticeInfoList m_noticeList = new NoticeInfoList();
	public FaQInfoList m_faqList = new FaQInfoList();

	public DownLoader m_downloader = null;
	public ClientMgr m_client = null;
	
	/// <summary>
	/// Scenes to go back to, newest on top; GoScene pushes the scene being left and GoPrevScene
	/// pops it.
	/// </summary>
	public Stack<string> m_scene = new Stack<string>();
	#endregion
	public XmlParser GetXmlParser()
	{
		return m_xmlParser;
	}

	/// <summary>
	/// Looks up the object named "Main Camera" on every call with no caching; if none exists, the
	/// .transform access on null throws a NullReferenceException, so every method that uses this
	/// needs that object in the loaded scene.
	/// </summary>
	public CameraMgr GetCameraMgr()
	{
		return GameObject.Find("Main Camera").transform.GetComponent<CameraMgr>();
	}

	//Camera함수 FooterMgr/HeaderMgr같은곳에서 지금(2012.12.05) Header->FooterMgr->Camera->FooterMgr 이런식으로 까먹을 수 있어서 만듬.
	public void EnableInput(bool enable)
	{
		// Switches the main camera's UI manager on or off, which is how input is allowed or
		// blocked.
		GetCameraMgr().GetUIManager().SetActive(enable);
	}

	public void ClearSceneHistory()
	{
		m_scene.Clear();
	}

	/// <summary>
	/// Frees memory, then records the scene being left unless it is Game_block or Game_marble, so
	/// GoPrevScene from the next scene returns to the scene before the game rather than into it;
	/// finally shows the loading view and lets CameraMgr load the target.
	/// </summary>
	public void GoScene(string sceneName)
	{
        Tools.ClearMemory();

        switch (Application.loadedLevelName)
        {
            case "Game_block":
            case "Game_marble":

                break;
            default:
                m_scene.Push(Application.loadedLevelName);
                break;
        }

		CameraMgr cameraMgr = GetCameraMgr();
		cameraMgr.ShowLoading();
		cameraMgr.GoScene(sceneName);
	}
	
	/// <summary>
	/// Pushes a name directly, putting a scene into the history without leaving the current one.
	/// </summary>
	public void AddSceneName(string strName)
	{
		m_scene.Push(strName);
	}

	/// <summary>
	/// Returns to the most recently recorded scene and does nothing when the history is empty;
	/// unlike GoScene it neither records the current scene, clears memory nor shows the loading
	/// view.
	/// </summary>
	public void GoPrevScene()
	{
		string scene = m_scene.Count > 0 ? m_scene.Pop() : null;
		if(scene != null)
		{
			CameraMgr cameraMgr = GetCameraMgr();
			cameraMgr.GoScene(scene);
		}
	}

	public void AddPopup(UIPopup popup)
	{
		CameraMgr cameraMgr = GetCameraMgr();
		cameraMgr.PushPopup(popup);
	}

	public UIPopup PopPopup()
	{
		CameraMgr cameraMgr = GetCameraMgr();
		return cameraMgr.PopPopup();
	}

	/// <summary>
	/// Returns the cached DownLoader, else finds the named object left by an earlier call or scene,
	/// else instantiates the prefab.
	/// </summary>
	public DownLoader GetDownloader()
	{
		if(m_downloader == null)
		{
			GameObject goDownloader = GameObject.Find(DOWNLOADER_NAME);
			if(goDownloader == null)
			{
				GameObject resObject = Resources.Load("Common/pref/prefDownloader") as GameObject;
				goDownloader = (GameObject)GameObject.Instantiate(resObject);
				goDownloader.name = DOWNLOADER_NAME;
				// Placed far back along z, away from the UI layers.
				goDownloader.transform.position = new Vector3(0f, 0f, -100000f);
			}

			m_downloader = goDownloader.GetComponent<DownLoader>();
		}

		return m_downloader;
	}

	/// <summary>
	/// Same lookup as GetDownloader, except ClientMgr.Init runs only on a freshly instantiated
	/// copy; an object already found by name is used as it is.
	/// </summary>
	public ClientMgr GetClientMgr()
	{
		if(m_client == null)
		{
			GameObject goClient = GameObject.Find(CLIENTMGR_NAME);
			if(goClient == null)
			{
				GameObject resObject = Resources.Load("Common/pref/prefClientMgr") as GameObject;
				goClient = (GameObject)GameObject.Instantiate(resObject);
				goClient.name = CLIENTMGR_NAME;
				goClient.transform.position = new Vector3(0f, 0f, -100000f);

				m_client = goClient.GetComponent<ClientMgr>();
				m_client.Init();
			}
			else
			{
				m_client = goClient.GetComponent<ClientMgr>();
			}
		}

		return m_client;
	}

	/// <summary>
	/// Called once from the instance getter; builds the XmlParser and seeds the VIP condition list
	/// with exactly two entries indexed 0 and 1, while the gold condition list is left empty here.
	/// </summary>
	private void Init()
	{
		m_xmlParser = new XmlParser();

		m_vipCondition.Clear();
		for(int i = 0; i < 2; ++i)
		{
			PremiumConditionInfo info = new PremiumConditionInfo();
			info.m_index = i;
			m_vipCondition.Add(info);
		}
	}
	
	/// <summary>
	/// Sums the parts in m_gameScoreAry, so [120, 300, 80] gives 500 and an empty list gives 0; the
	/// m_gameScore field is not read.
	/// </summary>
	public int GetGameScore()
	{
		int score = 0;
		for(int i = 0; i < m_gameScoreAry.Count; ++i)
		{
			score += m_gameScoreAry[i];
		}

		return score;
	}

	/// <summary>
	/// Resets both score stores before a new game so GetGameScore starts from 0.
	/// </summary>
	public void InitGameData()
	{
		m_gameScore = 0;
		m_gameScoreAry.Clear();
	}

	/// <summary>
	/// Indexes the block-count table by the current game mode, so m_gameMode must be a valid index
	/// into LEVEL_BLOCK_COUNT.
	/// </summary>
	public int GetMaxBlockCount()
	{
		return GameDefine.LEVEL_BLOCK_COUNT[m_gameInfo.m_gameMode];
	}

	/// <summary>
	/// Does nothing if an object named TOP_NAME already exists; otherwise instantiates the cached
	/// prefab and names it, so repeated calls leave one top bar.
	/// </summary>
	public void CreateTop()
	{
		GameObject goTop = GameObject.Find(TOP_NAME);

		if(goTop != null)
		{
			return;
		}

		if(m_prefTop == null)
		{
			m_prefTop = Resources.Load("Common/pref/UI/prefTop") as GameObject;
		}

		goTop = (GameObject)GameObject.Instantiate(m_prefTop);
		goTop.name = TOP_NAME;
	}

	/// <summary>
	/// Footer counterpart of CreateTop, with the same find first, name after create rule.
	/// </summary>
	public void CreateFooter()
	{
		GameObject footer = GameObject.Find(FOOTER_NAME);

		if(footer != null)
		{
			return;
		}

		if(m_prefFooter == null)
		{
			m_prefFooter = Resources.Load("Common/pref/UI/prefFooter") as GameObject;
		}

		footer = (GameObject)GameObject.Instantiate(m_prefFooter);
		footer.name = FOOTER_NAME;
	}
}
