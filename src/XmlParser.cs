using System;
using System.Xml;

/*
 * Server replies read here:
 *   <?xml version="1.0" encoding="utf-8"?> <result><ret_code>0</ret_code> ...payload... </result>
 * ret_code 0 = success, else the failure code the scripts test; a reply that is not XML, or has no
 * ret_code, gives ServerInfo.SYSTEM_ERROR (-10000). A record is an element holding its fields; a
 * list is a lowercase container of UPPERCASE rows ("x > X*"). Dates: yyyy-MM-dd HH:mm:ss.
 * Any reply may carry <character_info> (CHARACTER below); it is applied to m_myCharInfo.
 *
 * CHARACTER (CharacterInfo.SetCharacter), in this order:
 *   character_no gem coin life last_charge_time item_00_count item_01_count item_02_count
 *   item_03_count (VIP tickets) item_04_count item_04_free_count daily_reward_count
 *   item_08_count (candy) max_score server_now_time message_box_count tutorial_tag review_tag
 *   push_tag chat_push_tag (Y/N) friend_free_invite_count sms_friend_request_count
 *   super_friend_request_tag (Y/N) period_item_list_info > period_item_info > PERIOD_ITEM_INFO* >
 *   item_group end_time
 * USER (UserInfo.Set): user_no auth_code user_id user_name user_gender (M/F)
 *   user_birthdate (yyyyMMdd) user_addr_1 user_addr_2 user_photo user_hp
 *   user_hp_certification (0/1) minor_age_tag (Y/N) friend_datetime
 * ITEM (ItemInfo): i_group_index (0 bomb, 1 time, 2 shuffle, 8 candy) i_index i_name
 *   i_kind (ItemInfo.PAY_KIND_*) i_use i_count i_category (shop tab: GlobalDefine.SHOP_CATEGORY_*)
 *   i_price i_unit_price i_price_origin i_sale_tag i_description i_note i_hot_sort i_period_sort i_period
 *   package_count package_item_root_info > PACKAGE_ITEM_ROOT_INFO > package_item_list_info >
 *   PACKAGE_ITEM_LIST_INFO > package_item_info > PACKAGE_ITEM_INFO* > ITEM
 * ROOM (ChatRoom.Set): room_seq_no user_no user_id user_name user_photo last_message
 *   last_datetime unread_count friend_datetime chatting_info > CHATTING_INFO* > message_seq_no
 *   state (1 mine, 2 other) message message_datetime unread_state extra_info (0 text, 1 candy)
 *
 * Reply of each method (besides ret_code and character_info); ClientMgr's handlers name the pages:
 *   OnServerInfoResult: inspection_tag (Y/N) start_time end_time; enforce_version
 *     recommend_version (x.y.z; a client older than one gets the forced / recommended update);
 *     store_url; send_memo_price send_memo_saled_price send_memo_sale_tag (Y/N);
 *     gold_mode_00_gem gold_mode_01_gem (area and age condition prices);
 *     banner_image_info > BANNER_IMAGE_INFO* > image_no image_url crc_value banner_type link_url
 *     banner_no_show_term
 *   OnJoinResult (join 1, 2): user_no
 *   OnLoginResult: my_info > USER (also with ret_code -1010111/-1010112: my_info > user_no)
 *   OnGetItemMasterInfoResult: item_info > ITEM_INFO* > ITEM (bomb, time, shuffle first in tab 1)
 *   OnSearchResult: user_id (the ID found; password search: nothing)
 *   OnUploadPhotoResult: photo_file_name (the stored name)
 *   OnGetProfileResult, OnUpdateProfileResult (profile and its updates): profile_info > user_no
 *     user_id user_name user_gender (M/F) user_age user_addr_1 user_addr_2 user_blood
 *     user_religion user_job user_school user_height user_favorite_1 user_favorite_2 user_ideal_1
 *     user_ideal_2 user_proud_1 user_proud_2 user_introduce rating_point (average, 0.0-10.0)
 *     rating_count basic_confirm_status introduce_confirm_status (0/1/2) photo_info >
 *     PHOTO_INFO* (up to 12) > photo_file_name photo_status (1 main photo) photo_confirm_status
 *   OnGradeUserListResult, OnFriendListResult: user_info > USER_INFO* > USER
 *   OnStartGameResult: game_connection_no; target_info > USER
 *   OnEndGameResult: reward_coin
 *   OnCashOrderResult: order_no quantity
 *   OnChatResult: chatting_room_info > CHATTING_ROOM_INFO > ROOM (one room)
 *   OnGetChatRoomListResult: chatting_room_info > CHATTING_ROOM_INFO* > ROOM
 *   OnGetNoticeInfoResult: notice_info > NOTICE_INFO* > notice_no title contents input_time
 *   OnGetFaQInfoResult: faq_info > FAQ_INFO* > question answer
 *   OnHeartBeatResult (heartbeat; withdraw sends none): check_friend check_chat (ints; a change
 *     marks the footer's friend / chat as new)
 *   OnGetADBannerInfoResult: advertisement_banner_info > ADVERTISEMENT_BANNER_INFO* >
 *     image_seq_no image_url link_url crc_value
 *   OnGetGiftListResult: message_box_info > MESSAGE_BOX_INFO* > message_no_key (S admin, U user)
 *     message_no from_user_no from_user_name contents item_index item_attach_tag (Y) input_time
 *   OnGetEventListResult: event_info > EVENT_INFO* > event_no event_type event_detail_type
 *     list_image_url list_crc_value
 *   OnGetEventDetailResult: event_no detail_image_url detail_crc_value header_count
 *     total_subscript_count remain_count event_subscript_info > EVENT_SUBSCRIPT_INFO* >
 *     event_seq_no subscript_need_count subscript_count
 *   OnGetCandyGoodsInfoResult, OnGetCandyExchangeInfoResult: gifticon_info > GIFTICON_INFO* >
 *     gifticon_no gifticon_seq_no gifticon_price gifticon_memo image_url crc_value result_message
 *     seq_no exchange_rmb alipay_id update_time state
 *   OnSimpleResult, OnSimpleResultWithCharacterInfo, OnChangePwdResult, OnInviteFriendResult,
 *   OnUpdateIniviteResult, OnReceiveGiftResult, OnGetCandyExchangeInsertResult, OnCharInfoResult,
 *   OnUseItemResult, OnBuyResult: nothing more (character_info where the character changed)
 * crc_value: the CRC-32 of the file as a signed int (CRCTool). Image URLs hold a '/'.
 * The failure codes that have a text are in Resources/Data/ErrorMsg.txt (e.g. -1010101 wrong ID or
 * password, -1010102 ID taken, -1010103 wrong SMS code).
 */

