/// <summary>
/// Constants of the lobby's game modes and shop.
/// </summary>
public static class GlobalDefine
{
	public const string SCENE_NAME_GAME = "Game_block";
	public const float SEC_START_SCENE = 1.0f;

	public const float POPUP_DEFAULT_Z = -10f;
	public const float POPUP_SMALL_CIRCLE_Z = -20f;

	// shop tabs (PopupShop modes, ItemInfo.m_shopType)
	public const int SHOP_CATEGORY_ITEM = 1;		// bomb, time, shuffle
	public const int SHOP_CATEGORY_GOLD = 2;		// gems
	public const int SHOP_CATEGORY_SILVER = 3;		// coins
	public const int SHOP_CATEGORY_EXPENDABLE = 4;	// hearts
	public const int SHOP_CATEGORY_VIP = 5;

	public const int INVALID_MODE = -1;
	public const int ITEM_INVALID_SEQ = -1;
	public const int HILD_ITEM_SEQ = ItemInfo.ITEM_TIME;	// held time item: used at the start
	public const int FREE_CODE = 0;
	public const int FREE_PRICE = 0;
	public const int MEMBER_CONDITION_VIP_MIN = 1;

	public const short PEOPLE_SEX_MALE = Info.GENDER.MALE;

	// failure codes of a game start
	public const string COMMON_ERROR_DEFAULT = "-10000";	// no reply (ServerInfo.SYSTEM_ERROR)
	public const string COMMON_ERROR_INSUFFICIENT_CONDITION = "-1030102";
	public const string COMMON_ERROR_INSUFFICIENT_LIFE = "-2010901";
	public const string COMMON_ERROR_INSUFFICIENT_COIN = "-2011501";
	public const string COMMON_ERROR_INSUFFICIENT_GOLD = "-2012101";
	public const string COMMON_ERROR_INSUFFICIENT_VIP = "-9100010";
	public const string COMMON_ERROR_GOLD_NOT_SELECTED = "-9100003";
}
