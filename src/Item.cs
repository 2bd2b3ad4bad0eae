/// <summary>
/// Game items that the lobby's item shop sells.
/// </summary>
public static class Item
{
	public const int ITEM_COUNT = ItemInfo.MAX_GAME_ITEM_TYPE;	// bomb, time, shuffle
}
