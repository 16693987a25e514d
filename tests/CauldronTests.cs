/*
 * Drives the workshop through the stub engine with scripted commands and checks the cauldron:
 * moving grid items into its slots and back, brewing, refusing when the crafted store is full,
 * selling, the library windows and the recipe check. Every test but the last starts through
 * Workshop, which resets the save, sets three script flags and the first grid items, runs setup,
 * then loads GameMainScene.
 */
using System;
using UnityEngine;
using Xunit;

/// <summary>
/// xUnit runs the tests of one collection one at a time; these all drive the static EngineLoop and
/// GlobalData.
/// </summary>
[Collection("loop")]
public class CauldronTests
{
	/// <summary>
	/// The workshop of a game past the town's quest board (scripts 1, 2 and 14 seen), with the
	/// items in the grid's first cells and what setup sets; the cursor is on cell (0,0).
	/// </summary>
	internal static void Workshop(Action setup, params int[] items)
	{
		Player.Boot();
		GlobalData.ResetSaveData();
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT1_FLAG);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT2_FLAG);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
		// Fills the grid's ids from the first cell on; with no ids nothing changes, and more ids
		// than the array holds make CopyTo throw.
		items.CopyTo(GlobalData.GetItemId(), 0);
		setup?.Invoke();
		EngineLoop.LoadScene("GameMainScene");
		Player.Do("wait 60");
	}

	static T Get<T>(string path) { return EngineLoop.FindPath("Workshop/" + path).GetComponent<T>(); }

	static int Slot(int no) { return Get<AlchemyMove>("Cauldron").GetAlchemyItem(no).GetItemId(); }

	/// <summary>
	/// From cell (0,0), R2 puts the cell's item into a slot and RIGHT steps on, so the first three
	/// cells fill the three slots.
	/// </summary>
	static readonly string[] IntoTheCauldron = { "R2", "wait 30", "RIGHT", "R2", "wait 30", "RIGHT", "R2", "wait 30" };

	[Fact]
	public void R2PutsAnItemIntoAFreeSlotAndAOnTheSlotGivesItBack()
	{
		Workshop(null, 41, 141);
		Player.Do("RIGHT", "R2", "wait 30");
		Assert.Equal(new[] { 141, 0 }, new[] { Slot(0), Slot(1) });
		Player.Do("R", "A", "wait 30");
		Assert.Equal(0, Slot(0));
		Assert.Equal(141, Get<ItemObjectManager>("Board").GetItemObject(7, 4).GetItemId());
	}

	[Fact]
	public void SelectBrewsTheRecipeIntoTheCraftedStoreAndShowsIt()
	{
		Workshop(null, 43, 91, 142);
		Player.Do(IntoTheCauldron);
		Player.Do("SELECT", "wait 200");
		Assert.Equal(new[] { 2 }, Get<ItemObjectManager>("Board").GetAlchemyStorage());
		Assert.True(GlobalData.IsLibraryFlag(2));
		Assert.Equal(0, Slot(2));
		Assert.Equal(700, Player.Number("Workshop/AlchemyLibrary/Sell"));
	}

	[Fact]
	public void AMixOfNoRecipeIsUsedUpAndMakesNothing()
	{
		// This is recipe 1's mix from the last test with 42 in place of 241; no recipe matches, so
		// the items are used up and nothing is stored.
		Workshop(null, 41, 141, 42);
		Player.Do(IntoTheCauldron);
		Player.Do("SELECT", "wait 200");
		Assert.Empty(Get<ItemObjectManager>("Board").GetAlchemyStorage());
		Assert.Equal(0, Slot(0));
		Assert.False(EngineLoop.FindPath("Workshop/AlchemyLibrary").activeSelf);
	}

	[Fact]
	public void BrewWaitsForThreeItemsAndRefusesWhenTheCraftedStoreIsFull()
	{
		Workshop(() => Array.Fill(GlobalData.GetSynthesisItemId(), 1), 41, 141, 241);
		Player.Do("R2", "wait 30", "RIGHT", "R2", "wait 30", "SELECT", "wait 30");
		Assert.Null(Player.Shown("Workshop/OneTimeText/Panel/Text"));
		// Slot 2 now holds 241, which completes 41, 141, 241, the mix CheckAlcemy maps to recipe
		// 1; the full store still refuses the brew.
		Player.Do("RIGHT", "R2", "wait 30", "SELECT", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_ALCHEMY_NG"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Assert.Equal(241, Slot(2));
		Assert.Equal(6, Get<ItemObjectManager>("Board").GetAlchemyStorage().Count);
	}

	[Fact]
	public void TheCraftedStoreSellsAProductForItsPrice()
	{
		Workshop(() => GlobalData.GetSynthesisItemId()[0] = 3);
		int money = GlobalData.GetMoney();
		Player.Do("R", "DOWN", "A", "wait 30", "Y", "wait 30");
		Assert.Equal(money + 1000, GlobalData.GetMoney());
		Assert.Empty(Get<ItemObjectManager>("Board").GetAlchemyStorage());
	}

	[Fact]
	public void TheRecipeLibraryOpensALearnedRecipeItsIngredientAndItsBoxesAndBBacksOut()
	{
		Workshop(null);
		Player.Do("R", "DOWN", "RIGHT", "A", "wait 30");
		Assert.False(EngineLoop.FindPath("Workshop/RecipeLibrary/Recipes/Recipe1/Question").activeSelf);
		Assert.True(EngineLoop.FindPath("Workshop/RecipeLibrary/Recipes/Recipe2/Question").activeSelf);
		Player.Do("A", "wait 10", "A", "wait 10");
		Assert.Equal("Herb", Player.Shown("Workshop/ItemLibrary/Kind"));
		Player.Do("A", "wait 30");
		Assert.True(EngineLoop.FindPath("Workshop/ItemBoxLibrary/Box1").activeInHierarchy);
		// Each B closes the newest open window, so the list runs from the last window opened to
		// the first.
		string[] windows = { "ItemBoxLibrary", "ItemLibrary", "AlchemyLibrary", "RecipeLibrary" };
		foreach (string window in windows)
		{
			Player.Do("B", "wait 30");
			Assert.False(EngineLoop.FindPath("Workshop/" + window).activeSelf);
		}
	}

	[Fact]
	public void RecipesMatchExactItemsAndKindsAtOrAboveTheirLevelInAnyOrder()
	{
		Player.Boot();
		Player.Do("wait 60");
		// The first two mixes share no id, yet both give recipe 1; putting 45 in place of 44 turns
		// recipe 4 into no match (0).
		Assert.Equal(1, GlobalFileData.CheckAlcemy(41, 141, 241));
		Assert.Equal(1, GlobalFileData.CheckAlcemy(256, 42, 143));
		Assert.Equal(0, GlobalFileData.CheckAlcemy(41, 91, 141));
		Assert.Equal(4, GlobalFileData.CheckAlcemy(44, 92, 191));
		Assert.Equal(0, GlobalFileData.CheckAlcemy(45, 92, 191));
	}
}
