/// <summary>
/// Game-wide tables: scenes, music, and the per-mode tables indexed by GameInfo.m_gameMode.
/// </summary>
public static class GameDefine
{
	public enum BGM_TYPE
	{
		LOBBY = BGMMgr.BGM_LOBBY,
		PROFILE = BGMMgr.BGM_LOBBY,
	};

	// index of MENU_SCENE_NAME, as the footer's buttons
	public enum SCENE_TYPE
	{
		SCENE_LOBBY = 0,
		SCENE_PROFILE,
		SCENE_FRIEND,
		SCENE_CHAT,
		SCENE_INVITE,
		SCENE_MORE,
	};

	// slot 4, the footer's invite, has no scene
	public static string[] MENU_SCENE_NAME = { "Lobby", "Profile", "Friend", "Chat", "", "More" };

	// per mode: silver, gold, VIP
	public static int[] LEVEL_BLOCK_COUNT = { 64, 64, 64 };
	public static float[] LEVEL_GAME_TIME = { 60f, 60f, 60f };
	public static int[] MODE_INDEX = { 1, 2, 3 };		// game_mode sent to the server
	public static int[] MODE_HEART_PRICE = { 1, 1, 1 };

	// push registration id sent on login; the device token replaces it at start
	public static string NO_GCM_REG_ID = "NO_GCM_REG_ID";
}
