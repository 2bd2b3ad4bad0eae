/// <summary>
/// Shop item kinds; the values are sprite animation indexes.
/// </summary>
public static class CommonDefine
{
	public enum ITEM_TYPE
	{
		ITEM_TYPE_CASH = 0,
		ITEM_TYPE_COIN = 1,
		CASH_TYPE_CASH = 0,
		CASH_TYPE_COIN = 1,
		CASH_TYPE_GOOGLE = 2,
	};
}
