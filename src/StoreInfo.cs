/// <summary>
/// Game item codes: the slots of CharacterInfo.m_itemAsset.ITEM and of item_00..02 in requests.
/// </summary>
public static class StoreInfo
{
	public static class ITEM_CODE
	{
		public const int BOMB = ItemInfo.ITEM_BOMB;
		public const int TIME = ItemInfo.ITEM_TIME;
		public const int RESHUFFLE = ItemInfo.ITEM_SHUFFLE;
	}

	public enum RESHUFFLE_USE_TYPE
	{
		USE_TYPE_USE = 0,
	};
}
