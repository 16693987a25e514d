/*
 * Drives the town menus (shop, quest board, guild and expeditions) and the tutorial scripts before
 * them. Town starts from a reset save with story flags 1 to 14 set except those given, loads
 * GameMainScene and clicks the town button twice. Script steps through a script's lines, and Yes
 * confirms twice. Results are read from GlobalData, Presents and what is shown at Line and Pop.
 */
using System.Linq;
using UnityEngine;
using Xunit;
using F = GlobalData.FLAG_ID;

[Collection("loop")]
public class TownTests
{
	const string Line = "Town/Story/Script/Window/Text/Line1";
	const string Pop = "Town/OneTimeText/Panel/Text";
	static readonly string[] Script = { "wait 100", "A", "wait 150", "A", "wait 150" };
	static readonly string[] Yes = { "A", "wait 30", "A", "wait 60" };

	/// <summary>From the workshop to the town, with the story flags 1..14 set but those given.</summary>
	static void Town(params F[] unset)
	{
		Player.Boot();
		GlobalData.ResetSaveData();
		// The loop walks FLAG_ID by its enum values from SCRIPT1_FLAG to SCRIPT14_FLAG, so any
		// other flag whose value falls in between is set too.
		for (F f = F.SCRIPT1_FLAG; f <= F.SCRIPT14_FLAG; f++)
		{
			if (!unset.Contains(f))
			{
				GlobalData.SetFlag(f);
			}
		}
		EngineLoop.LoadScene("GameMainScene");
		Player.Do("wait 60", "click Workshop/Town", "click Workshop/Town", "wait 120");
	}

	static int Presents() { return GlobalData.GetPresentBoxItemId().Count(id => id > 0); }

	[Fact]
	public void NewGameTownTakesTheShopFirst()
	{
		Player.Boot();
		Player.Do("wait 600", "A", "wait 200", "A", "wait 60", "click Workshop/Story/Script/Choices/Choice1", "wait 120",
			"A", "wait 120", "A", "wait 120", "A", "wait 120", "click Workshop/Town", "click Workshop/Town", "wait 120");
		Player.Do(Script);
		Player.Do("DOWN", "A", "wait 150");
		Assert.Equal("Welcome to town, alchemist!", Player.Shown(Line));
		Player.Do(Script);
		Player.Do("UP", "A", "wait 60");
		Assert.True(GlobalData.IsFlag(F.SCRIPT2_FLAG));
		Assert.Equal("Back", Player.Shown("Town/Shop/Back/Label"));
	}

	[Theory]
	[InlineData(F.SCRIPT4_FLAG, "Next, visit the guild.", 2)]
	[InlineData(F.SCRIPT7_FLAG, "Now look at the map.", 3)]
	[InlineData(F.SCRIPT13_FLAG, "Last, the quest board.", 1)]
	public void TutorialStepReplaysItsScriptUntilItsMenuIsPicked(F flag, string line, int menu)
	{
		Town(flag);
		// Only the SCRIPT13 case plays a script through before the A that brings its replay.
		Player.Do(flag == F.SCRIPT13_FLAG ? Script : new string[0]);
		Player.Do("A", "wait 150");
		Assert.Equal(line, Player.Shown(Line));
		Assert.False(GlobalData.IsFlag(flag));
		Player.Do(Script);
		// menu DOWNs then A pick the step's own entry. Only that sets the flag, which the replayed
		// script left unset.
		Player.Do(Enumerable.Repeat("DOWN", menu).Append("A").Append("wait 30").ToArray());
		Assert.True(GlobalData.IsFlag(flag));
	}

	[Fact]
	public void ShopBookTeachesItsRecipes()
	{
		Town();
		Player.Do("A", "wait 120", "DOWN", "A", "wait 60");
		Assert.True(GlobalData.IsLibraryFlag(2) && GlobalData.IsLibraryFlag(3));
		Assert.Equal(100, GlobalData.GetMoney());
		Assert.Equal("Thank you for your purchase!", Player.Shown("Main/Window/Panel/Message"));
	}

