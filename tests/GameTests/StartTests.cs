using Xunit;

public class StartTests : GameTest
{
	[Fact]
	public void LoginReachesTheLobby()
	{
		EnterLobby();
		Assert.True(InScene("Lobby"));
	}
}
