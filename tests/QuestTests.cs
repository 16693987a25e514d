/*
 * Drives the workshop quest card's button. With the product in the crafted store, the button
 * clears the quest. Without it, the button offers to give the quest up.
 */
using UnityEngine;
using Xunit;

[Collection("loop")]
public class QuestTests
{
	const string Quest = "Workshop/Quests/Quest1/Data";

	/// <summary>From the grid to the first quest's button (the present box, up to the quest, left), pushed.</summary>
	static readonly string[] PushTheQuestButton = { "L", "UP", "LEFT", "A", "wait 30" };

	[Fact]
	public void AProductInTheCraftedStoreClearsTheQuestAndYesTakesItAgain()
	{
		CauldronTests.Workshop(() =>
		{
			GlobalData.AddQuest(1, 3);
			GlobalData.GetSynthesisItemId()[0] = 1;
		});
		int money = GlobalData.GetMoney();
		Player.Do(PushTheQuestButton);
		// Clearing quest 1 pays 600 and adds 1 contribution. Yes on the repeat prompt takes quest
		// 1 again with 5 days.
		Assert.Equal(money + 600, GlobalData.GetMoney());
		Assert.Equal(1, GlobalData.GetContribution());
		Assert.Equal(0, GlobalData.GetQuest()[0]);
		Assert.Equal("Quest complete!", Player.Shown("Workshop/QuestClear/Text"));
		Player.Do("A", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_QUEST_RENZOKU"), Player.Shown("Main/Window/Panel/Message"));
		Player.Do("A", "wait 30");
		Assert.Equal(new[] { 1, 5 }, new[] { GlobalData.GetQuest()[0], GlobalData.GetQuestDay()[0] });
		Assert.Equal(5, Player.Number(Quest + "/Day"));
	}

	[Fact]
	public void WithoutTheProductTheQuestButtonOffersToGiveItUpForFiveContribution()
	{
		CauldronTests.Workshop(() =>
		{
			GlobalData.AddQuest(2, 4);
			GlobalData.SetContribution(7);
		}, 42);
		// Quest 2, seeded with 4 days, shows reward 1000, and only its first requested item shows
		// as held.
		Assert.Equal(new[] { 4, 1000 }, new[] { Player.Number(Quest + "/Day"), Player.Number(Quest + "/Reward") });
		Assert.True(EngineLoop.FindPath(Quest + "/Item1/Have").activeSelf);
		Assert.False(EngineLoop.FindPath(Quest + "/Item2/Have").activeSelf);
		Player.Do(PushTheQuestButton);
		Assert.Equal(GlobalData.GetStringData("ST_QUEST_CANCEL"), Player.Shown("Main/Window/Panel/Message"));
		Player.Do("A", "wait 30");
		// Giving up costs 5 contribution (7 to 2), empties slot 0 and hides the card.
		Assert.Equal(2, GlobalData.GetContribution());
		Assert.Equal(0, GlobalData.GetQuest()[0]);
		Assert.False(EngineLoop.FindPath(Quest).activeSelf);
	}
}
