// Stand-in for the game server: the client's values that its replies must agree with.
namespace GameServer
{
	public static class Rules
	{
		public const int LIFE_RECHARGE_TIME = 600;	// Config.LIFE_RECHARGE_TIME, seconds per heart

		// shop tabs (GlobalDefine.SHOP_CATEGORY_*) and pay kinds (ItemInfo.PAY_KIND_*)
		public const int SHOP_GOLD = 2, SHOP_SILVER = 3, SHOP_EXPENDABLE = 4;
		public const int PAY_GEM = 2, PAY_COIN = 3, PAY_CANDY = 8;	// candy: the server's own

		// CRC-32 as a signed int, as CRCTool gives it.
		public static int Crc(byte[] bytes)
		{
			uint crc = 0xFFFFFFFF;
			foreach (byte b in bytes)
			{
				crc ^= b;
				for (int bit = 0; bit < 8; ++bit)
					crc = (crc & 1) != 0 ? 0xEDB88320 ^ (crc >> 1) : crc >> 1;
			}
			return (int)~crc;
		}
	}
}
