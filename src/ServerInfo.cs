/// <summary>
/// Builds every server address the client calls from one host name. A single web-service URL is
/// composed at type initialization, and each static getter returns it with one method path
/// appended, so switching servers only needs the environment variable. One getter instead targets
/// an image script on a separate port of the same host.
/// </summary>
public class ServerInfo {
	public const int SYSTEM_ERROR = -10000;
	public static readonly string HOST = System.Environment.GetEnvironmentVariable("GAME_SERVER") ?? "127.0.0.1";
	public static readonly string SERVER_URL = "http://" + HOST + ":21001/TingGame.Server/GameWebService.asmx";
	
	/// <summary>
	/// Uses port 20080 and its own script instead of SERVER_URL, so it follows HOST but not edits
	/// to SERVER_URL.
	/// </summary>
	public static string GetPhotoUploadURL(){
		return "http://" + HOST + ":20080/img_process.php";
	}

	/// <summary>
	/// Each getter builds a fresh string per call by appending one path segment; the segment, not
	/// the method name, decides the server call.
	/// </summary>
	public static string GetServerInfoPage(){
		return SERVER_URL + "/GetGamePreInfo";
	}

	public static string GetCharInfoPage(){
		return SERVER_URL + "/GetCharacterInfo";
	}
	
	public static string GetLoginPage(){
		return SERVER_URL + "/Member_Login";
	}
	
	public static string GetJoin1Page(){
		return SERVER_URL + "/MemberJoin_1";
	}
	
	public static string GetJoin2Page(){
		return SERVER_URL + "/MemberJoin_2";
		
	}
	
	/// <summary>
	/// Returns the MemberJoin_3 path, while GetJoin3Page below returns MemberJoin_4.
	/// </summary>
	public static string GetRequestSMSPage(){
		return SERVER_URL + "/MemberJoin_3";
		
	}
	
	public static string GetJoin3Page(){
		return SERVER_URL + "/MemberJoin_4";
		
	}
	
	public static string GetFriendListPage(){
		return SERVER_URL + "/TingGameFriendsList";
		
	}

	public static string GetInviteListPage(){
		return SERVER_URL + "/TingGameFriendInviteList";
		
	}

	public static string GetFriendUpdateBlockPage(){
		return SERVER_URL + "/TingGameFriendsBlockHide";
		
	}

	public static string GetStartGamePage(){
		return SERVER_URL +  "/GameStart";
		
	}

	/// <summary>
	/// GameStart, GameItemUse and GameEnd are separate paths; this class imposes no order among
	/// them.
	/// </summary>
	public static string GetUseItemPage(){
		return SERVER_URL +  "/GameItemUse";
		
	}
	
	public static string GetEndGamePage(){
		return SERVER_URL +  "/GameEnd";
		
	}
	
	public static string GetItemMasterInfoPage(){
		return SERVER_URL + "/GetItemTable1406Info";
	}

	public static string GetBuyGemPage(){
		return SERVER_URL + "/BuyGemByCash";
	}

	public static string GetBuyLifePage(){
		return SERVER_URL + "/BuyLifeByGem";
	}

	public static string GetBuyCoinPage(){
		return SERVER_URL + "/BuyCoinByGem";
	}

	public static string GetInvitePage(){
		return SERVER_URL + "/FriendInvite";
	}

	public static string GetUpdateInvitePage(){
		return SERVER_URL + "/TingGameFriendInviteUpdate";
	}

	public static string GetBuyItemPage(){
		return SERVER_URL + "/BuyConsumableItem";
	}

	/// <summary>
	/// The three order getters and GetRecoverGemPage name gems but return BuyItem paths.
	/// </summary>
	public static string GetBuyGemPreOrderPage(){
		return SERVER_URL + "/BuyItemPreOrder";
	}

	public static string GetBuyGemOrderPage(){
		return SERVER_URL + "/BuyItemOrder";
	}

	public static string GetBuyGemOrderFinishPage(){
		return SERVER_URL + "/BuyItemOrderFinish";
	}

	public static string GetRecoverGemPage(){
		return SERVER_URL + "/BuyItemOrderRecovery";
	}

	/// <summary>
	/// The doubled Get in names like GetGetProfilePage is part of the name; this one returns
	/// GetMemberProfile.
	/// </summary>
	public static string GetGetProfilePage(){
		return SERVER_URL + "/GetMemberProfile";
	}

	public static string GetUpdateProfilePage(){
		return SERVER_URL + "/MemberBasicProfileUpdate";
	}

	public static string GetUpdateKeywordProfilePage(){
		return SERVER_URL + "/MemberProfileKeywordUpdate";
	}