	[Fact]
	public void ShopBoxNeedsItsPriceAndRoomInThePresentBox()
	{
		Town();
		GlobalData.SetMoney(4999);
		// The box costs 5000: 4999 is refused, and 5000 buys box 1001 and leaves 0.
		Player.Do("A", "wait 120", "DOWN", "RIGHT", "RIGHT", "RIGHT", "A", "wait 20");
		Assert.Equal("Not enough money.", Player.Shown(Pop));
		GlobalData.SetMoney(5000);
		Player.Do("wait 60", "A", "wait 30", "A", "wait 30");
		Assert.Equal(new[] { 1001 }, GlobalData.GetPresentBoxItemId().Where(id => id > 0));
		Assert.Equal(0, GlobalData.GetMoney());
		// Fills the present box until AddPresentBoxItem reports false, so the next purchase meets
		// a full box.
		while (GlobalData.AddPresentBoxItem(1011)) { }
		Player.Do("A", "wait 20");
		Assert.Equal("The present box is full.", Player.Shown(Pop));
	}

	[Fact]
	public void QuestBoardShowsTheRecipeAndTakesAQuest()
	{
		Town(F.SCRIPT14_FLAG);
		Player.Do("DOWN", "A", "wait 120");
		Assert.True(GlobalData.IsFlag(F.SCRIPT14_FLAG));
		Player.Do(Script);
		Player.Do("DOWN", "START", "wait 10");
		Assert.True(EngineLoop.FindPath("Town/AlchemyLibrary").activeSelf);
		Player.Do("B", "wait 30", "A", "wait 30");
		Assert.Equal(1, GlobalData.GetQuest()[0]);
		Assert.Equal(5, GlobalData.GetQuestDay()[0]);
	}

	[Fact]
	public void QuestBoardOffersUntakenQuestsWithinContributionAndChecksSlotsAndRecipe()
	{
		Town();
		GlobalData.AddQuest(1, 5);
		GlobalData.SetContribution(1);
		Player.Do("DOWN", "A", "wait 120");
		// Quest 1 is already held and contribution is 1, so two cards show, with rewards 1000 and
		// 1500, and no third.
		Assert.Equal(new[] { 1000, 1500 }, new[] { 1, 2 }.Select(i => Player.Number("Town/Quest/Card" + i + "/Reward")));
		Assert.Null(Player.Shown("Town/Quest/Card3/Label"));
		Player.Do("DOWN", "A", "wait 20");
		Assert.Equal("You have not learned this recipe.", Player.Shown(Pop));
		GlobalData.AddQuest(5, 5);
		GlobalData.AddQuest(6, 5);
		// Quests 5 and 6 bring the held count to 3. The same card that hit the recipe refusal now
		// gets the limit message, so the slot count is checked first.
		Player.Do("wait 60", "A", "wait 20");
		Assert.Equal("You can hold only 3 quests.", Player.Shown(Pop));
	}

	[Fact]
	public void GuildSendsACharacterForItsFeeTimesTheDays()
	{
		Town();
		Player.Do("DOWN", "DOWN", "A", "wait 120", "DOWN", "A", "wait 30");
		Player.Do(Yes);
		GlobalData.GetCharaMap(1, out short map, out short day);
		// Character 1 goes to map 1 for 2 days, and the guild's money counter shows the same 1060
		// as GlobalData.
		Assert.Equal((1, 2), (map, day));
		Assert.Equal(1060, GlobalData.GetMoney());
		Assert.Equal(1060, Player.Number("Town/Guild/Money/Number"));
	}