/// <summary>
/// Reads every server reply: returns its ret_code and fills the data that the callers then read.
/// The out string is the ret_code as text, unless a method says otherwise.
/// </summary>
public class XmlParser
{
	private static readonly XmlNodeList EMPTY = new XmlDocument().CreateElement("empty").ChildNodes;

	private XmlElement m_root;

	/// <summary>
	/// Parses the reply into m_root, applies a character_info block and returns ret_code.
	/// </summary>
	private int Load(string strPacket)
	{
		m_root = null;
		XmlDocument doc = new XmlDocument();
		try
		{
			doc.LoadXml(strPacket);
		}
		catch (Exception)
		{
			return ServerInfo.SYSTEM_ERROR;
		}

		m_root = doc.DocumentElement;
		XmlElement node = m_root["character_info"];
		if (node != null)
		{
			GlobalMgr.instance.m_myCharInfo.SetCharacter(node.ChildNodes);
		}

		node = m_root["ret_code"];
		return (node == null) ? ServerInfo.SYSTEM_ERROR : Tools.GetIntVal(node, ServerInfo.SYSTEM_ERROR);
	}

	private int Load(string strPacket, out string strError)
	{
		int ret = Load(strPacket);
		strError = ret.ToString();
		return ret;
	}

	private XmlElement Node(string name)
	{
		return (m_root == null) ? null : m_root[name];
	}

	/// <summary>
	/// The rows of a list container, or none when the reply has no such container.
	/// </summary>
	private XmlNodeList Rows(string name)
	{
		XmlElement node = Node(name);
		return (node == null) ? EMPTY : node.ChildNodes;
	}

	private string Text(string name)
	{
		XmlElement node = Node(name);
		return (node == null) ? string.Empty : Tools.GetStringVal(node);
	}

	public int OnServerInfoResult(string strPacket)
	{
		int ret = Load(strPacket);
		if (m_root != null)
		{
			GlobalMgr global = GlobalMgr.instance;
			global.m_serverMaintenanceInfo.Set(m_root.ChildNodes);
			global.m_goldCondition.Clear();
			global.m_goldCondition.Set(m_root.ChildNodes, 1);
			global.m_bannerInfo.Set(Rows("banner_image_info"));
			Config.instance.Set(m_root.ChildNodes);
		}
		return ret;
	}