	/// <summary>
	/// Returns the web service's MemberProfilePhotoUpload path, distinct from the PHP address of
	/// GetPhotoUploadURL.
	/// </summary>
	public static string GetSendtoUploadPhotoInfoPage(){
		return SERVER_URL + "/MemberProfilePhotoUpload";
	}

	public static string GetMemberProfilePhotoUpdatePage(){
		return SERVER_URL + "/MemberProfilePhotoUpdate";
	}

	public static string GetUpdateProfileETCPage(){
		return SERVER_URL + "/MemberProfileIntroduceUpdate";
	}

	public static string GetGiveGradePage(){
		return SERVER_URL + "/MemberRatingGive";
	}

	public static string GetGradeListPage(){
		return SERVER_URL + "/MemberRatingList";
	}
	
	public static string GetRequestChatPage(){
		return SERVER_URL + "/ChattingRequest";
	}

	public static string GetSendChatPage(){
		return SERVER_URL + "/ChattingMessageSend";
	}

	public static string GetChatRoomListPage(){
		return SERVER_URL + "/GetChattingRoomInfo";
	}

	public static string GetChattingListInfoPage(){
		return SERVER_URL + "/GetChattingListInfo";
	}

	public static string GetChatRoomOutPage(){
		return SERVER_URL + "/ChattingRoomOut";
	}

	public static string GetChattingReportPage(){
		return SERVER_URL + "/ChattingReport";
	}

	public static string GetGetNoticeInfoPage(){
		return SERVER_URL + "/GetNoticeInfo";
	}

	public static string GetGetFaQInfoPage(){
		return SERVER_URL + "/GetFAQInfo";
	}

	public static string GetRegistQnAPage(){
		return SERVER_URL + "/QnARegist";
	}

	public static string GetGetSearchMemberIDPage(){
		return SERVER_URL + "/SearchMemberID";
	}

	public static string GetGetSearchMemberPasswordPage(){
		return SERVER_URL + "/SearchMemberPassword";
	}

	public static string GetChangePwdPage(){
		return SERVER_URL + "/MemberPasswordChange";
	}

	public static string GetWithdrawPage(){
		return SERVER_URL + "/MemberSecede";
	}

	/// <summary>
	/// Returns a check-flag method path rather than one named after heartbeats.
	/// </summary>
	public static string GetHeartBeatPage(){
		return SERVER_URL + "/TingGameGetCheckFlagInfo";
	}

	public static string GetADBannerInfoPage(){
		return SERVER_URL + "/GetAdvertisementBanner";
	}

	public static string GetGiftListPage(){
		return SERVER_URL + "/GetMessageBoxInfo";
	}

	public static string GetReceiveGiftPage(){
		return SERVER_URL + "/GetMessageBoxItem";
	}

	public static string GetEventListPage(){
		return SERVER_URL + "/GetEventBanner";
	}

	public static string GetEventDetailPage(){
		return SERVER_URL + "/GetEventDetail";
	}

	public static string GetSubscriptEventPage(){
		return SERVER_URL + "/SetEventSubscript";
	}

	public static string GetSetTutorialInfoPage(){
		return SERVER_URL + "/SetTutorialInfo";
	}

	public static string GetUpdateMsgSettingPage(){
		return SERVER_URL + "/SetGameSettingInfo";
	}

	public static string GetSetReviewInfoPage(){
		return SERVER_URL + "/SetReviewInfo";
	}

	public static string GetSuperInvitePage(){
		return SERVER_URL + "/TingGameSuperFriendsInvite";
	}

	public static string GetLogoutPage(){
		return SERVER_URL + "/Member_Logout";
	}

	public static string GetSmsInvitationPage(){
		return SERVER_URL + "/SMSRequest";
	}

	public static string GetSendMemoPage(){
		return SERVER_URL + "/FriendInviteMemo";
	}

	//CandyShop
	public static string GetCandyGoodsInfoPage(){
		// Candy getters mix path names: goods info and goods purchase map to differently named
		// methods, and giving candy maps to ItemBuyPresent.
		return SERVER_URL + "/GetGifticonInfo";
	}
	
	public static string GetCandyExchangeInfoPage(){
		return SERVER_URL + "/GetCandyExchangeInfo";
	}
	
	public static string GetCandyExchangeInsertPage(){
		return SERVER_URL + "/SendCandyExchangeInsert";
	}
	
	public static string GetCandyExchangeCancelPage(){
		return SERVER_URL + "/SendCandyExchangeCancel";
	}

	public static string GetGiveCandyPage(){
		return SERVER_URL + "/ItemBuyPresent";
	}

	public static string GetBuyCandyGoodsPage(){
		return SERVER_URL + "/ItemChangeGifticon";
	}
}
