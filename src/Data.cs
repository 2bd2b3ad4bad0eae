/*
 * Turns server XML into plain data objects for shop items, mailbox messages, notices and premium
 * fee conditions, and also builds profile photo URLs and life recharge timings. Each data class
 * has a constructor or Set method that walks an XmlNodeList and switches on the element name;
 * names it does not know are ignored. List classes pick out wrapper elements with uppercase names
 * and pass each wrapper's children to the item class. ItemInfo packages recurse: nested wrappers
 * lead to ItemInfoList.Set, which builds child ItemInfo objects with the same parser. The message
 * and notice lists clear themselves before loading, while ItemInfoList.Set and
 * PremiumConditionInfoList.Set append to what they already hold.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;
using System;

/// <summary>
/// One shop or inventory item, built either from an index, price and count or from the child
/// elements of one item record.
/// </summary>
public class ItemInfo
{
    public const int MAX_ITEM_COUNT = 999;
    public const int MAX_ITEM_CIPHER = 3;
    
    //--- 게임 아이템
    public const int ITEM_BOMB = 0;
    public const int ITEM_TIME = 1;
    public const int ITEM_SHUFFLE = 2;
    /// <summary>
    /// Game item types run 0..2 and this value is their exclusive bound; it also matches the three
    /// entries of ItemAsset.ITEM.
    /// </summary>
    public const int MAX_GAME_ITEM_TYPE = 3;
    
    //--- VIP 전용 아이템
    public const int ITEM_VIP                 = 3;
    public const int ITEM_ACCEPT              = 4;
    /// <summary>
    /// The VIP types continue the numbering from the game items, so this value bounds the combined
    /// range 0..4, the same five types held by ItemAsset.ITEM_PERIOD.
    /// </summary>
    public const int MAX_VIP_ITEM_TYPE        = 5;   //desc에서 사용합니다. 분리시 주의.
    /// <summary>
    /// These two values lie outside the 0..4 range that MAX_VIP_ITEM_TYPE bounds.
    /// </summary>
    public const int ITEM_VIP_COUPON          = 10;
    public const int ITEM_VIP_ACCEPT          = 11;

    //--- 화폐 단위 PAY_KIND_CASH, PAY_KIND_GEM, PAY_KIND_COIN
    public const int PAY_KIND_CASH = 1;
    /// <summary>
    /// m_payType is read from i_kind; an item without that element keeps the default 0, which
    /// matches none of these kinds.
    /// </summary>
    public const int PAY_KIND_GEM  = 2;
    public const int PAY_KIND_COIN = 3;

    /// <summary>
    /// The XML constructor only overwrites a field when its element is present, so any missing
    /// element leaves the default set here.
    /// </summary>
    public int  m_gameItemGroup = 0;
    public int  m_index = 0;
    public int  m_payType = 0;
    public int  m_shopType = 0;                  //구매할 탭 정보
    public int  m_unitPrice = 0;
    public int  m_price = 0;
    public int  m_originPrice = 0;
    public int  m_count = 0;
    public int  m_type = 0;
    public bool m_inUse = false;
    public bool m_inSale = false;
    public int  m_packageCount = 0;
    public bool m_isHot = false; 
    public bool m_isPeriod = false;
    
    public int m_periodSecond = 0;
    /// <summary>
    /// Neither constructor sets this field; ItemAsset.InitPeriodItem resets it to
    /// DateTime.MinValue.
    /// </summary>
    public DateTime m_periodEndTime;

    public string m_name = string.Empty;
    public string m_desc = string.Empty;
    public string m_note = string.Empty;
    /// <summary>
    /// Each item owns its own list. It is filled only through package_item_root_info and stays
    /// empty otherwise. m_packageCount is read separately and is not checked against how many
    /// elements were parsed.
    /// </summary>
    public ItemInfoList    m_packageElements = new ItemInfoList();

    /// <summary>
    /// Used for the ItemAsset defaults; every field other than index, price and count keeps its
    /// default.
    /// </summary>
    public ItemInfo( int index, int price, int count )
    {
        m_index = index;
        m_price = price;
        m_count = count;
    }
    /// <summary>
    /// Yes/no fields count as true only for the exact string "Y", and the hot and period flags only
    /// for the integer 1. When an element name repeats, the later value overwrites the earlier one.
    /// </summary>
    public ItemInfo( XmlNodeList nodes )
    {
        foreach(XmlNode node in nodes)
        {
            switch(node.Name)
            {
                case "i_group_index":
                    m_gameItemGroup = Tools.GetIntVal(node, 0);
                    break;
                case "i_index":
                    m_index = Tools.GetIntVal(node,0);
                    break;
                case "i_name":
                    m_name = Tools.GetStringVal(node);
                    break;
                case "i_kind":
                    m_payType = Tools.GetIntVal(node,0);
                    break;
                case "i_use":
                    m_inUse = (Tools.GetStringVal(node) == "Y");
                    break;
                case "i_count":
                    m_count = Tools.GetIntVal(node,0);
                    break;
                case "i_category":
                    m_shopType  = Tools.GetIntVal(node,0);
                    break;
                case "i_price":
                    m_price = Tools.GetIntVal(node,0);
                    break;
                case "i_unit_price":
                    m_unitPrice = Tools.GetIntVal(node,0);
                    break;
                case "i_price_origin":
                    m_originPrice = Tools.GetIntVal(node,0);
                    break;
                case "i_sale_tag":
                    m_inSale = (Tools.GetStringVal(node) == "Y");
                    break;
                case "i_description":
                    m_desc  = Tools.GetStringVal(node);
                    break;
                case "i_note":
                    m_note = Tools.GetStringVal(node);
                    break;
                case "i_hot_sort":
                    m_isHot = (Tools.GetIntVal(node,0) == 1);
                    break;
                case "i_period_sort":
                    m_isPeriod = (Tools.GetIntVal(node,0) == 1);
                    break;
                case "i_period":
                    m_periodSecond = Tools.GetIntVal(node,0);
                    break;
                case "package_count":
                    m_packageCount = Tools.GetIntVal(node,0);
                    break;
                // Follows the path package_item_root_info > PACKAGE_ITEM_ROOT_INFO >
                // package_item_list_info > PACKAGE_ITEM_LIST_INFO and hands the last level's
                // children to ItemInfoList.Set. Names that do not match at a level are skipped.
                // Several matching branches all append to the same m_packageElements.
                case "package_item_root_info":
                    foreach(XmlNode node1 in node.ChildNodes)
                    {
                        switch(node1.Name)
                        {
                            case "PACKAGE_ITEM_ROOT_INFO":
                                foreach(XmlNode node2 in node1.ChildNodes)
                                {
                                    switch(node2.Name)
                                    {
                                        case "package_item_list_info":
                                            foreach(XmlNode node3 in node2.ChildNodes)
                                            {
                                                switch(node3.Name)
                                                {
                                                    case "PACKAGE_ITEM_LIST_INFO":
                                                        m_packageElements.Set(node3.ChildNodes);
                                                        break;
                                                }
                                            }
                                            break;
                                    }
                                }
                                break;
                        }
                    }
                    break;
            }
        } 
    }
}

/// <summary>
/// A flat list of items with a range-checked lookup and a sort by count.
/// </summary>
public class ItemInfoTable
{
    public List<ItemInfo> m_list = new List<ItemInfo>();

    public ItemInfoTable(){}

    public void Clear()
    {
        m_list.Clear();
    }

    public void Add( ItemInfo obj )
    {
        m_list.Add(obj);
    }

    /// <summary>
    /// Returns null for a negative or too-large index instead of throwing; with 3 items, GetAt(3)
    /// returns null.
    /// </summary>
    public ItemInfo GetAt(int index)
    {
        if ( index < 0 || index >= m_list.Count  ){
            return null;
        }

        return m_list[ index ];
    }

    /// <summary>
    /// Sorts ascending by m_count. List.Sort is not stable, so items with equal counts may change
    /// their relative order.
    /// </summary>
    public void SortByCount()
    {
        ItemInfoSortByCount sk = new ItemInfoSortByCount();
        m_list.Sort(sk);
    }
}

public class ItemInfoSortByCount : IComparer<ItemInfo>
{
    /// <summary>
    /// The result is negative when a has the smaller count; counts 2 and 5 give -3, which puts a
    /// first.
    /// </summary>
    public int Compare(ItemInfo a, ItemInfo b)
    {
        return a.m_count - b.m_count;
    }
}

/// <summary>
/// Holds the element items of a package.
/// </summary>
public class ItemInfoList
{
    public List<ItemInfo> m_data = new List<ItemInfo>();

	public ItemInfoList()
	{}

    public void Clear()
    {
        m_data.Clear();
    }

    /// <summary>
    /// Appends without clearing. It expects package_item_info wrappers whose PACKAGE_ITEM_INFO
    /// children each become an ItemInfo through the full item parser, so an element can hold a
    /// package of its own.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        foreach(XmlNode node in nodes)
        {
            switch(node.Name)
            {
                case "package_item_info":
                    foreach(XmlNode node2 in node.ChildNodes)
                    {
                        switch(node2.Name)
                        {
                            case "PACKAGE_ITEM_INFO":
                                ItemInfo obj = new ItemInfo(node2.ChildNodes);
                                m_data.Add( obj );
                                break;
                        }
                    }
                    break;
            }
        }
    }

	/// <summary>
	/// Takes the fields of a single item directly, with no wrapper elements around them.
	/// </summary>
	public void Add( XmlNodeList nodes )
	{
		ItemInfo obj = new ItemInfo(nodes);
	    m_data.Add( obj );
	}

    public int GetCount()
    {
        return m_data.Count;
    }
}

/// <summary>
/// Default item records created per instance. Array positions equal the item type constants, so
/// ITEM[ItemInfo.ITEM_TIME] is the time item with price 500.
/// </summary>
public class ItemAsset
{
    public ItemInfo[] ITEM = new ItemInfo[] 
    {
        new ItemInfo(ItemInfo.ITEM_BOMB,100,0),
        new ItemInfo(ItemInfo.ITEM_TIME,500,0),
        new ItemInfo(ItemInfo.ITEM_SHUFFLE,250,0),
    };
    
    /// <summary>
    /// One entry for each type 0..4, the VIP ones included, each with price and count 0.
    /// </summary>
    public ItemInfo[] ITEM_PERIOD = new ItemInfo[] 
    {
        new ItemInfo(ItemInfo.ITEM_BOMB,0,0),
        new ItemInfo(ItemInfo.ITEM_TIME,0,0),
        new ItemInfo(ItemInfo.ITEM_SHUFFLE,0,0),
        new ItemInfo(ItemInfo.ITEM_VIP,0,0),
        new ItemInfo(ItemInfo.ITEM_ACCEPT,0,0),
    };

    /// <summary>
    /// The bound 5 matches the length of ITEM_PERIOD and MAX_VIP_ITEM_TYPE. Only the count and end
    /// time are reset; prices and other fields stay as they are.
    /// </summary>
    public void InitPeriodItem()
    {
        for( int i = 0 ; i < 5 ; ++i )
        {
            ITEM_PERIOD[i].m_count = 0;
            ITEM_PERIOD[i].m_periodEndTime = DateTime.MinValue;
        }
    }
}

public class Life
{
	//----------------------------------
	// 생명 재충전 시간을 구한다.
	//----------------------------------
    public static int GetRemainTime( CharacterInfo myInfo )
    {
        // Returns the recharge time minus the elapsed seconds. With a recharge time of 300 and 120
        // seconds elapsed, the result is 180. The result is not clamped, so it goes to zero or
        // below once the elapsed time passes the recharge time. It is -1 whenever GetElapseTime
        // reports -1 or any negative value.
        int elapse = GetElapseTime( myInfo );
        if ( elapse < 0 ) {
            return -1; 
        }

    	return Config.instance.LIFE_RECHARGE_TIME - elapse;
    }

	//-------------------------------------------------
	// 생명 재충전 된 이후 현재까지 지나온 시간을 구한다.
	//-------------------------------------------------
    public static int GetElapseTime( CharacterInfo myInfo )
    {
        // At 5 or more lives no timer is measured and -1 is returned, which GetRemainTime passes
        // on.
        if ( myInfo.m_assetInfo.m_life >= 5 ) {
            return -1; 
        }

        // Measured against local DateTime.Now, so m_lastRechargeTime must hold local time. A
        // recharge time in the future gives a negative result, which GetRemainTime also turns into
        // -1.
        System.TimeSpan lastSec = System.DateTime.Now - myInfo.m_assetInfo.m_lastRechargeTime;

        // The cast drops fractional seconds; 59.9 becomes 59.
        return (int)lastSec.TotalSeconds;
    }
}

/// <summary>
/// One mailbox message, filled from the child elements of one message record.
/// </summary>
public class MessageBoxInfo
{
    /// <summary>
    /// Wherever this token appears in the message body, Set replaces it with the sender name.
    /// </summary>
    public const string REPLACE_USER_NAME ="##user_name##";
    public const int MAX_LEN = 300;


    // 메시지 종류
    public enum MESSAGE_TYPE
    {
        MT_ADMIN = 0, // 이벤트 메시지
        MT_USER  = 1, // 친구 메시지
    };

    public string m_key;                    //메시지 키
    public int m_no;                        //유저 번호
    public MESSAGE_TYPE m_type;
    public string m_name;                   //유저 이름
    public string m_strMsg = string.Empty;  //메시지 본문
    public int m_itemIndex;                 //첨부 아이템 인덱스
    public bool m_bItemAttached = false;    //첨부 여부
    public DateTime m_dt;


    public MessageBoxInfo(){}
    public MessageBoxInfo( XmlNodeList nodes ){
        Set( nodes );
    }
    /// <summary>
    /// message_no_key "S" marks an admin message; "U" and any other value mark a user message.
    /// input_time goes through DateTime.Parse with the current culture, which throws
    /// FormatException on text it cannot parse.
    /// </summary>
    public void Set( XmlNodeList nodes )
    {
        foreach( XmlNode node in nodes)
        {
            switch( node.Name )
            {
                case "message_no_key":
                    switch( Tools.GetStringVal( node ) ){
                        case "S":  m_type = MESSAGE_TYPE.MT_ADMIN; break;
                        case "U":  m_type = MESSAGE_TYPE.MT_USER;  break;
                        default: m_type = MESSAGE_TYPE.MT_USER; break;
                    };
                    break;
                case "message_no":
                    m_key = Tools.GetStringVal( node );
                    break;
                case "from_user_no":
                    m_no = Tools.GetIntVal( node, 0 );
                    break;
                case "from_user_name":
                    m_name = Tools.GetStringVal( node );
                    break;
                case "contents":
                    m_strMsg = Tools.GetStringVal( node );
                    break;
                case "item_index":
                    m_itemIndex = Tools.GetIntVal( node, 0 );
                    break;
                case "item_attach_tag":
                    m_bItemAttached = (Tools.GetStringVal(node) == "Y");
                    break;
                case "input_time":
                    m_dt = DateTime.Parse(Tools.GetStringVal(node));
                    break;
            }            
        }
        // This runs after the loop so it uses the final m_name, whatever the node order. Without a
        // "contents" node m_strMsg stays empty.
        m_strMsg = m_strMsg.Replace(REPLACE_USER_NAME, m_name);
    }
}

/// <summary>
/// Mailbox list, kept newest first after each load.
/// </summary>
public class MessageBoxInfoList
{
    public int m_showCount = 0;   //서버에서 보낸 수량 백업용.

    public List<MessageBoxInfo> m_list = new List<MessageBoxInfo>();
    private MessageBoxInfoListSortByDateDesc m_sort = new MessageBoxInfoListSortByDateDesc();

    public MessageBoxInfoList(){}
    public void Clear(){ m_list.Clear(); }


    /// <summary>
    /// There is no range check; an index outside 0..Count-1 throws ArgumentOutOfRangeException from
    /// the List indexer.
    /// </summary>
    public MessageBoxInfo GetAt( int seq ){
        return m_list[ seq ];
    }

    public int GetCount(){ return m_list.Count; }

    /// <summary>
    /// Replaces the whole list on each call. Elements other than MESSAGE_BOX_INFO are ignored.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        m_list.Clear();

        foreach(XmlNode node in nodes)
        {
            switch(node.Name)
            {
                case "MESSAGE_BOX_INFO":
                    MessageBoxInfo obj = new MessageBoxInfo(node.ChildNodes);
                    m_list.Add( obj );
                    break;
            }
        }

        // Records the count at load time; later changes to m_list do not update it.
        m_showCount = m_list.Count;

        m_list.Sort( m_sort );
    }
}

public class MessageBoxInfoListSortByDateDesc : IComparer<MessageBoxInfo>
{
    public MessageBoxInfoListSortByDateDesc(){}
    /// <summary>
    /// Negating CompareTo sorts in descending order, newest first. A message without input_time
    /// keeps the default DateTime, the earliest possible value, and so sorts last.
    /// </summary>
    public int Compare(MessageBoxInfo a, MessageBoxInfo b)
    {
        return -a.m_dt.CompareTo(b.m_dt);
    }
}

/// <summary>
/// Holds only the body text; it stays null if the records contain no contents element.
/// </summary>
public class MessageInfo
{
    public string m_strMsg;

    public MessageInfo(){}

    public void Set( XmlNodeList nodes )
    {
        foreach( XmlNode node in nodes)
        {
            switch( node.Name )
            {
                case "contents":
                    m_strMsg = Tools.GetStringVal( node );
                    break;
            }            
        }
    }
}

/// <summary>
/// One notice. Set never touches m_bOpen, so it starts false.
/// </summary>
public class NoticeInfo
{
    public int      m_key;
    public string   m_strTitle;
    public string   m_strContent;
    public DateTime m_date;
    public bool     m_bOpen;

    public NoticeInfo(){}
    public NoticeInfo( XmlNodeList nodes ){ Set(nodes); }

    public void Set( XmlNodeList nodes )
    {
        foreach( XmlNode node in nodes)
        {
            switch( node.Name )
            {
                case "notice_no":
                    m_key = Tools.GetIntVal( node, 0 );
                    break;
                case "title":
                    m_strTitle = Tools.GetStringVal( node );
                    break;
                case "contents":
                    m_strContent = Tools.GetStringVal( node );
                    break;
                case "input_time":
                    m_date = DateTime.Parse( Tools.GetStringVal( node ) );
                    break;
            }            
        }
    }
}

/// <summary>
/// Notice list kept in the order the server sent; it is never sorted.
/// </summary>
public class NoticeInfoList
{
    List<NoticeInfo> m_list = new List<NoticeInfo>();

    public NoticeInfoList(){}

    public void Clear(){ m_list.Clear(); }
    public int GetCount(){ return m_list.Count; }
    public NoticeInfo GetAt( int seq ){
        return m_list[ seq ];
    }

    /// <summary>
    /// Clears the list first, then adds one notice for each NOTICE_INFO element.
    /// </summary>
    public void Set(XmlNodeList nodes)
    {
        m_list.Clear();

        foreach(XmlNode node in nodes)
        {
            switch(node.Name)
            {
                case "NOTICE_INFO":
                    NoticeInfo obj = new NoticeInfo();
                    obj.Set(node.ChildNodes);
                    m_list.Add( obj );
                    break;
            }
        }
    }
}

/// <summary>
/// Builds profile photo URLs from a host prefix, a size folder and a size suffix.
/// </summary>
public class PhotoInfo
{
    public const int MAX_TRY_COUNT = 2;

    public static readonly Vector2 PHOTO_MIN_SIZE = new Vector2( 174, 235 );
    public static readonly Vector2 PHOTO_STANDARD_SIZE = new Vector2( 510, 690 );	// 프로필 사진 화질 개선 (251107)

    public enum PHOTO_TYPE
    {
        	PHOTO_SMALL = 0,
        	PHOTO_MIDDLE = 1,
        	PHOTO_BIG = 2,
    		PHOTO_HIGH_QUALITY = 3,				// 프로필 사진 화질 개선 (251107)
    };

    /// <summary>
    /// A static readonly field, so it is built from ServerInfo.HOST once, when the type is first
    /// initialized.
    /// </summary>
    public static readonly string PHOTO_URL = "http://" + ServerInfo.HOST + ":20080/data/";

    public PhotoInfo(){}

    /// <summary>
    /// Returns empty when the photo or ID is null or empty. Otherwise it joins PHOTO_URL, the first
    /// two characters of the ID, the size folder, the photo name and the size suffix. ID "ab123",
    /// photo "p1" and PHOTO_MIDDLE give PHOTO_URL + "ab100/p1_100x130.jpg". An ID must have at
    /// least two characters for Substring.
    /// </summary>
    public static string GetURL( PHOTO_TYPE type, UserInfo user )
    {
		if ( null == user.m_photo  ){
			return string.Empty;
		}
		if ( 0 == user.m_photo.Length ){
			return string.Empty;
		}
		if ( null == user.m_ID  ){
			return string.Empty;
		}
		if ( 0 == user.m_ID.Length ){
			return string.Empty;
		}

        string  url = string.Empty;

        switch( type )
        {
            case PHOTO_TYPE.PHOTO_SMALL:
                url = PHOTO_URL + user.m_ID.Substring(0,2) + "115/" + user.m_photo + "_115x97.jpg";
                break;
            case PHOTO_TYPE.PHOTO_MIDDLE:
                url = PHOTO_URL + user.m_ID.Substring(0,2) + "100/" + user.m_photo + "_100x130.jpg";
                break;
            case PHOTO_TYPE.PHOTO_BIG:
                url = PHOTO_URL + user.m_ID.Substring(0,2) + "150/" + user.m_photo + "_150x200.jpg";
                break;
            case PHOTO_TYPE.PHOTO_HIGH_QUALITY:			// 프로필 사진 화질 개선 (251107)
                url = PHOTO_URL + user.m_ID.Substring(0, 2) + "510/" + user.m_photo + "_510x690.jpg";
                break;
        }
        
        return url;
    }

    /// <summary>
    /// Same URL scheme as the overload above, but it uses the profile photo at photoSeq. photoSeq
    /// must be a valid index into m_profilephoto, since it is read before any check.
    /// </summary>
    public static string GetURL( PHOTO_TYPE type, Profile profile, int photoSeq )
    {
		if ( null == profile.m_profilephoto[ photoSeq ] ){
			return string.Empty;
		}
		if ( 0 == profile.m_profilephoto[ photoSeq ].Length ){
			return string.Empty;
		}
		if ( null == profile.m_ID  ){
			return string.Empty;
		}
		if ( 0 == profile.m_ID.Length ){
			return string.Empty;
		}


        string url = string.Empty;
        switch( type )
        {
            case PHOTO_TYPE.PHOTO_SMALL:
                url = PHOTO_URL + profile.m_ID.Substring(0,2) + "115/" + profile.m_profilephoto[ photoSeq ] + "_115x97.jpg";
                break;
            case PHOTO_TYPE.PHOTO_MIDDLE:
                url = PHOTO_URL + profile.m_ID.Substring(0,2) + "100/" + profile.m_profilephoto[ photoSeq ] + "_100x130.jpg";
                break;
            case PHOTO_TYPE.PHOTO_BIG:
                url = PHOTO_URL + profile.m_ID.Substring(0,2) + "150/" + profile.m_profilephoto[ photoSeq ] + "_150x200.jpg"; 
                break;
            case PHOTO_TYPE.PHOTO_HIGH_QUALITY:													// 프로필 사진 화질 개선 (251107)
                url = PHOTO_URL + profile.m_ID.Substring(0, 2) + "510/" + profile.m_profilephoto[ photoSeq ] + "_510x690.jpg"; 
                break;
        }
        
        return url;
    }
}

/// <summary>
/// m_index is the position of the fee's element name in the list that PremiumConditionInfoList.Set
/// builds; that method never sets m_val.
/// </summary>
public class PremiumConditionInfo
{
    public int m_index;
    public int m_price;
    public int m_val;

    public PremiumConditionInfo(){}
}

public class PremiumConditionInfoList
{
    private List<PremiumConditionInfo> m_list = new List<PremiumConditionInfo>();
    public PremiumConditionInfoList(){}

    public PremiumConditionInfo GetAt( int index ){
        return m_list[ index ];
    }

    /// <summary>
    /// Builds the expected element names and keeps each node whose name matches one. Only gameMode
    /// 1 is handled, expecting gold_mode_00_gem and gold_mode_01_gem. Any other mode leaves
    /// feeCount at 0 and adds nothing. Results are appended in XML order, not by index.
    /// </summary>
    public void Set(XmlNodeList nodes, int gameMode)
    {
        int feeCount  = 0;
        int feePrefix = 0;
        string strPrefix = string.Empty;

        switch( gameMode )
        {
            case 1:
                feeCount  = 2;
                feePrefix = 0;
                strPrefix = "gold_mode_";
                break;
        }

        string[] item = new string[ feeCount ];
		for ( int i = 0; i < feeCount; ++i )
		{
		    // The "00" format zero-pads, so i = 1 gives "01".
		    item[ i ] = strPrefix + (i+feePrefix).ToString("00") + "_gem";	
		}	

        foreach(XmlNode node in nodes)
        {
            for ( int x = 0; x < feeCount; ++x )
            {
                if ( node.Name == item[ x ] )
                {
                    PremiumConditionInfo cond = new PremiumConditionInfo();
                    cond.m_index = x;
                    cond.m_price = Tools.GetIntVal(node,0);
                    m_list.Add( cond );
                    // Stops at the first matching name, so one node yields at most one condition.
                    break;
                }
            }
        }
    }

    public void Clear(){ m_list.Clear(); }

	public void Add( PremiumConditionInfo obj )
	{
	    m_list.Add( obj );
	}
}

public class PremiumInfo
{
	// 프리미엄 모드 종류
	public const int PRE_MODE_GOLD = 0; 
	/// <summary>
	/// Mode values are 0 and 1, and MAX_PREM_MODE is their exclusive bound.
	/// </summary>
	public const int PRE_MODE_VIP  = 1; 
	public const int MAX_PREM_MODE = 2;

    public PremiumInfo(){}

    void Start () {}
    
    void Update () {}
}
