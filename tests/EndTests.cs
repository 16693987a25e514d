/*
 * Plays the save-to-ending path. A day-10 save in slot 0 is loaded from the title, and the ending
 * shows its text and reports an opened address on A. Its second button returns to the title, where
 * a new game starts at day 0.
 */
using UnityEngine;
using Xunit;

[Collection("loop")]
public class EndTests
{
	[Fact]
	public void DayTenOpensTheEndingWhichOpensTheAddressAndGoesBackToTheTitle()
	{
		Player.Boot();
		GlobalData.ResetSaveData();
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG);
		GlobalData.AddDay(10);
		GlobalData.NowDataSave(0);
		Player.Do("wait 600", "click Title/Load", "click Title/Load", "wait 30", "A", "wait 30", "A", "wait 60", "A", "wait 200");
		Assert.Equal("EndScene", EngineLoop.SceneName);
		Assert.Equal(GlobalData.GetStringData("ST_TRIAL0"), Player.Shown("End/Text1"));
		Player.Do("A", "wait 30");
		Assert.True(Player.Reported("[url] https://download.example/dlLink/?k=1"));
		Player.Do("RIGHT", "wait 30", "A", "wait 60");
		Assert.Equal("TitleScene", EngineLoop.SceneName);
		Player.Do("wait 600", "A", "wait 200");
		Assert.Equal("GameMainScene", EngineLoop.SceneName);
		Assert.Equal(0, GlobalData.GetDay());
	}
}
