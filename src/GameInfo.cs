/// <summary>
/// The round being started or played.
/// </summary>
public class GameInfo
{
	public int m_gameMode;	// 0 silver, 1 gold, 2 VIP: the index of the GameDefine mode tables
}
