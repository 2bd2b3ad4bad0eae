/*
 * Sends the client's requests to the game server and hands each reply back to the caller through a
 * callback. Every public Do method follows the same path: it fetches the shared downloader from
 * GlobalMgr, looks up the page URL from ServerInfo, and registers the caller's delReturn under a
 * new sequence number with AddDel. It then fills a WWWForm and starts Download, naming one of the
 * On…Result handlers and passing the sequence number along. When the downloader calls back, the
 * handler pops the delegate with GetDel and, if the transfer succeeded, gives the packet text from
 * Tools.GetPacket to the matching XmlParser method. The parser's return code picks between calling
 * the delegate with true or with false. Init must run before any reply arrives, because it is the
 * only place the parser field is set.
 */
using System;
using System.Text;
using UnityEngine;

public class ClientMgr : MonoBehaviour
{
	/// <summary>
	/// Every request reports back through this signature: the flag is true only when the transfer
	/// worked and the parser returned success. The string carries whatever the handler chooses to
	/// send: parser error text, a numeric return code turned into a string, String.Empty, or for
	/// cash orders the order number and quantity joined by a comma.
	/// </summary>
	public delegate void delReturn(bool bSuccess, string strError);// 커맨드 델리게이트
	
	/// <summary>
	/// Cached GlobalMgr singleton. Read it through GetGlobalMgr, which fills it in on demand, so
	/// callers never see the null start value.
	/// </summary>
	private GlobalMgr m_global = null;
	/// <summary>
	/// Overwritten with GetGlobalMgr().GetDownloader() at the top of every request method, so each
	/// request uses whatever downloader GlobalMgr holds at that moment.
	/// </summary>
	private DownLoader m_downLoader = null;
	/// <summary>
	/// Parser shared by all result handlers. It is assigned only in Init, so a reply that reaches a
	/// handler before Init has run finds this field still null.
	/// </summary>
	private XmlParser m_parser = null;
	
	/// <summary>
	/// Holds the callback of each request in flight, keyed by the sequence number that also travels
	/// through the downloader. This is how a reply finds its caller even when several requests
	/// overlap.
	/// </summary>
	private DelegateQueue m_del = new DelegateQueue();
	/// <summary>
	/// Last sequence number handed out. It is incremented before use, so the first request gets 1,
	/// the next 2, and so on. No key is ever reused while the counter grows.
	/// </summary>
	private int m_delSeq = 0;
	
	/// <summary>
	/// Stores a callback under a fresh key and returns that key. The key must be passed to Download
	/// so it comes back with the result. A null delegate is stored like any other; the handlers
	/// that check for null then skip the callback.
	/// </summary>
	private int AddDel(delReturn del)
	{
		m_delSeq++;
		
		m_del.Add( m_delSeq, del );
		
		return m_delSeq;
	}
	
	/// <summary>
	/// Takes the callback for a finished request out of the queue by its key. Each handler calls
	/// this once, first thing, so the entry is consumed whether the request then succeeds or fails.
	/// </summary>
	private delReturn GetDel(int delSeq)
	{
		return m_del.Pop( delSeq);
	}
	
	/// <summary>
	/// Must be called once before the first request's reply arrives. It fills both the GlobalMgr
	/// field and the parser field that every handler depends on.
	/// </summary>
	public void Init()
	{
		// Unity keeps this GameObject alive across scene loads. Replies to requests started in one
		// scene can then still reach this object after the scene changes.
		DontDestroyOnLoad( gameObject );

		m_global = GlobalMgr.instance;
		m_parser = GetGlobalMgr().GetXmlParser();
	}
	
	/// <summary>
	/// Fetches the GlobalMgr instance lazily and caches it. Request methods can therefore work even
	/// if Init has not yet set m_global.
	/// </summary>
	public GlobalMgr GetGlobalMgr()
	{
		if(m_global == null)
		{
			m_global = GlobalMgr.instance;
		}
		return m_global;
	}

	/// <summary>
	/// Asks for server information. The form carries only the service_sort field, so this request
	/// needs no logged-in user.
	/// </summary>
	public void DoGetServerInfo(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetServerInfoPage();
		
		// The sequence number is taken before the form is built; it goes to Download as the last
		// argument and is the only link back to del.
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "service_sort", "I");

