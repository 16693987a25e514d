using Xunit;

[Collection("loop")]
public class TitleTests
{
	[Fact]
	public void BootShowsTheTitleTextsFromTheTextTable()
	{
		Player.Boot();
		Player.Do("wait 600");
		Assert.Equal(GlobalData.GetStringData("ST_TITLE001"), Player.Shown("Title/NewGame/Label"));
		Assert.Equal("Continue", Player.Shown("Title/Load/Label"));
		Assert.False(UnityEngine.EngineLoop.FindPath("Title/Logo").activeSelf);
		Assert.True(Player.Reported("[sound] BGM_TITLE (loop)"));
	}
}