	[Fact]
	public void GuildCollectsAFinishedTripAndRefusesOneItCannotPay()
	{
		Town();
		// A trip with 0 days left counts as finished: the guild hands over one or two present box
		// items and 10 exp. With 50 money, the next send is refused.
		GlobalData.SetCharaMap(1, 1, 0);
		GlobalData.SetMoney(50);
		Player.Do("DOWN", "DOWN", "A", "wait 120", "DOWN", "A", "wait 30");
		Assert.Equal("You got items!", Player.Shown("Town/ItemGet/Text"));
		Assert.InRange(Presents(), 1, 2);
		Assert.Equal(10, GlobalData.GetCharaExp(1));
		Player.Do("A", "wait 10", "RIGHT", "A", "wait 30", "A", "wait 30");
		Assert.Equal("Not enough money.", Player.Shown(Pop));
	}

	[Fact]
	public void GuildCardOfATravellingCharacterTakesNoClick()
	{
		Town();
		// Character 3 travels on map 2 with 3 days left. Clicks on its card open nothing, so B
		// leaves the guild at once.
		GlobalData.SetCharaMap(3, 2, 3);
		Player.Do("DOWN", "DOWN", "A", "wait 150", "click Town/Guild/Card3", "wait 10", "click Town/Guild/Card3", "wait 120");
		Player.Do("B", "wait 120");
		Assert.False(EngineLoop.FindPath("Town/Guild").activeSelf);
		Player.Do("A", "wait 150");
		Assert.True(EngineLoop.FindPath("Town/Guild").activeSelf);
	}

	[Fact]
	public void FirstExpeditionBringsItsThreeBoxesAndEndsTheDay()
	{
		Town(F.SCRIPT8_FLAG);
		Player.Do("DOWN", "DOWN", "DOWN", "A", "wait 120");
		Player.Do(Script);
		Player.Do(Yes);
		Player.Do("wait 200", "A", "wait 120");
		// The three boxes are the present box's only items, and the day goes from 0 to 2 before
		// the workshop is back.
		Assert.Equal(new[] { 1001, 1021, 1041 }, GlobalData.GetPresentBoxItemId().Where(id => id > 0));
		Assert.Equal(2, GlobalData.GetDay());
		Assert.NotNull(EngineLoop.FindPath("Workshop"));
	}

	[Fact]
	public void ExpeditionNeedsTheRankAndAFreshDay()
	{
		Town();
		GlobalData.SetStamina(1);
		// Stamina 1 marks the day as worked, which blocks the first map. The second map is refused
		// on rank.
		Player.Do("DOWN", "DOWN", "DOWN", "A", "wait 120", "A", "wait 20");
		Assert.Equal("You cannot explore after working today.", Player.Shown(Pop));
		Player.Do("RIGHT", "wait 60", "A", "wait 20");
		Assert.Equal("Your battle rank is too low.", Player.Shown(Pop));
	}

	[Fact]
	public void ExpeditionPastAQuestDeadlineFailsItAndFromDayTenEnds()
	{
		Town();
		// AddDay(8) puts the day at 8, and quest 1 has one day left. The expedition moves two
		// days, as in the test above, to day 10. That passes the deadline, fails the quest and
		// brings up End.
		GlobalData.AddDay(8);
		GlobalData.AddQuest(1, 1);
		Player.Do("DOWN", "DOWN", "DOWN", "A", "wait 120");
		Player.Do(Yes);
		Player.Do("wait 200", "A", "wait 10");
		Assert.Equal("A quest ran out of time. Contribution -5.", Player.Shown("Main/Window/Panel/Message"));
		Player.Do("wait 30", "A", "wait 120");
		Assert.Equal(0, GlobalData.GetQuest()[0]);
		Assert.NotNull(EngineLoop.FindPath("End"));
	}

	[Fact]
	public void BackReturnsToTheWorkshopOnTheSameDay()
	{
		Town();
		Player.Do("B", "wait 120");
		Assert.NotNull(EngineLoop.FindPath("Workshop"));
		Assert.Equal(0, GlobalData.GetDay());
	}
}