		m_downLoader.Download(strURL, OnServerInfoResult, form, delSeq);
	}
	
	/// <summary>
	/// Has obtained information about the server result handling function
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnServerInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		// Starting at 0 means a transport failure reports "0" in the error string. The handler
		// cannot tell that apart from a parser success code in text form; the false flag is what
		// marks the failure.
		int iRet = 0;	
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// The parser's integer return code decides the outcome: 0 is success and any other
			// value is sent to the callback as text. For example, a return of 3 calls del(false,
			// "3").
			iRet = m_parser.OnServerInfoResult(strPacket);
			
			if(iRet == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}
		
		// Reached on a transport failure, with iRet still 0, or on a nonzero parser code. Both
		// cases report false.
		if(del != null) del( false, iRet.ToString() );
	}

		/// <summary>
	/// 초대 문자를 보내달라는 요청
	/// </summary>
	/// <param name='info'>
	/// 컨텍스 정보
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoSmsInvite(ContactInfo info, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSmsInvitationPage();
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
        Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no);
        Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo);
		Tools.AddParam(form, "receive_user_hp", info.m_strPhoneNo );
		// sms_kind is sent as the integer 1. The existing note marks this as the invitation kind.
		Tools.AddParam(form, "sms_kind", 1);	//초대
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSmsInviteResult, form, delSeq);
	}
	
		/// <summary>
	/// 문자를 보내기 요청한 후의 처리
	/// <para>
	/// 초대 문자를 보내고 갱신을 해주는 응답 함수
	/// </para>
	/// </summary>
	public void OnSmsInviteResult( bool bSuccess, WWW www, int delSeq)
	{	
		// Pre-set to the SYSTEM_ERROR code as text, so a transport failure reports that code. When
		// the parser runs, its out parameter replaces this value before the check.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// OnSimpleResult returns the server's return code and puts the message text in
			// strError. Only 0 counts as success, and in both outcomes the caller receives that
			// message text.
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}

		/// <summary>
	/// 튜토리얼을 다시 보지 않도록 설정 요청
	/// </summary>
	public void DoSetTutorialNoShow()
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSetTutorialInfoPage();
		int delSeq = AddDel(null);
		
		WWWForm form = new WWWForm();
		
        Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
        Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no);
        Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo);
		// tutorial_tag is always sent as "N"; this method has no parameter to send anything else.
		Tools.AddParam(form, "tutorial_tag", "N" );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSetTutorialResult, form, delSeq);
	}
	
	/// <summary>
	/// Raises the set tutorial result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnSetTutorialResult( bool bSuccess, WWW www, int delSeq)
	{	
		// Same pattern as the SMS handler: SYSTEM_ERROR as text if the transfer fails, otherwise
		// the parser's message. The callback lookup still happens even though this request
		// registered null.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				// del is null for requests from DoSetTutorialNoShow, so both callback calls are
				// skipped by their null checks.
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}
	
	/// <summary>
	/// 멤버정보를 추가
	/// </summary>
	/// <param name='user'>
	/// 멤버들의 정보
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoJoin1(UserInfo user, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		Setting setting = Setting.instance;
		
		string strURL = ServerInfo.GetJoin1Page();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		// An empty auth_code is sent on purpose; the later join and SMS steps do the same.
		Tools.AddParam(form, "auth_code", String.Empty );
		Tools.AddParam(form, "user_id", user.m_ID);
		
		Tools.AddParam(form, "user_password", user.m_Pwd);
		Tools.AddParam(form, "user_udid", setting.m_deviceID );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnJoin1Result, form, delSeq);
	}
	
	/// <summary>
	/// 멤버를 추가한 후
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnJoin1Result( bool bSuccess, WWW www, int delSeq)
	{	
		// OnJoinResult returns a bool instead of an int code, so here true means success. The out
		// text goes to the callback either way.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// On a false return the flow falls through to the shared failure call below, passing
			// along whatever text the parser left in strError.
			if(m_parser.OnJoinResult(strPacket, out strError) == true)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}

		/// <summary>
	/// 멤버들의 정보를 추가
	/// </summary>
	/// <param name='user'>
	/// 멤버들의 정보
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoJoin2(UserInfo user, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetJoin2Page();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", String.Empty );
		Tools.AddParam(form, "user_name", user.m_name );
		
		// GetGenderCode and GetBirthdayCode turn the UserInfo fields into the server's formats.
		// The same helpers are used by DoStartGame and DoGetEventList.
		Tools.AddParam(form, "user_gender", user.GetGenderCode() );
		Tools.AddParam(form, "user_birthdate", user.GetBirthdayCode() );
		Tools.AddParam(form, "user_addr_1", user.m_addr1.ToString() );
		Tools.AddParam(form, "user_addr_2", user.m_addr2.ToString() );
		Tools.AddParam(form, "user_no", user.m_no.ToString() );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnJoin2Result, form, delSeq);
	}
	
	/// <summary>
	/// Raises the join2 result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnJoin2Result( bool bSuccess, WWW www, int delSeq)
	{
		// Same handling as OnJoin1Result: the parser's bool decides the outcome and its text is
		// passed through. SYSTEM_ERROR as text is reported only when the transfer itself fails.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);


			if(m_parser.OnJoinResult(strPacket, out strError) == true)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}
	
	/// <summary>
	/// 휴대폰인증을 요구하는
	/// </summary>
	/// <param name='strPhoneNumber'>
	/// Phone number.
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoRequestSms(UserInfo user, string strPhoneNumber, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetRequestSMSPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", String.Empty );
		Tools.AddParam(form, "user_no", user.m_no.ToString() );
		Tools.AddParam(form, "user_hp", strPhoneNumber );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnRequestSmsResult, form, delSeq);
	}
	
	/// <summary>
	/// 휴대폰인증을 요구한 다음
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnRequestSmsResult( bool bSuccess, WWW www, int delSeq)
	{
		// Reports the parser's message on both success and failure. The SYSTEM_ERROR text is used
		// only when nothing was received.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}

		/// <summary>
	/// 휴대폰인증을  요구하는
	/// </summary>
	/// <param name='strPhoneNumber'>
	/// Phone number.
	/// </param>
	/// <param name='strCertificateNo'>
	/// 인증번호.
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoSmsCertificate(UserInfo user, string strPhoneNumber, string strCertificateNo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetJoin3Page();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", String.Empty );
		Tools.AddParam(form, "user_no", user.m_no.ToString() );
		Tools.AddParam(form, "user_hp", strPhoneNumber );
		Tools.AddParam(form, "user_hp_certify_no", strCertificateNo );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSmsCertificateResult, form, delSeq);
	}
	
	/// <summary>
	/// 휴대폰인증을 요구한후 
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnSmsCertificateResult( bool bSuccess, WWW www, int delSeq)
	{	
		// Outcome follows OnSimpleResult: a return code of 0 means the code was accepted, and the
		// parser's message goes to the callback either way.
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// 멤버정보를 갱신
	/// </summary>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoRefreshCharInfo(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		
		string strURL = ServerInfo.GetCharInfoPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnRefreshCharInfoResult, form, delSeq);
	}
	
	/// <summary>
	/// Raises the refresh char info result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnRefreshCharInfoResult( bool bSuccess, WWW www, int delSeq)
	{	
		// iRet stays 0 if the transfer fails, so the failure callback then gets "0" with a false
		// flag. A parser failure passes its own nonzero code instead.
		int iRet = 0;	
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// OnCharInfoResult takes only the packet. Any storing of the refreshed data happens
			// inside the parser, not in this class.
			iRet = m_parser.OnCharInfoResult(strPacket);

			if(iRet == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}
		
		if(del != null) del( false, iRet.ToString() );
	}

	/// <summary>
	/// 로그인 요청
	/// </summary>
	/// <param name='user_id'>
	/// User_id.
	/// </param>
	/// <param name='user_password'>
	/// User_password.
	/// </param>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoLogin(string user_id, string user_password, string strGCMRegID, delReturn del)
	{
		// A null strGCMRegID fails the first comparison and then throws on .Length. Callers must
		// pass String.Empty, not null, when they have no ID. An empty string is swapped for
		// GameDefine.NO_GCM_REG_ID, so the server never gets an empty registration_id.
		if(strGCMRegID == String.Empty || strGCMRegID.Length <= 0)
		{
			strGCMRegID = GameDefine.NO_GCM_REG_ID;
		}
		
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		
		string strURL = ServerInfo.GetLoginPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		// Login sends the fixed literal shown here as auth_code instead of m_myInfo.m_authCode.
		// DoSearchID and DoSearchPWD send the same literal.
		Tools.AddParam(form, "auth_code", "1111" );
		
		Tools.AddParam(form, "user_id", user_id);
		
		Tools.AddParam(form, "user_password", user_password);
		
		Tools.AddParam(form, "registration_id", strGCMRegID );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnLoginResult, form, delSeq);
	}
	
	/// <summary>
	/// Raises the login result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnLoginResult( bool bSuccess, WWW www, int delSeq)
	{	
		// Same shape as the other code-returning handlers: 0 means success, and the code is sent
		// as text. A transport failure gives false with "0".
		int iRet = 0;	
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
				
			// Parsing the login reply is where the parser may store the session data that later
			// requests read from GlobalMgr. This class only checks the code.
			iRet = m_parser.OnLoginResult(strPacket);

			if(iRet == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}			
		}
		
		if(del != null) del( false, iRet.ToString() );
	}

	/// <summary>
	/// 로그아웃 처리
	/// </summary>
	public void DoLogout()
	{
		// Reads GlobalMgr.instance directly into a local, while the downloader still comes through
		// GetGlobalMgr. Both point to the same singleton when m_global was taken from it.
		GlobalMgr global = GlobalMgr.instance;
		
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetLogoutPage();
		
		int delSeq = AddDel(null);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", global.m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", global.m_myInfo.m_no );
		Tools.AddParam(form, "character_no", global.m_myCharInfo.m_characterNo );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnLogoutResult, form, delSeq);
	}

	/// <summary>
	/// Raises the logout result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnLogoutResult( bool bSuccess, WWW www, int delSeq)
	{	
		// strError starts empty here rather than as SYSTEM_ERROR, so a transport failure would
		// pass an empty string. With the null callback of DoLogout, neither call actually runs.
		int iRet = 0;
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			iRet = m_parser.OnSimpleResult(strPacket, out strError);
			
			if(iRet == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}			
		}
		
		if(del != null) del( false, strError );
	}
	
	// 아이템 정보 요청
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoGetItemMasterInfo(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetItemMasterInfoPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetItemMasterInfoResult, form, delSeq);
	}

	// 아이템 정보 요청 후
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnGetItemMasterInfoResult( bool bSuccess, WWW www, int delSeq)
	{	
		// The parser fills strError, but both callback calls below pass String.Empty. Callers of
		// this request only see the flag.
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			if(m_parser.OnGetItemMasterInfoResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, String.Empty );
				return;
			}				
		}
		
		if(del != null) del( false, String.Empty );
	}
	
	/// <summary>
	/// Looks up a member ID by name and phone number. The reply goes to the same handler as the
	/// password search.
	/// </summary>
	public void DoSearchID(UserInfo user, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();	

		string strURL = ServerInfo.GetGetSearchMemberIDPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_name", user.m_name );
		Tools.AddParam(form, "user_hp", user.m_phoneNo );
		Tools.AddParam(form, "auth_code", "1111" );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSearchResult, form, delSeq);
	}

	/// <summary>
	/// Password search by ID and phone number. It shares OnSearchResult with DoSearchID, and the
	/// parser's OnSearchResult handles both replies.
	/// </summary>
	public void DoSearchPWD(UserInfo user, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetGetSearchMemberPasswordPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_id", user.m_ID );
		Tools.AddParam(form, "user_hp", user.m_phoneNo );
		Tools.AddParam(form, "auth_code", "1111" );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSearchResult, form, delSeq);
	}
	
	
	/// <summary>
	/// Used by both search requests. The parser's message text reaches the callback on success and
	/// on parser failure; a transport failure gives an empty string.
	/// </summary>
	public void OnSearchResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = String.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSearchResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );		
	}

	/// <summary>
	/// Changes the password. Unlike most requests it takes auth_code from the UserInfo passed in,
	/// not from GlobalMgr.m_myInfo.
	/// </summary>
	public void DoChangePwd(UserInfo user, string strPwdOld, string strPwdNew, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetChangePwdPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", user.m_no );
		Tools.AddParam(form, "now_user_password", strPwdOld );
		Tools.AddParam(form, "new_user_password", strPwdNew );
		Tools.AddParam(form, "auth_code", user.m_authCode );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnChangePwdResult, form, delSeq);
	}

	/// <summary>
	/// OnChangePwdResult has its own parser entry point. Otherwise this is the usual 0 means
	/// success pattern with the message passed through.
	/// </summary>
	public void OnChangePwdResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = String.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnChangePwdResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );		
	}
	
	/// <summary>
	/// Uploads raw photo bytes to the URL from GetPhotoUploadURL. The image goes in as binary form
	/// data, and this form has no auth_code or service_sort fields.
	/// </summary>
	public void DoUploadPhoto(string strID, byte[] photo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetPhotoUploadURL();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "cUserID", strID );
		// AddBinaryData makes WWWForm send a multipart body, so the bytes are not text-encoded.
		form.AddBinaryData("cPhotoFile",photo);

		m_downLoader.Download(strURL, OnUploadPhotoResult, form, delSeq);
	}

	public void OnUploadPhotoResult( bool bSuccess, WWW www, int delSeq)
	{
		// Logs the raw response text and error before the success check. Both are read from www
		// whatever bSuccess is.
		Debug.Log(www.text);
		Debug.Log(www.error);
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// Unlike most handlers, a parser failure reports the numeric return code (nRet as
			// text) instead of the parser's message. For example, a return of 5 calls del(false,
			// "5").
			int nRet = m_parser.OnUploadPhotoResult(strPacket, out strError);
			if(nRet == 0)
			{
				if(del != null) del( true, strError );
				return;
			}
			else
			{				
				if(del != null) del(false, nRet.ToString());
				return;
			}
		}
		
		// Reached only when the transfer failed; strError is still empty at this point.
		if(del != null) del( false, strError );		
	}
	
	/// <summary>
	/// Fetches the profile of profileUserNo as seen by myUserNo. Both numbers go as text, and
	/// auth_code comes from GlobalMgr.
	/// </summary>
	public void DoGetProfile(long myUserNo, long profileUserNo, ClientMgr.delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetGetProfilePage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", myUserNo.ToString() );
		Tools.AddParam(form, "profile_user_no", profileUserNo.ToString() );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetProfileResult, form, delSeq);
	}
	
	/// <summary>
	/// Besides DoGetProfile, the handler for DoUpdateProfileETC, DoUpdateProfile and
	/// DoUpdateKeywordProfile, so all four replies go through the parser's OnGetProfileResult.
	/// </summary>
	public void OnGetProfileResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetProfileResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// Sends the profile's free-text introduction (m_etc) for the profile's user number. It logs
	/// that text before sending.
	/// </summary>
	public void DoUpdateProfileETC(Profile profile, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetUpdateProfileETCPage();
		
		Debug.Log(profile.m_etc);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "user_no", profile.m_no );
		Tools.AddParam(form, "user_introduce", profile.m_etc );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		// The reply is handled by OnGetProfileResult, not a separate update handler.
		m_downLoader.Download(strURL, OnGetProfileResult, form, delSeq);
	}
	
	/// <summary>
	/// Sends a rating from the logged-in user to the profile's owner. The grade is sent as given;
	/// no range check is made here.
	/// </summary>
	public void DoProfileGiveGrade(Profile profile, int grade, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetGiveGradePage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "rating_user_no", profile.m_no );
		Tools.AddParam(form, "rating_point", grade );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGiveGradeResult, form, delSeq);
	}

	/// <summary>
	/// OnSimpleResultWithCharacterInfo is the parser entry used here and for memo, candy gift,
	/// candy purchase and exchange cancel replies.
	/// </summary>
	public void OnGiveGradeResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResultWithCharacterInfo(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}
	
	/// <summary>
	/// Asks for the list of users who graded the logged-in user; the only identifiers sent are user
	/// number and auth code.
	/// </summary>
	public void DoProfileGradeUserList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetGradeListPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no);
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGradeUserListResult, form, delSeq);
	}

	public void OnGradeUserListResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGradeUserListResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// Sends the profile's basic fields. m_basicCode is read as a two-dimensional array: row 0
	/// blood through row 4 height use column 0 only, and rows 5 to 7 also use column 1. The array
	/// must therefore have at least 8 rows, and rows 5 to 7 must have 2 columns.
	/// </summary>
	public void DoUpdateProfile(Profile profile, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetUpdateProfilePage();
		
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "user_no", profile.m_no );
		Tools.AddParam(form, "user_addr_1", profile.m_addr1 );
		Tools.AddParam(form, "user_addr_2", profile.m_addr2 );
		Tools.AddParam(form, "user_blood", profile.m_basicCode[0,0] );
		Tools.AddParam(form, "user_religion", profile.m_basicCode[1,0] );
		Tools.AddParam(form, "user_job", profile.m_basicCode[2,0] );
		Tools.AddParam(form, "user_school", profile.m_basicCode[3,0] );
		Tools.AddParam(form, "user_height", profile.m_basicCode[4,0] );
		Tools.AddParam(form, "user_favorite_1", profile.m_basicCode[5,0] );
		// Each two-value topic reads [row,0] and [row,1]. For example, favorite_1 and favorite_2
		// come from m_basicCode[5,0] and m_basicCode[5,1].
		Tools.AddParam(form, "user_favorite_2", profile.m_basicCode[5,1] );
		Tools.AddParam(form, "user_ideal_1", profile.m_basicCode[6,0] );
		Tools.AddParam(form, "user_ideal_2", profile.m_basicCode[6,1] );
		Tools.AddParam(form, "user_proud_1", profile.m_basicCode[7,0] );
		Tools.AddParam(form, "user_proud_2", profile.m_basicCode[7,1] );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		// As with DoUpdateProfileETC, the reply goes to OnGetProfileResult.
		m_downLoader.Download(strURL, OnGetProfileResult, form, delSeq);
	}
	
	/// <summary>
	/// Parses with OnUpdateProfileResult, 0 means success. The update requests shown here pass
	/// OnGetProfileResult to Download instead of this method.
	/// </summary>
	public void OnUpdateProfileResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnUpdateProfileResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// Sends the four answers for one keyword question. keyword.m_answer must have at least four
	/// entries, or the indexing throws before any request is sent.
	/// </summary>
	public void DoUpdateKeywordProfile(int questionIndex, KeywordIinfo keyword, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetUpdateKeywordProfilePage();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "question_no", questionIndex );
		Tools.AddParam(form, "question_answer_1", keyword.m_answer[0] );
		Tools.AddParam(form, "question_answer_2", keyword.m_answer[1] );
		Tools.AddParam(form, "question_answer_3", keyword.m_answer[2] );
		Tools.AddParam(form, "question_answer_4", keyword.m_answer[3] );

		Tools.AddParam(form, "service_sort", "I" );

		// This reply is also handled by OnGetProfileResult.
		m_downLoader.Download(strURL, OnGetProfileResult, form, delSeq);
	}
	
	/// <summary>
	/// Same body as OnUpdateProfileResult, using the same parser method.
	/// </summary>
	public void OnUpdateKeywordProfileResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnUpdateProfileResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}
	
	/// <summary>
	/// Tells the server the file name of a photo for the logged-in user. No image data is sent
	/// here; that is DoUploadPhoto's job.
	/// </summary>
	public void DoSendtoUploadPhotoInfo(string strFile, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetSendtoUploadPhotoInfoPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "photo_file_name", strFile );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSendtoUploadPhotoInfoResult, form, delSeq);
	}
	
	public void OnSendtoUploadPhotoInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			// The raw packet is logged before parsing.
			Debug.Log(strPacket);
			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// Sets a status value for a named profile photo. The integer status is sent unchanged.
	/// </summary>
	public void DoUpdatePhotoStatus(string strFile, int status, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetMemberProfilePhotoUpdatePage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "photo_file_name", strFile );
		Tools.AddParam(form, "photo_status", status );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnUpdatePhotoStatusResult, form, delSeq);
	}
	
	public void OnUpdatePhotoStatusResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = String.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}
	
	// ===================== 친구들 리스트 ========================
	public void GetFriendList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetFriendListPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "friend_state", 1 );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnFriendListResult, form, delSeq);
	}

	/// <summary>
	/// del is called here without a null check, so callers of GetFriendList must pass a real
	/// delegate.
	/// </summary>
	public void OnFriendListResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			// The parser writes straight into the shared list object in GlobalMgr. The list is
			// then sorted in place, so anything holding that list sees the new order at once.
			int iRet = m_parser.OnFriendListResult(strPacket, GetGlobalMgr().m_friendList);
			if(iRet == 0)
			{
				// Friends are sorted by name ascending. The invite, invited and blocked lists
				// below are sorted by date descending instead.
				GetGlobalMgr().m_friendList.SortByNameAsc();
				del( true, String.Empty );
				return;
			}
			// A parser failure reports its code as text, while a transport failure below reports
			// an empty string.
			del( false, iRet.ToString() );
		}
		else
		{
			del( false, String.Empty );
		}
	}

	/// <summary>
	/// friend_state 4 selects this list; the reply fills GlobalMgr.m_inviteList.
	/// </summary>
	public void GetInviteList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetFriendListPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "friend_state", 4 );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnInviteListResult, form, delSeq);
	}

	/// <summary>
	/// Same flow as OnFriendListResult but targets m_inviteList and sorts by date descending. del
	/// is called without a null check.
	/// </summary>
	public void OnInviteListResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			int iRet = m_parser.OnFriendListResult(strPacket, GetGlobalMgr().m_inviteList);
			if(iRet == 0)
			{
				GetGlobalMgr().m_inviteList.SortByDateDesc();
				del( true, String.Empty );
				return;
			}
			del( false, iRet.ToString() );
		}
		else
		{
			del( false, String.Empty );
		}
	}
	
	/// <summary>
	/// friend_state 3 selects this list; the reply fills GlobalMgr.m_invitedList.
	/// </summary>
	public void GetInvitedList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetFriendListPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "friend_state", 3 );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnInvitedListResult, form, delSeq);
	}

	/// <summary>
	/// Fills m_invitedList and sorts it by date descending on success; a parser failure passes its
	/// code as text.
	/// </summary>
	public void OnInvitedListResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			int iRet = m_parser.OnFriendListResult(strPacket, GetGlobalMgr().m_invitedList);
			if(iRet == 0)
			{
				GetGlobalMgr().m_invitedList.SortByDateDesc();
				del( true, String.Empty );
				return;
			}
			del( false, iRet.ToString() );
		}
		else
		{
			del( false, String.Empty );
		}
	}
	
	/// <summary>
	/// friend_state 2 selects this list; the reply fills GlobalMgr.m_blockedList.
	/// </summary>
	public void GetBlockedList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetFriendListPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "friend_state", 2 );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBlockedListResult, form, delSeq);
	}

	/// <summary>
	/// Unlike the other list handlers, a parser failure here gives an empty string rather than the
	/// code, because both failure paths end at the same final call.
	/// </summary>
	public void OnBlockedListResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnFriendListResult(strPacket, GetGlobalMgr().m_blockedList) == 0)
			{
				GetGlobalMgr().m_blockedList.SortByDateDesc();
				del( true, String.Empty );
				return;
			}
		}
		
		del( false, String.Empty );
	}
	
	/// <summary>
	/// Sends an invitation to targetUserNo. inviteSort, inviteType and user_sex are passed through
	/// as strings without checks.
	/// </summary>
	public void DoInviteFriend(long targetUserNo, string inviteSort, string inviteType, string user_sex, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetInvitePage();
		
		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		Tools.AddParam(form, "invite_user_no", targetUserNo.ToString() );
		Tools.AddParam(form, "invite_sort", inviteSort );
		Tools.AddParam(form, "invite_item_sort", inviteType );
		Tools.AddParam(form, "service_sort", "I" );
		Tools.AddParam(form, "user_sex", user_sex );

		m_downLoader.Download(strURL, OnInviteFriendResult, form, delSeq);
	}

	/// <summary>
	/// On success the callback gets String.Empty even though the parser filled strError; only
	/// failures carry the parser's text.
	/// </summary>
	public void OnInviteFriendResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError = String.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnInviteFriendResult(strPacket, out strError) == 0)
			{
				del( true, String.Empty );
				return;
			}
		}

		del( false, strError );
	}
	
	/// <summary>
	/// Sends a new invite state for the invitation between the logged-in user and otherUserNo; the
	/// integer is sent as given.
	/// </summary>
	public void DoUpdateInvite(long otherUserNo, int inviteState, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetUpdateInvitePage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "invite_user_no", otherUserNo );
		Tools.AddParam(form, "invite_state", inviteState );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnUpdateInviteResult, form, delSeq);
	}

	/// <summary>
	/// Uses the parser's OnUpdateIniviteResult; del is invoked without a null check.
	/// </summary>
	public void OnUpdateInviteResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		string strError =  string.Empty;
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			if(m_parser.OnUpdateIniviteResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}
	
	/// <summary>
	/// Sets the block status of friendNo for the logged-in user. blockStatus is sent as an integer
	/// with no range check.
	/// </summary>
	public void DoUpdateFriendBlockStatus(int blockStatus, long friendNo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetFriendUpdateBlockPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "block_user_no", friendNo );
		Tools.AddParam(form, "block_status", blockStatus );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnUpdateFriendBlockStatusResult, form, delSeq);
	}

	public void OnUpdateFriendBlockStatusResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);
		string strError =  string.Empty;
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}
	
	/// <summary>
	/// Reports a chat partner by user number. Only the reporter's identity and the reported user
	/// number are sent.
	/// </summary>
	public void DoReportChat(long friendNo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetChattingReportPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "report_user_no", friendNo );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnReportChatResult, form, delSeq);
	}

	/// <summary>
	/// The raw packet is logged before parsing; then the usual simple-result rule applies.
	/// </summary>
	public void OnReportChatResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		string strError =  string.Empty;
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			Debug.Log(strPacket);
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );		
	}

	// ===================== 게임 로직 ========================
	/// <summary>
	/// 게스트 게임 시작을 알림
	/// </summary>
	public void DoGuestGame(int mode, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetStartGamePage();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", string.Empty);
		Tools.AddParam(form, "user_no", "0" );
		Tools.AddParam(form, "character_no", string.Empty );
		
		Tools.AddParam(form, "game_mode", mode );
		Tools.AddParam(form, "use_type", string.Empty ); 	// L : Heart,  G : Gem
		Tools.AddParam(form, "use_value", "0");
		
		Tools.AddParam(form, "user_gender", "0" );
		Tools.AddParam(form, "area_code", "0" );
		Tools.AddParam(form, "age_code", "0" );
		Tools.AddParam(form, "rank_code", "0" );
		
		Tools.AddParam(form, "activity_code", "0" );
		
		// Builds item_00_count through item_09_count; the single-digit index fits the "0{0}"
		// pattern because i never reaches 10. All ten are zero. Cases 1 and 3 add the int 0 and
		// the rest add the string "0", but the value is zero in every case.
		for(int i=0;i<10;i++)
		{
			string strItemName = string.Format("item_0{0}_count", i);
			
			switch(i)
			{
			case 1:	// TimeItem
				Tools.AddParam(form, strItemName, 0);
				break;

			case 3:	// ShufflreItem
				Tools.AddParam(form, strItemName, 0);
				break;
			
			default:
				Tools.AddParam(form, strItemName, "0");
				break;
			}			
		}
		
		// All five gold_mode gem fields are zero for a guest game.
		Tools.AddParam(form, "gold_mode_00_gem", 0);
		Tools.AddParam(form, "gold_mode_01_gem", 0);
		Tools.AddParam(form, "gold_mode_02_gem", 0);
		Tools.AddParam(form, "gold_mode_03_gem", 0);
		Tools.AddParam(form, "gold_mode_04_gem", 0);
		Tools.AddParam(form, "service_sort", "I" );
		m_downLoader.Download(strURL, OnStartGameResult, form, delSeq);
	}
	
	/// <summary>
	/// Starts a game for the logged-in user. mode must be a valid index into both
	/// GameDefine.MODE_INDEX and GameDefine.MODE_HEART_PRICE, since it looks up the server's mode
	/// value and the heart price from them.
	/// </summary>
	public void DoStartGame(int mode, int gemCount_0, int gemCount_1, int vipCount, int timeItemUseCount
		, int areaCode, int ageCode, int rankCode, int activityCode, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;
		
		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetStartGamePage();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		
		Tools.AddParam(form, "game_mode", GameDefine.MODE_INDEX[mode] );
		// use_type is always "L"; the comment in DoGuestGame pairs L with hearts and G with gems.
		Tools.AddParam(form, "use_type", "L" ); // Fix L
		
		// The cost is taken from the table, not from the caller. For example, if
		// MODE_HEART_PRICE[mode] were 1, use_value would be 1.
		Tools.AddParam(form, "use_value", GameDefine.MODE_HEART_PRICE[mode] );
		
		Tools.AddParam(form, "user_gender", userInfo.GetGenderCode() );
		Tools.AddParam(form, "user_birthdate", userInfo.GetBirthdayCode() );
		Tools.AddParam(form, "user_addr_1", userInfo.m_addr1.ToString() );
		Tools.AddParam(form, "user_addr_2", userInfo.m_addr2.ToString() );
		
		Tools.AddParam(form, "area_code", areaCode );
		Tools.AddParam(form, "age_code", ageCode );
		Tools.AddParam(form, "rank_code", rankCode );
		
		Tools.AddParam(form, "activity_code", activityCode );
		
		// Only two item slots carry caller values: item_01_count gets timeItemUseCount and
		// item_03_count gets vipCount. The other eight are "0".
		for(int i=0;i<10;i++)
		{
			string strItemName = string.Format("item_0{0}_count", i);
			
			switch(i)
			{
			case 1:	// TimeItem
				Tools.AddParam(form, strItemName, timeItemUseCount.ToString());
				break;

			case 3:	// ShufflreItem
				Tools.AddParam(form, strItemName, vipCount);
				break;
			
			default:
				Tools.AddParam(form, strItemName, "0");
				break;
			}			
		}
		
		// Only gold modes 00 and 01 take caller gem counts; 02 to 04 are always zero.
		Tools.AddParam(form, "gold_mode_00_gem", gemCount_0);
		Tools.AddParam(form, "gold_mode_01_gem", gemCount_1);
		Tools.AddParam(form, "gold_mode_02_gem", 0);
		Tools.AddParam(form, "gold_mode_03_gem", 0);
		Tools.AddParam(form, "gold_mode_04_gem", 0);
		Tools.AddParam(form, "service_sort", "I" );
		m_downLoader.Download(strURL, OnStartGameResult, form, delSeq);
	}
	
	/// <summary>
	/// Shared by DoGuestGame and DoStartGame. iRet starts at SYSTEM_ERROR, so a transport failure
	/// reports that code as text instead of "0".
	/// </summary>
	public void OnStartGameResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);
		int iRet = ServerInfo.SYSTEM_ERROR;
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			// OnStartGameResult parses the reply. Any storing of the game connection number
			// happens in the parser, not here.
			iRet = m_parser.OnStartGameResult(strPacket);

			if(iRet == 0)
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}

		if(del != null) del( false, iRet.ToString() );
	}
	
	/// <summary>
	/// Reports item use during a game. It sends GlobalMgr.m_gameNo as game_connection_no exactly as
	/// it stands at call time, and coin as pay_value with pay_type 3.
	/// </summary>
	public void DoUseItem(int coin, int timeCount, int bombCount, int shuffleCount, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;
		
		string strURL = ServerInfo.GetUseItemPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		
		Tools.AddParam(form, "user_gender", userInfo.GetGenderCode() );
		Tools.AddParam(form, "game_connection_no", GetGlobalMgr().m_gameNo );
		
		Tools.AddParam(form, "pay_value", coin );
		Tools.AddParam(form, "pay_type", 3 ); // 1 : Gems,  2 : Candies 3: % 4 : 유료아이템
		// basic item
		for(int i=0;i<10;i++)
		{
			string strItemName = string.Format("item_0{0}_count", i);
			
			switch(i)
			{
			case 1:	// TimeItem
				Tools.AddParam(form, strItemName, timeCount.ToString());
				break;

			case 0:	// BombItem
				Tools.AddParam(form, strItemName, bombCount.ToString());
				break;

			case 2:	// ShufflreItem
				Tools.AddParam(form, strItemName, shuffleCount);
				break;
			
			default:
				Tools.AddParam(form, strItemName, "0");
				break;
			}			
		}
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnUseItemResult, form, delSeq);
	}
	
	/// <summary>
	/// Same pattern as OnStartGameResult: SYSTEM_ERROR on transport failure, otherwise the parser's
	/// code, with 0 as success.
	/// </summary>
	public void OnUseItemResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);
		int iRet = ServerInfo.SYSTEM_ERROR;
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			iRet = m_parser.OnUseItemResult(strPacket);
			if(iRet == 0)
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}

		if(del != null) del( false, iRet.ToString() );
	}

	
		/// <summary>
	/// 게임 종료 알림
	/// </summary>
	/// 
	public void DoEndGame(int score, Judge judge, int gameEndType, int perfectGame, int remainBlock, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetEndGamePage();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		Tools.AddParam(form, "character_score", score.ToString() );
		Tools.AddParam(form, "game_connection_no", GetGlobalMgr().m_gameNo );
		Tools.AddParam(form, "remain_block", remainBlock );
 		Tools.AddParam(form, "game_mode", GameDefine.MODE_INDEX[GetGlobalMgr().m_gameInfo.m_gameMode] );
 		Tools.AddParam(form, "service_sort", "I" );

		// One field per judge index, named judge_00_count, judge_01_count and so on. judge.m_count
		// must have at least Judge.MAX_JUDGE entries.
		for(int i=0; i<Judge.MAX_JUDGE;i++)
		{
			string strJudgeName = string.Format("judge_0{0}_count",i);
			Tools.AddParam(form, strJudgeName, judge.m_count[i] );
		}
		
		// judge_04_count is always added as 0 after the loop.
		Tools.AddParam(form, "judge_04_count", 0 );
		
		Tools.AddParam(form, "game_end_type", gameEndType );
		Tools.AddParam(form, "perfect_game", perfectGame );

		m_downLoader.Download(strURL, OnEndGameResult, form, delSeq);
	}
	
	/// <summary>
	/// Reports SYSTEM_ERROR on transport failure; otherwise the parser's code decides, with 0 as
	/// success.
	/// </summary>
	public void OnEndGameResult( bool bSuccess, WWW www, int delSeq)
	{	
		int iRet = ServerInfo.SYSTEM_ERROR;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			iRet = m_parser.OnEndGameResult(strPacket);
			if(iRet == 0)
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}

		if(del != null) del( false, iRet.ToString() );
	}

	// ===================== 인앱 결제 ========================
		/// <summary>
	/// 젬 구매 요청
	/// </summary>
	/// <param name='signature'>
	/// Signature.
	/// </param>
	/// <param name='json'>
	/// Json.
	/// </param>
	public void DoBuyGem(string signature, string json, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyGemPage();

		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo );
		
		// These two fields are added with AddField and explicit UTF-8 instead of Tools.AddParam,
		// so the JSON and signature text is encoded as UTF-8.
		form.AddField("signature", signature, Encoding.UTF8);
		form.AddField("json_data", json, Encoding.UTF8);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBuyResult, form, delSeq);
	}
	
	/// <summary>
	/// First step of the cash order flow: records the item index, price and purchase channel before
	/// payment. Its reply is parsed by OnCashOrderResult, which returns the order number.
	/// </summary>
	public void DoBuyCashPreOrder(ItemInfo item, string strChannel, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyGemPreOrderPage();

		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo );
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "item_price", item.m_price );
		Tools.AddParam(form, "purchase_channel", strChannel );
		
		Tools.AddParam(form, "service_sort", "I" );
		

		m_downLoader.Download(strURL, OnCashOrderResult, form, delSeq);
	}
	
	/// <summary>
	/// Sends the order number with the store signature and JSON so the server can match the payment
	/// to the pre-order.
	/// </summary>
	public void DoBuyCashOrder(string signature, string json, string orderNo, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyGemOrderPage();

		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo );
		Tools.AddParam(form, "order_no", orderNo );
		Tools.AddParam(form, "service_sort", "I" );
		
		form.AddField("signature", signature, Encoding.UTF8);
		form.AddField("json_data", json, Encoding.UTF8);
		
		// 영수증 데이터는 비워서 보냄.
		form.AddField("receipt", string.Empty, Encoding.UTF8);

		m_downLoader.Download(strURL, OnCashOrderResult, form, delSeq);
	}
	
	/// <summary>
	/// Closes an order with a success tag. The form carries the order number and success tag but no
	/// recovery flag.
	/// </summary>
	public void DoBuyCashOrderFinish( string orderNo, string strSuccess, string recoveryFlag, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyGemOrderFinishPage();
				
		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo );
		Tools.AddParam(form, "order_no", orderNo );
		Tools.AddParam(form, "success_tag", strSuccess );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnCashOrderResult, form, delSeq);
	}
	
	/// <summary>
	/// Same fields as DoBuyCashOrderFinish plus recovery_flag, sent to the gem recovery page.
	/// </summary>
	public void DoRecoverGem( string orderNo, string strSuccess, string recoveryFlag, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetRecoverGemPage();
				
		WWWForm form = new WWWForm();
		Tools.AddParam(form, "user_no", userInfo.m_no );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo );
		
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "order_no", orderNo );
		Tools.AddParam(form, "success_tag", strSuccess );
		Tools.AddParam(form, "service_sort", "I" );
		Tools.AddParam(form, "recovery_flag", recoveryFlag );

		m_downLoader.Download(strURL, OnCashOrderResult, form, delSeq);
	}
	
	/// <summary>
	/// Shared by all four cash order requests. On success the callback string joins order number
	/// and quantity with a comma, for example "A123,50", so the caller must split on the comma.
	/// </summary>
	public void OnCashOrderResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);
		
		// -10000 is what the callback receives, as text, when the transfer fails, since the parser
		// never runs.
		int iRet = -10000;
		string strOrderNo = string.Empty;
		string strQuantity = string.Empty;
		
		Debug.Log(bSuccess + " : " + www.error);
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			iRet = m_parser.OnCashOrderResult(strPacket, out strOrderNo, out strQuantity);
			
			if(iRet == 0)
			{
				if(del != null) del( true, strOrderNo + "," + strQuantity );
				return;
			}
		}

		if(del != null) del( false, iRet.ToString() );
	}
	
	/// <summary>
	/// 디밴디드 결제 처리
	/// </summary>
	public void DoBuyCoin(ItemInfo item, ClientMgr.delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyCoinPage();

		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		
		Tools.AddParam(form, "gem_reason_no", "1" );
		Tools.AddParam(form, "gem", item.m_price );
		Tools.AddParam(form, "coin_reason_no", "0" );
		Tools.AddParam(form, "coin", item.m_count );
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "item_price", item.m_price );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBuyResult, form, delSeq);
	}
	
	
	/// <summary>
	/// Same form as DoBuyCoin but with life fields: gem is the price and life is the item count.
	/// </summary>
	public void DoBuyHeart(ItemInfo item, ClientMgr.delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		int delSeq = AddDel(del);
		
		string strURL = ServerInfo.GetBuyLifePage();

		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		
		Tools.AddParam(form, "gem_reason_no", "1" );
		Tools.AddParam(form, "gem", item.m_price );
		Tools.AddParam(form, "life_reason_no", "0" );
		Tools.AddParam(form, "life", item.m_count );
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "item_price", item.m_price );
		
		Tools.AddParam(form, "service_sort", "I" );
		
		m_downLoader.Download(strURL, OnBuyResult, form, delSeq);
	}

	/// <summary>
	/// 테이블 아이템 처리
	/// </summary>
	public void DoBuyGameItem(ItemInfo item, ClientMgr.delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		string strURL = ServerInfo.GetBuyItemPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		for(int i = 0 ; i < 10 ; i++)
		{
			// ToString("00") pads the index, so i = 4 gives "item_04_count". If m_gameItemGroup is
			// outside 0 to 9, no slot matches and all ten counts are 0.
			string item_count = "item_" + i.ToString("00") + "_count";
			if(item.m_gameItemGroup == i)
			{
				Tools.AddParam( form, item_count, item.m_count );
			}
			else
			{
				Tools.AddParam( form, item_count, 0 );
			}
		}
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "pay_value", item.m_price );
		Tools.AddParam(form, "pay_type", item.m_payType );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBuyResult, form, delSeq);
	}
	
	/// <summary>
	/// Uses the same buy page as DoBuyGameItem but sends all ten item counts as 0. Only the item
	/// index, price and pay type describe the purchase.
	/// </summary>
	public void DoBuyVipPack(ItemInfo item, ClientMgr.delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		UserInfo userInfo = GetGlobalMgr().m_myInfo;
		CharacterInfo charInfo = GetGlobalMgr().m_myCharInfo;

		string strURL = ServerInfo.GetBuyItemPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		Tools.AddParam(form, "auth_code", userInfo.m_authCode );
		Tools.AddParam(form, "user_no", userInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", charInfo.m_characterNo.ToString() );
		for(int i = 0 ; i < 10 ; i++)
		{
			string item_count = "item_" + i.ToString("00") + "_count";
			Tools.AddParam( form, item_count, 0 );
		}
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "pay_value", item.m_price );
		Tools.AddParam(form, "pay_type", item.m_payType );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBuyResult, form, delSeq);
	}

	
	/// <summary>
	/// Shared by gem, coin, heart, game item and VIP pack purchases. It logs the raw text, then
	/// reports -10000 as text on transport failure or the parser's code otherwise.
	/// </summary>
	public void OnBuyResult( bool bSuccess, WWW www, int delSeq)
	{	
		delReturn del = GetDel( delSeq);
		int iRet = -10000;
		Debug.Log(www.text);
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			iRet = m_parser.OnBuyResult(strPacket);
			if(iRet == 0)
			{
				if(del != null) del( true, iRet.ToString() );
				return;
			}
		}

		if(del != null) del( false, iRet.ToString() );
	}

	// ===================== 채팅 처리 ========================
		/// <summary>
	/// Dos the start chat.
	/// </summary>
	/// <param name='chatUserNo'>
	/// Chat user no.
	/// </param>
	/// <param name='del'>
	/// Del.
	/// </param>
	public void DoStartChat(long chatUserNo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq = AddDel( del);

		string strURL = ServerInfo.GetRequestChatPage();
		
		// The message list is cleared and the partner number is set immediately, before any reply.
		// The room stays empty even if the request later fails.
		GetGlobalMgr().m_chatRoom.m_chatList.Clear();
		GetGlobalMgr().m_chatRoom.m_otherUser.m_no = chatUserNo;

		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "chatting_user_no", chatUserNo );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnStartChatResult, form, delSeq);
	}

	// 이전 채팅 기록, 새로운 채팅 메시지 요청
	public void OnStartChatResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError =  string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			// script에서 경고 창과 결과 처리
			if(m_parser.OnChatResult(strPacket, out strError, true, false) == 0)
			{
				del( true, strError );
				return;
			}
		}

		del( false, strError );
	}
	
	// 채팅룸 나가기 요청
	public void DoChatRoomOut(long chatUserNo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel( del);

		string strURL = ServerInfo.GetChatRoomOutPage();
		
		GetGlobalMgr().m_chatRoom.m_otherUser.m_no = chatUserNo;

		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "chatting_user_no", chatUserNo );
		
		Tools.AddParam(form, "service_sort", "I" );
		
		m_downLoader.Download(strURL, OnChatRoomOutResult, form, delSeq);
	}

	/// <summary>
	/// Plain OnSimpleResult check; del is invoked without a null check.
	/// </summary>
	public void OnChatRoomOutResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError = string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}

	/// <summary>
	/// Dos the send chat.
	/// </summary>
	/// <param name='strChat'>
	/// Chat.
	/// </param>
	/// <param name='del'>
	/// Del.
	/// </param>
	public void DoSendChat(long chatUserNo, string strChat, string chatterName, int lastMessageNo, int extraInfo, ClientMgr.delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSendChatPage();
		
		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "chatting_user_no", chatUserNo );
		Tools.AddParam(form, "chatting_user_name", chatterName );
		Tools.AddParam(form, "message", strChat );
		Tools.AddParam(form, "extra_info", extraInfo );
		Tools.AddParam(form, "last_message_seq_no", lastMessageNo );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSendChatResult, form, delSeq);
	}
	
	/// <summary>
	/// Raises the send chat result event.
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// Www.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnSendChatResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		string strError =  string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnChatResult(strPacket, out strError, false, false) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}
		}

		if(del != null) del( false, strError );
	}
	
	// 채팅 리스트 요청
	public void DoGetChatRoomList(delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq = AddDel( del);

		string strURL = ServerInfo.GetChatRoomListPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetChatRoomListResult, form, delSeq);
	}

	/// <summary>
	/// Both failure paths end with del(false, strError). The early return after a parser failure
	/// only skips the final line, which would send the same call.
	/// </summary>
	public void OnGetChatRoomListResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError =  string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetChatRoomListResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}

			del( false, strError );
			return;
		}

		del( false, strError );
	}

	/// <summary>
	/// Requests messages for one room with chatting_status 2. lastSeq is sent both as request_count
	/// and as message_seq_no.
	/// </summary>
	public void DoGetChattingListInfo(int roomNo, int lastSeq, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		int delSeq = AddDel( del);

		string strURL = ServerInfo.GetChattingListInfoPage();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no",GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "chatting_status", 2 );
		Tools.AddParam(form, "room_seq_no", roomNo );
		Tools.AddParam(form, "request_count", lastSeq );
		Tools.AddParam(form, "message_seq_no",lastSeq );
		
		Tools.AddParam(form, "service_sort", "I" );
		

		m_downLoader.Download(strURL, OnGetChattingListInfo, form, delSeq);
	}

	/// <summary>
	/// Parses the message history with the same OnChatResult flags as sending a message; del must
	/// be non-null.
	/// </summary>
	public void OnGetChattingListInfo( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError =  string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnChatResult(strPacket, out strError, false, false) == 0)
			{
				del( true, strError );
				return;
			}
		}

		del( false, strError );
	}

	// ===================== 끝 ========================
	/// <summary>
	/// 공지사항
	/// </summary>
	public void DoGetNoticeInfo(delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetGetNoticeInfoPage();

		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetNoticeInfoResult, form, delSeq);
	}

	/// <summary>
	/// OnGetNoticeInfoResult decides the result; the callback gets the parser's text either way.
	/// </summary>
	public void OnGetNoticeInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError = string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			if(m_parser.OnGetNoticeInfoResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );
	}
	
	/// <summary>
	/// 자주 묻는 질문
	/// </summary>
	public void DoGetFaQInfo(delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetGetFaQInfoPage();

		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetFaQInfoResult, form, delSeq);
	}

	/// <summary>
	/// Usual simple pattern with the FAQ parser; del must be non-null.
	/// </summary>
	public void OnGetFaQInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError = string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			if(m_parser.OnGetFaQInfoResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );
	}

	/// <summary>
	/// Periodic check with user number and auth code.
	/// </summary>
	public void DoHeartBeat(delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetHeartBeatPage();

		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnHeartBeatResult, form, delSeq);
	}

	/// <summary>
	/// Handles the heartbeat reply and also the DoWithdraw reply, since both pass this method to
	/// Download.
	/// </summary>
	public void OnHeartBeatResult( bool bSuccess, WWW www, int delSeq)
	{
		delReturn del = GetDel( delSeq);
		
		string strError = string.Empty;

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			if(m_parser.OnHeartBeatResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );
	}

	/// <summary>
	/// Withdraws the account of the logged-in user and character; the reply is parsed by
	/// OnHeartBeatResult.
	/// </summary>
	public void DoWithdraw(delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetWithdrawPage();

		int delSeq = AddDel( del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnHeartBeatResult, form, delSeq);
	}

	// ===================== 메세지 박스 (선물함) ========================
	/// <summary>
	/// 광고 배너의 리스트를 요청
	/// </summary>
	/// <param name='del'>
	/// 델리게이트.
	/// </param>
	public void DoADBannerInfo(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetADBannerInfoPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetADBannerInfoResult, form, delSeq);
	}

	/// <summary>
	/// 요청한 후의 각 배너에 대한 처리
	/// </summary>
	/// <param name='bSuccess'>
	/// B success.
	/// </param>
	/// <param name='www'>
	/// The Web.
	/// </param>
	/// <param name='delSeq'>
	/// Del seq.
	/// </param>
	public void OnGetADBannerInfoResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetADBannerInfoResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, String.Empty );
				return;
			}				
		}
		
		if(del != null) del( false, String.Empty );
	}

	/// <summary>
	/// Asks for the gift list. GlobalMgr.m_msgBoxList is emptied before sending, so it stays empty
	/// if the request fails.
	/// </summary>
	public void DoGetGiftList(delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetGiftListPage();
		
		int delSeq = AddDel(del);
		
		GetGlobalMgr().m_msgBoxList.Clear();
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );

		Tools.AddParam(form, "service_sort", "I" );
		
		m_downLoader.Download(strURL, OnGetGiftListResult, form, delSeq);
	}

	/// <summary>
	/// Filling m_msgBoxList is left to the parser's OnGetGiftListResult; this method only checks
	/// the code.
	/// </summary>
	public void OnGetGiftListResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetGiftListResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// Claims one gift, identified by the MessageBoxInfo key sent as message_no.
	/// </summary>
	public void DoReceiveGift(MessageBoxInfo info, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetReceiveGiftPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		Tools.AddParam(form, "message_no", info.m_key );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnReceiveGiftResult, form, delSeq);
	}

	/// <summary>
	/// OnReceiveGiftResult decides the outcome and the parser's text is passed to the callback.
	/// </summary>
	public void OnReceiveGiftResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnReceiveGiftResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );		
	}

	// ===================== 문의하기 (세팅) ========================
	/// <summary>
	/// 문의하기
	/// </summary>
	/// <param name='info'>
	/// 문의 정보.
	/// </param>
	/// <param name='del'>
	/// Del.
	/// </param>
	public void DoRegistQnA(QnAInfo info, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetRegistQnAPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode );
		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "question_kind", info.m_code );
		Tools.AddParam(form, "question_title", info.m_strTitle );
		Tools.AddParam(form, "question_content", info.m_strContent );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnRegistQnAResult, form, delSeq);
	}

	/// <summary>
	/// Plain simple-result check for the submitted question.
	/// </summary>
	public void OnRegistQnAResult( bool bSuccess, WWW www, int delSeq)
	{	
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );		
	}
	
	// ===================== 이벤트 페이지 ========================
	public void DoGetEventList(UserInfo myInfo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetEventListPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_sex", myInfo.GetGenderCode() );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnEventListResult, form, delSeq);
	}

	/// <summary>
	/// del is called without a null check; the parser's OnGetEventListResult decides the result.
	/// </summary>
	public void OnEventListResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetEventListResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}

	/// <summary>
	/// Asks for one event's details by its key, using the number and auth code of the UserInfo
	/// passed in.
	/// </summary>
	public void DoGetEventDetail(UserInfo myInfo, EventInfo eventInfo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetEventDetailPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", myInfo.m_no );
		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "event_no", eventInfo.m_key );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnEventDetailResult, form, delSeq);
	}

	/// <summary>
	/// Same flow with OnGetEventDetailResult; del must be non-null.
	/// </summary>
	public void OnEventDetailResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnGetEventDetailResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}

	/// <summary>
	/// Signs up for one entry of an event, sending both the event key and the entry key.
	/// </summary>
	public void DoSubscriptEvent(UserInfo myInfo, EventInfo eventInfo, EventSubscriptInfo subsInfo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSubscriptEventPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", myInfo.m_no );
		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "event_no", eventInfo.m_key );
		Tools.AddParam(form, "event_seq_no", subsInfo.m_key );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSubscriptEventResult, form, delSeq);
	}

	/// <summary>
	/// Uses OnSimpleResult; del must be non-null.
	/// </summary>
	public void OnSubscriptEventResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		delReturn del = GetDel( delSeq);
		
		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)
			{
				del( true, strError );
				return;
			}				
		}

		del( false, strError );
	}
	
	/// <summary>
	/// 알림 켜기, 끄기 요청
	/// </summary>
	/// <param name='setting'>
	/// 알림 설정 값
	/// </param>
	public void DoUpdateMsgSetting(UserInfo myInfo, CharacterInfo myCharInfo, Setting setting, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetUpdateMsgSettingPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "user_no", myInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", myCharInfo.m_characterNo );
		Tools.AddParam(form, "push_tag", setting.m_messageAll == 1 ? "Y" : "N" );
		Tools.AddParam(form, "chat_push_tag", setting.m_messageChat == 1 ? "Y" : "N" );

		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnRequestUpdateMsgSettingResult, form, delSeq);
	}

	/// <summary>
	/// SYSTEM_ERROR is reported as text only on transport failure; otherwise the parser's message
	/// is passed through.
	/// </summary>
	public void OnRequestUpdateMsgSettingResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				if(del != null) del( true, strError );
				return;
			}
		}
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// 리뷰 보상 요청
	/// </summary>
	public void DoGetReviewReward(UserInfo myInfo, CharacterInfo myCharInfo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSetReviewInfoPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "user_no", myInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", myCharInfo.m_characterNo );
		Tools.AddParam(form, "review_tag", "N" );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetReviewRewardResult, form, delSeq);
	}

	/// <summary>
	/// The parser's message replaces the SYSTEM_ERROR default whenever a reply was received; del
	/// must be non-null.
	/// </summary>
	public void OnGetReviewRewardResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );		
	}
	
	/// <summary>
	/// 게임에 새로운 사람 초대하기 (인게임)
	/// </summary>
	/// <param name="areaCode">지역 코드</param>
	/// <param name="ageCode">연령대</param>
	public void DoSuperInvite(UserInfo myInfo, CharacterInfo myCharInfo, int areaCode, int ageCode, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSuperInvitePage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "user_no", myInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", myCharInfo.m_characterNo );
		Tools.AddParam(form, "area_code", areaCode );
		Tools.AddParam(form, "age_code", ageCode );
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSuperinviteResult, form, delSeq);
	}

	/// <summary>
	/// Logs the raw packet before the simple-result check; del must be non-null.
	/// </summary>
	public void OnSuperinviteResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			Debug.Log(strPacket);
			if(m_parser.OnSimpleResult(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );		
	}


	/// <summary>
	/// 게임에 새로운 사람 초대하기 (외부)
	/// </summary>
	/// <param name="targetUserNo">상대방 uno</param>
	/// <param name="strMemo">초대 메모</param>
	public void DoSendMemo( UserInfo myInfo, CharacterInfo myCharInfo, long targetUserNo, string strMemo, delReturn del)
	{
		m_downLoader = GetGlobalMgr().GetDownloader();
		
		string strURL = ServerInfo.GetSendMemoPage();
		
		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "auth_code", myInfo.m_authCode );
		Tools.AddParam(form, "user_no", myInfo.m_no.ToString() );
		Tools.AddParam(form, "character_no", myCharInfo.m_characterNo );
		Tools.AddParam(form, "friend_user_no", targetUserNo );
		Tools.AddParam(form, "friend_invite_memo", strMemo );
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnSendMemoResult, form, delSeq);
	}

	/// <summary>
	/// The reply is parsed with OnSimpleResultWithCharacterInfo rather than the plain simple
	/// result.
	/// </summary>
	public void OnSendMemoResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = ServerInfo.SYSTEM_ERROR.ToString();
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResultWithCharacterInfo(strPacket, out strError) == 0)	// KEY_NAME_RET_CODE
			{
				del( true, strError );
				return;
			}
		}
		del( false, strError );		
	}
	
	// 캔디 선물하기
	public void DoGiveCandy( UserInfo targetUserInfo, ItemInfo item, int count, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetGiveCandyPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "item_index", item.m_index );
		Tools.AddParam(form, "item_buy_count", count );
		Tools.AddParam(form, "receive_user_no", targetUserInfo.m_no );
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGiveCandyResult, form, delSeq);
	}

	/// <summary>
	/// Parsed with OnSimpleResultWithCharacterInfo; the parser's text reaches the callback either
	/// way.
	/// </summary>
	public void OnGiveCandyResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);

			if(m_parser.OnSimpleResultWithCharacterInfo(strPacket, out strError) == 0)
			{
				if(del != null) del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	// 캔디 선물하기 - 선물 리스트
	public void DoGetCandyGoodsInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetCandyGoodsInfoPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetCandyGoodsInfoResult, form, delSeq);
	}

	/// <summary>
	/// Both outcomes send String.Empty; the flag alone tells the caller the result.
	/// </summary>
	public void OnGetCandyGoodsInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnGetCandyGoodsInfoResult(strPacket, out strError) == 0)
			{
				if(del != null) 
					del( true, String.Empty );
				return;
			}				
		}
		
		if(del != null) del( false, String.Empty );
	}

	// 캔디 선물하기 - 캔디 환전 list
	public void DoGetCandyExchangeInfo( delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetCandyExchangeInfoPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnGetCandyExchangeInfoResult, form, delSeq);
	}

	/// <summary>
	/// As with the goods list, strError is not passed on; the caller gets String.Empty in both
	/// cases.
	/// </summary>
	public void OnGetCandyExchangeInfoResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnGetCandyExchangeInfoResult(strPacket, out strError) == 0)
			{
				if(del != null) 
					del( true, String.Empty );
				return;
			}				
		}
		
		if(del != null) del( false, String.Empty );
	}

	// 캔디 선물하기 - 캔디 환전 insert
	public void DoGetCandyExchangeInsert( delReturn del, int rmb, string alipayid )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		string strURL = ServerInfo.GetCandyExchangeInsertPage();

		int delSeq = AddDel(del);
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );
		Tools.AddParam(form, "rmb", rmb );
		Tools.AddParam(form, "alipay_id", alipayid );

		m_downLoader.Download(strURL, OnGetCandyExchangeInsertResult, form, delSeq);
	}

	/// <summary>
	/// OnGetCandyExchangeInsertResult decides the outcome, and its text is passed through on both
	/// paths.
	/// </summary>
	public void OnGetCandyExchangeInsertResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnGetCandyExchangeInsertResult(strPacket, out strError) == 0)
			{
				if(del != null) 
					del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

	/// <summary>
	/// 캔디 상품 구매하기 
	/// </summary>
	public void DoBuyCandyGoods( CandyGoods goods, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetBuyCandyGoodsPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "gifticon_no", goods.m_index );
		Tools.AddParam(form, "item_index", GetGlobalMgr().m_itemShopInfo.CANDY_ITEM_INFO.m_index );
		Tools.AddParam(form, "item_gifty_count", goods.m_price );
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );

		m_downLoader.Download(strURL, OnBuyCandyGoodsResult, form, delSeq);
	}

	/// <summary>
	/// Parsed with OnSimpleResultWithCharacterInfo, like the other candy spending replies.
	/// </summary>
	public void OnBuyCandyGoodsResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnSimpleResultWithCharacterInfo(strPacket, out strError) == 0)
			{
				if(del != null) 
					del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}
	/// <summary>
	/// 캔디 환전 취소
	/// </summary>
	public void DoCancelCandyExchange( CandyGoods goods, delReturn del )
	{
		m_downLoader = GetGlobalMgr().GetDownloader();

		int delSeq = AddDel(del);

		string strURL = ServerInfo.GetCandyExchangeCancelPage();
		
		WWWForm form = new WWWForm();

		Tools.AddParam(form, "user_no", GetGlobalMgr().m_myInfo.m_no );
		Tools.AddParam(form, "character_no", GetGlobalMgr().m_myCharInfo.m_characterNo );
		
		Tools.AddParam(form, "auth_code", GetGlobalMgr().m_myInfo.m_authCode);
		
		Tools.AddParam(form, "service_sort", "I" );
		Tools.AddParam(form, "seq_no", goods.m_seq );
		Tools.AddParam(form, "rmb", goods.m_rmb );

		m_downLoader.Download(strURL, OnCancelCandyExchangeResult, form, delSeq);
	}

	/// <summary>
	/// Same handling as the other candy replies: code 0 means success, and the parser's text goes
	/// to the callback.
	/// </summary>
	public void OnCancelCandyExchangeResult( bool bSuccess, WWW www, int delSeq)
	{
		string strError = string.Empty;
		
		delReturn del = GetDel( delSeq);

		if(bSuccess == true)
		{
			String strPacket = Tools.GetPacket(www);
			
			if(m_parser.OnSimpleResultWithCharacterInfo(strPacket, out strError) == 0)
			{
				if(del != null) 
					del( true, strError );
				return;
			}				
		}
		
		if(del != null) del( false, strError );
	}

}