	public bool OnJoinResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		XmlElement node = Node("user_no");
		if (node != null)
		{
			GlobalMgr.instance.m_myInfo.m_no = Tools.GetInt64Val(node);
		}
		return ret == 0;
	}

	public int OnLoginResult(string strPacket)
	{
		int ret = Load(strPacket);
		XmlElement node = Node("my_info");
		if (node != null)
		{
			UserInfo myInfo = GlobalMgr.instance.m_myInfo;
			myInfo.Init();
			myInfo.Set(node.ChildNodes);
		}
		return ret;
	}

	public int OnSimpleResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnSimpleResultWithCharacterInfo(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnChangePwdResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnInviteFriendResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnUpdateIniviteResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnReceiveGiftResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnGetCandyExchangeInsertResult(string strPacket, out string strError)
	{
		return Load(strPacket, out strError);
	}

	public int OnCharInfoResult(string strPacket)
	{
		return Load(strPacket);
	}

	public int OnUseItemResult(string strPacket)
	{
		return Load(strPacket);
	}

	public int OnBuyResult(string strPacket)
	{
		return Load(strPacket);
	}

	public int OnGetItemMasterInfoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_itemShopInfo.Set(Rows("item_info"));
		return ret;
	}

	/// <summary>
	/// On success the out string is the ID found (empty for the password search).
	/// </summary>
	public int OnSearchResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		if (ret == 0)
		{
			strError = Text("user_id");
		}
		return ret;
	}

	/// <summary>
	/// On success the out string is the stored photo file name.
	/// </summary>
	public int OnUploadPhotoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		if (ret == 0)
		{
			strError = Text("photo_file_name");
		}
		return ret;
	}

	public int OnGetProfileResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		XmlElement node = Node("profile_info");
		if (node != null)
		{
			GlobalMgr.instance.m_showProfile.Set(node.ChildNodes);
		}
		return ret;
	}

	public int OnUpdateProfileResult(string strPacket, out string strError)
	{
		return OnGetProfileResult(strPacket, out strError);
	}

	public int OnGradeUserListResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		FriendList list = new FriendList();
		list.Set(Rows("user_info"));
		GlobalMgr.instance.m_rateUserList.Clear();
		GlobalMgr.instance.m_rateUserList.AddRange(list.m_list);
		return ret;
	}

	public int OnFriendListResult(string strPacket, FriendList list)
	{
		int ret = Load(strPacket);
		list.Set(Rows("user_info"));
		return ret;
	}

	public int OnStartGameResult(string strPacket)
	{
		int ret = Load(strPacket);
		GlobalMgr global = GlobalMgr.instance;
		if (Node("game_connection_no") != null)
		{
			global.m_gameNo = Text("game_connection_no");
		}
		XmlElement node = Node("target_info");
		if (node != null)
		{
			global.m_targetUser.Init();
			global.m_targetUser.Set(node.ChildNodes);
		}
		return ret;
	}

	public int OnEndGameResult(string strPacket)
	{
		int ret = Load(strPacket);
		XmlElement node = Node("reward_coin");
		if (node != null)
		{
			GlobalMgr.instance.m_rewardCoin = Tools.GetIntVal(node, 0);
		}
		return ret;
	}

	public int OnCashOrderResult(string strPacket, out string strOrderNo, out string strQuantity)
	{
		int ret = Load(strPacket);
		strOrderNo = Text("order_no");
		strQuantity = Text("quantity");
		return ret;
	}

	/// <summary>
	/// Fills m_chatRoom from the one room of the reply; the flags are those of ChatRoom.Set.
	/// </summary>
	public int OnChatResult(string strPacket, out string strError, bool bFirst, bool bSetUserNo)
	{
		int ret = Load(strPacket, out strError);
		foreach (XmlNode node in Rows("chatting_room_info"))
		{
			if (node.Name == "CHATTING_ROOM_INFO")
			{
				GlobalMgr.instance.m_chatRoom.Set(node.ChildNodes, bFirst, bSetUserNo);
				break;
			}
		}
		return ret;
	}

	public int OnGetChatRoomListResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		if (m_root != null)
		{
			GlobalMgr.instance.m_chatRoomList.Clear();
			GlobalMgr.instance.m_chatRoomList.Set(m_root.ChildNodes);
		}
		return ret;
	}

	public int OnGetNoticeInfoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_noticeList.Set(Rows("notice_info"));
		return ret;
	}

	public int OnGetFaQInfoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_faqList.Set(Rows("faq_info"));
		return ret;
	}

	public int OnHeartBeatResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		Setting setting = Setting.instance;
		XmlElement node = Node("check_friend");
		if (node != null)
		{
			setting.SetCheckFriend(Tools.GetIntVal(node, 0));
		}
		node = Node("check_chat");
		if (node != null)
		{
			setting.SetCheckChat(Tools.GetIntVal(node, 0));
		}
		return ret;
	}

	public int OnGetADBannerInfoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_adInfoList.Set(Rows("advertisement_banner_info"));
		return ret;
	}

	public int OnGetGiftListResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_msgBoxList.Set(Rows("message_box_info"));
		return ret;
	}

	public int OnGetEventListResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_eventList.Set(Rows("event_info"));
		return ret;
	}

	/// <summary>
	/// Fills the listed event whose key the reply names.
	/// </summary>
	public int OnGetEventDetailResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		XmlElement node = Node("event_no");
		EventInfo info = (node == null) ? null : GlobalMgr.instance.m_eventList.Find(Tools.GetIntVal(node, 0));
		if (info != null)
		{
			info.Set(m_root.ChildNodes);
		}
		return ret;
	}

	public int OnGetCandyGoodsInfoResult(string strPacket, out string strError)
	{
		int ret = Load(strPacket, out strError);
		GlobalMgr.instance.m_candyGoodsInfo.Set(Rows("gifticon_info"));
		return ret;
	}

	public int OnGetCandyExchangeInfoResult(string strPacket, out string strError)
	{
		return OnGetCandyGoodsInfoResult(strPacket, out strError);
	}
}
