/*
 * Plays a new game through the opening story scripts with scripted input, then checks that the
 * workshop shows the reset save's day, level, money and stamina.
 */
using UnityEngine;
using Xunit;

[Collection("loop")]
public class WorkshopTests
{
	[Fact]
	public void NewGameOpensTheWorkshopWithTheResetSaveAfterTheOpeningScripts()
	{
		Player.Boot();
		Player.Do("wait 600");
		// These differ from the later expected day 1 and money 1100, so the assertions fail if
		// values set before the scripts survive them.
		GlobalData.SetMoney(5);
		GlobalData.AddDay(3);
		Player.Do("A", "wait 200", "A", "wait 60", "click Workshop/Story/Script/Choices/Choice1", "wait 120",
			"A", "wait 120", "A", "wait 120", "A", "wait 120");
		Assert.True(GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG));
		Assert.Null(Player.Shown("Workshop/Story/Script/Window/Name"));
		Assert.Equal(1, Player.Number("Workshop/Day/Number"));
		Assert.Equal(1, Player.Number("Workshop/Lv/Lv"));
		Assert.Equal(1100, Player.Number("Workshop/Money/Number"));
		Assert.Equal(20, Player.Number("Workshop/Stamina/Now"));
		Player.Do("DOWN");
		Assert.Equal(new Vector3(-280, 200), EngineLoop.FindPath("Workshop/Board/ItemCursor").transform.localPosition);
	}
}
