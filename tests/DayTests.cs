/*
 * Drives the day cycle. Most tests press the bed from the grid. One calls GlobalData.AddDay
 * directly. Each test seeds the save through CauldronTests.Workshop's callback or GlobalData,
 * plays commands, then reads back GlobalData and what is shown at scene paths. Sound checks look
 * only at the EngineLoop.Reported lines added after a recorded count.
 */
using UnityEngine;
using Xunit;

[Collection("loop")]
public class DayTests
{
	/// <summary>From the grid to the bed button (the present box, left), pushed.</summary>
	static readonly string[] PushTheBed = { "L", "LEFT", "A", "wait 30" };

	[Fact]
	public void BedEndsTheDayRefillsStaminaAndAnExpiredQuestCostsFiveContribution()
	{
		CauldronTests.Workshop(() =>
		{
			// Quest 1 has one day left and quest 2 has three, so one night expires only quest 1.
			// Contribution 6 minus the 5 penalty leaves 1, and stamina 5 is expected back at 0.
			GlobalData.AddQuest(1, 1);
			GlobalData.AddQuest(2, 3);
			GlobalData.SetContribution(6);
			GlobalData.SetStamina(5);
		});
		Player.Do(PushTheBed);
		Assert.Equal(GlobalData.GetStringData("ST_BED"), Player.Shown("Main/Window/Panel/Message"));
		int from = EngineLoop.Reported.Count;
		Player.Do("A", "wait 200");
		Assert.Contains("[sound] GLOBAL_SE_BED_NO", EngineLoop.Reported.GetRange(from, EngineLoop.Reported.Count - from));
		Assert.Equal(GlobalData.GetStringData("ST_QUEST_FAIL"), Player.Shown("Main/Window/Panel/Message"));
		Assert.Equal(new[] { 1, 0, 1 }, new int[] { GlobalData.GetDay(), GlobalData.GetStamina(), GlobalData.GetContribution() });
		// Slot 0 is emptied by the expiry while quest id 2 stays in slot 1. Its days fall from 3
		// to 2, read from the first quest card.
		Assert.Equal(new[] { 0, 2 }, GlobalData.GetQuest()[..2]);
		Assert.Equal(2, Player.Number("Workshop/Quests/Quest1/Data/Day"));
		Player.Do("LEFT", "wait 60");
		Assert.Equal(GlobalData.GetStringData("ST_QUEST_FAIL"), Player.Shown("Main/Window/Panel/Message"));
		Player.Do("A", "wait 60");
		// Once A closes the notice, the day image reads 2 (GetDay() read 1 above) and no message
		// is shown.
		Assert.Equal(2, Player.Number("Workshop/Day/Number"));
		Assert.Null(Player.Shown("Main/Window/Panel/Message"));
	}

	[Fact]
	public void BedOnTheNinthDayLeadsToTheEnding()
	{
		CauldronTests.Workshop(() => GlobalData.AddDay(9));
		Player.Do(PushTheBed);
		Player.Do("A", "wait 100");
		Assert.Equal("EndScene", EngineLoop.SceneName);
	}

	[Fact]
	public void AddDayMovesTheQuestsAndTheTripsOnByTheDaysGiven()
	{
		GlobalData.ResetSaveData();
		GlobalData.AddQuest(1, 5);
		GlobalData.AddQuest(2, 2);
		GlobalData.SetCharaMap(1, 1, 3);
		GlobalData.SetContribution(8);
		// Two days take quest 1 from 5 to 3 days and expire quest 2 (2 to 0, so its id becomes 0).
		// They cost 5 contribution (8 to 3) and cut character 1's trip from 3 days to 1.
		Assert.False(GlobalData.AddDay(2));
		Assert.Equal(new[] { 2, 3, 0, 3 }, new int[] { GlobalData.GetDay(), GlobalData.GetQuestDay()[0], GlobalData.GetQuest()[1], GlobalData.GetContribution() });
		GlobalData.GetCharaMap(1, out short map, out short day);
		Assert.Equal(1, day);
		Assert.True(GlobalData.AddDay(1));
	}

	[Fact]
	public void GoingToTownPlaysTheNextUnseenScriptThenWritesTheWorkshopBackAndLoadsTheTown()
	{
		CauldronTests.Workshop(() =>
		{
			GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT8_FLAG);
			GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG);
			GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT10_FLAG);
			GlobalData.AddPresentBoxItem(1001);
			GlobalData.AddPresentBoxItem(1011);
		}, 41);
		Player.Do("R2", "wait 30", "L", "A", "wait 60", "LEFT", "LEFT", "A", "wait 120");
		Assert.NotNull(Player.Shown("Workshop/Story/Script/Window/Text/Line1"));
		Player.Do("R", "wait 300");
		Assert.Equal("GameMainScene", EngineLoop.SceneName);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT11_FLAG);
		Player.Do("A", "wait 60");
		Assert.Equal("MainMenuScene", EngineLoop.SceneName);
		Assert.True(GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT12_FLAG));
		// The 41 passed to CauldronTests.Workshop is read back as the first alchemy item id, the
		// first grid cell is empty, and only 1011 is left in the present box.
		Assert.Equal(new[] { 0, 41, 1011, 0 }, new[] { GlobalData.GetItemId()[0], GlobalData.GetAlchemyItemId()[0], GlobalData.GetPresentBoxItemId()[0], GlobalData.GetPresentBoxItemId()[1] });
	}

	[Fact]
	public void SaveAndLoadShowOnlyTheTrialNotice()
	{
		CauldronTests.Workshop(null);
		Player.Do("L", "DOWN", "A", "wait 20");
		Assert.Equal(GlobalData.GetStringData("ST_TRIAL2"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Player.Do("wait 60", "LEFT", "A", "wait 20");
		Assert.Equal(GlobalData.GetStringData("ST_TRIAL2"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Assert.False(EngineLoop.FindPath("Workshop/SaveLoad").activeSelf);
	}

	[Fact]
	public void KeyConfigFromTheWorkshopRebindsAKeyThatTheWorkshopThenReads()
	{
		CauldronTests.Workshop(null, 41);
		Player.Do("L2", "wait 30", "click Main/KeyConfig/Keyboard/Row10", "wait 2", "key K", "wait 2", "B", "wait 10");
		// Row10 holds the START binding (TitleTests reads it as INPUT_KEY_START), so K now opens
		// the item library just as START does.
		Assert.Equal("K", Player.Shown("Workshop/Info/Data/InfoBtn/Key/Icon/Key"));
		Player.Do("key K", "wait 30");
		Assert.Equal("Herb", Player.Shown("Workshop/ItemLibrary/Kind"));
	}
}
