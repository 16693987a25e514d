/*
 * Exercises the grid's item rules: merging, swapping, boxes, cards, exp items, coins, the trash,
 * storage, the present box and the libraries. Each test seeds a new game through Workshop and lets
 * Open pass 200 frames before its commands. It then reads results through Item, Count, Icon and
 * GlobalData. Cell indices run row by row over 8 columns, index = y * 8 + x, so 5 is Cell5_0, 56
 * is Cell0_7 and 63 is Cell7_7.
 */
using UnityEngine;
using Xunit;

[Collection("loop")]
public class ItemTests
{
	const string Grid = "Workshop/Board/Grid/";

	/// <summary>
	/// A new game whose grid holds the given (cell, id, num) triples, set through GlobalData after
	/// the title resets the save; the opening script and the first-pair and first-merge scripts count as seen.
	/// </summary>
	static void Workshop(params int[] cells)
	{
		Player.Boot();
		Player.Do("wait 600", "A", "wait 30");
		foreach (GlobalData.FLAG_ID f in new[] { GlobalData.FLAG_ID.SCRIPT1_FLAG, GlobalData.FLAG_ID.SCRIPT10_FLAG, GlobalData.FLAG_ID.SCRIPT11_FLAG })
		{
			GlobalData.SetFlag(f);
		}
		for (int i = 0; i < cells.Length; i += 3)
		{
			// Each triple is (cell, id, num); for example 0, 3000, 42 puts a card numbered 42 in
			// Cell0_0.
			GlobalData.GetItemId()[cells[i]] = cells[i + 1];
			GlobalData.GetItemNum()[cells[i]] = cells[i + 2];
		}
	}

	static void Open(params string[] commands)
	{
		Player.Do("wait 200");
		Player.Do(commands);
	}

	static int Item(int x, int y) { return EngineLoop.FindPath(Grid + "Cell" + x + "_" + y).GetComponent<ItemObject>().GetItemId(); }

	static int Count(int id) { return EngineLoop.FindPath("Workshop/Board").GetComponent<ItemObjectManager>().GetItemIdCount(id); }

	/// <summary>
	/// Returns the sprite name, or null when the object is hidden anywhere up its hierarchy, so an
	/// emptied slot asserts as null.
	/// </summary>
	static string Icon(string path) { GameObject go = EngineLoop.FindPath(path); return go.activeInHierarchy ? go.GetComponent<UnityEngine.UI.Image>().sprite.name : null; }

	[Fact]
	public void AMovesAnItemOntoItsTwinAndTheyBecomeTheNextLevel()
	{
		// A on Cell0_0 finds the twin 41 in Cell5_0. The merged 42 lands on the cursor's cell and
		// the other cell empties.
		Workshop(0, 41, 0, 5, 41, 0);
		Open("A", "wait 60");
		Assert.Equal(42, Item(0, 0));
		Assert.Equal(0, Item(5, 0));
		Assert.Equal(0, Count(41));
	}

	[Fact]
	public void DragMergesTwinsAndSwapsOtherOrMaxLevelItems()
	{
		Workshop(0, 41, 0, 1, 41, 0, 2, 1001, 0, 3, 2001, 0, 4, 56, 0, 5, 56, 0);
		Open("drag " + Grid + "Cell0_0/Move/Icon " + Grid + "Cell1_0", "wait 30",
			"drag " + Grid + "Cell2_0/Move/Icon " + Grid + "Cell3_0", "wait 30",
			"drag " + Grid + "Cell4_0/Move/Icon " + Grid + "Cell5_0", "wait 30");
		// The 41 dragged onto the other 41 merges into 42 at the target. 1001 with 2001, and 56
		// with 56, swap places. No 57 appears, so 56 goes no higher.
		Assert.Equal(new[] { 42, 2001, 1001, 56, 56 }, new[] { Item(1, 0), Item(2, 0), Item(3, 0), Item(4, 0), Item(5, 0) });
		Assert.Equal(0, Count(41) + Count(57));
	}

	[Fact]
	public void MergeFromLevelFourAddsAnExpItemButExpItemsMergeWithoutBonus()
	{
		Workshop(0, 44, 0, 7, 44, 0, 63, 2001, 0, 56, 2001, 0);
		Open("A", "wait 60");
		Assert.Equal(45, Item(0, 0));
		Assert.Equal(3, Count(2001));
		int cards = Count(3000);
		// Seven DOWNs reach Cell0_7, whose 2001 merges with the one in Cell7_7 into 2002. That
		// drops 2001 from 3 (two seeded plus the 44 merge's bonus) to 1, and the card count is
		// unchanged.
		Open("DOWN", "DOWN", "DOWN", "DOWN", "DOWN", "DOWN", "DOWN", "A", "wait 60");
		Assert.Equal(2002, Item(0, 7));
		Assert.Equal(1, Count(2001));
		Assert.Equal(cards, Count(3000));
	}

	[Fact]
	public void UsingAnExpItemAddsExpAndACoinAddsMoney()
	{
		Workshop(0, 2004, 0, 1, 2104, 0);
		Open("Y", "wait 60", "RIGHT", "Y", "wait 60");
		// The exp item 2004 gives 25 exp, and the coin 2104 lifts money from the new game's 1000
		// to 1300.
		Assert.Equal(25, GlobalData.GetExp());
		Assert.Equal(1300, GlobalData.GetMoney());
		Assert.Equal(0, Count(2004) + Count(2104));
	}

	[Fact]
	public void FirstWaterAndEggBoxesGiveTheFirstItemAndUseStamina()
	{
		Workshop(0, 1021, 0, 7, 1041, 0);
		Open("A", "wait 60", "RIGHT", "RIGHT", "RIGHT", "RIGHT", "RIGHT", "RIGHT", "RIGHT", "A", "wait 60");
		Assert.Equal(141, Item(1, 0));
		Assert.Equal(241, Item(6, 0));
		Assert.True(GlobalData.IsFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_WATER) && GlobalData.IsFlag(GlobalData.FLAG_ID.FIRST_BOX_FLAG_EGG));
		// Stamina counts work done: these two first boxes bring it to 2. In the next test, 18 plus
		// two draws reaches 20, and the next box is refused.
		Assert.Equal(2, GlobalData.GetStamina());
	}

	[Fact]
	public void ABoxGoesAfterCntDrawsAndNoneOpensWithoutStamina()
	{
		// The box 1001 has num 2: two draws each give a 41, and then the box leaves Cell0_0.
		Workshop(0, 1001, 2, 2, 1011, 0);
		GlobalData.SetStamina(18);
		Open("A", "wait 60", "A", "wait 60");
		Assert.Equal(0, Item(0, 0));
		Assert.Equal(2, Count(41));
		Assert.Equal(20, GlobalData.GetStamina());
		Player.Do("RIGHT", "RIGHT", "A", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_NO_STAMINA"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Assert.Equal(1011, Item(2, 0));
		Assert.Equal(2, Count(41));
	}

	[Fact]
	public void ADuplicateCardIsPaidIntoItsItemOrTurnedIntoACoin()
	{
		Workshop(0, 3000, 42, 1, 3000, 56);
		Open("X", "wait 60", "RIGHT", "Y", "wait 60");
		Assert.Equal(42, Item(0, 0));
		// The card numbered 42 turns into item 42 in place. The one numbered 56 becomes coin 2101
		// instead, and money stays at 1000.
		Assert.Equal(1000, GlobalData.GetMoney());
		Assert.Equal(2101, Item(1, 0));
	}

	[Fact]
	public void TrashSellsShowsTheLastItemAndABuysItBack()
	{
		Workshop(0, 41, 0, 1, 1001, 0);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
		Open("Y", "wait 60", "RIGHT", "Y", "wait 60");
		// The two sales add 605 to 1000 (the next test shows 1001 alone brings 600). Buying the
		// last item back costs 500, leaving 1105, and the item returns at Cell7_7.
		Assert.Equal(1605, GlobalData.GetMoney());
		Assert.Equal("Item1001", Icon("Workshop/Board/Trash/Move/Icon"));
		Player.Do("click Workshop/Board/Trash", "A", "wait 60");
		Assert.Equal(1001, Item(7, 7));
		Assert.Equal(1105, GlobalData.GetMoney());
		Assert.Null(Icon("Workshop/Board/Trash/Move/Icon"));
	}

	[Fact]
	public void TrashRefusesBeforeScript14AndItemsWithoutPriceAndBuyBackNeedsTheMoney()
	{
		Workshop(0, 41, 0, 1, 2001, 0, 2, 1001, 0);
		Open("Y", "wait 60");
		Assert.Equal(41, Item(0, 0));
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
		// The dragged 2001 has no price and stays put. The click selects Cell2_0, so Y sells its
		// 1001 for 600. With 499 money, the 500 buy-back below is refused.
		Player.Do("drag " + Grid + "Cell1_0/Move/Icon Workshop/Board/Trash", "wait 60", "click " + Grid + "Cell2_0/Move/Icon", "wait 5", "Y", "wait 60");
		Assert.Equal(2001, Item(1, 0));
		Assert.Equal(1600, GlobalData.GetMoney());
		GlobalData.SetMoney(499);
		Player.Do("click Workshop/Board/Trash", "A", "wait 60");
		Assert.Equal(0, Count(1001));
		Assert.Equal(499, GlobalData.GetMoney());
	}

	[Fact]
	public void XStoresAnItemAndTheStorageWindowGivesItBack()
	{
		Workshop(0, 41, 0);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
		GlobalData.GetStorageItemId()[0] = 3000;
		GlobalData.GetStorageItemNum()[0] = 42;
		Open("X", "wait 60", "click Workshop/Board/Storage", "A", "wait 30");
		Assert.Equal(0, Item(0, 0));
		Assert.Equal("Item0041", Icon("Workshop/StorageWindow/Slots/Slot2/Icon"));
		Player.Do("A", "wait 60");
		Assert.Equal(3000, Item(0, 7));
		Assert.Null(Icon("Workshop/StorageWindow/Slots/Slot1/Icon"));
		Assert.Null(Icon("Workshop/StorageWindow/Slots/Slot1/Copy"));
	}

	[Fact]
	public void FullStorageRefusesAndSlotsCostDoubleFrom2000()
	{
		Workshop(0, 41, 0);
		GlobalData.SetFlag(GlobalData.FLAG_ID.SCRIPT14_FLAG);
		for (int i = 0; i < 10; i++)
		{
			GlobalData.GetStorageItemId()[i] = 91;
		}
		GlobalData.SetMoney(7000);
		Open("X", "wait 60");
		Assert.Equal(GlobalData.GetStringData("ST_STORAGE_MAX"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Assert.Equal(41, Item(0, 0));
		// Money falls from 7000 to 1000 while the maximum goes from 10 to 12, so 6000 was paid for
		// two slots. That fits 2000 doubled to 4000. A third slot at that rate would cost 8000,
		// more than is left.
		Player.Do("click Workshop/Board/Storage", "A", "wait 30", "DOWN", "A", "wait 30", "RIGHT", "A", "wait 30");
		Assert.Equal(12, GlobalData.GetStorageMax());
		Assert.Equal(1000, GlobalData.GetMoney());
		Player.Do("RIGHT", "A", "wait 30");
		Assert.Equal(GlobalData.GetStringData("ST_GUILD_MAP_NG"), Player.Shown("Workshop/OneTimeText/Panel/Text"));
		Assert.Equal(12, GlobalData.GetStorageMax());
	}

	[Fact]
	public void ThePresentBoxGivesItsFirstItemAndPlaysScript10TheFirstTime()
	{
		Workshop();
		GlobalData.AddPresentBoxItem(91);
		GlobalData.AddPresentBoxItem(92);
		Open("LEFT", "A", "wait 60");
		Assert.Equal(91, Item(0, 7));
		Assert.Equal(0, Count(92));
		Assert.True(GlobalData.IsFlag(GlobalData.FLAG_ID.SCRIPT9_FLAG));
		Assert.NotNull(Player.Shown("Workshop/Story/Script/Window/Name"));
	}

	[Fact]
	public void StartOpensTheItemLibraryAndTheBoxLibrary()
	{
		Workshop(0, 41, 0, 1, 1011, 0);
		Open("START", "wait 30");
		Assert.Equal("Herb", Player.Shown("Workshop/ItemLibrary/Kind"));
		// The library opens on the kind of the 41 under the cursor. Its level 16 shows item 56,
		// the top level the swap test found.
		Assert.Equal("Item0056", Icon("Workshop/ItemLibrary/Levels/Lv16/Icon"));
		Player.Do("A", "wait 30");
		Assert.Equal("box_list1", Icon("Workshop/ItemBoxLibrary/Box1"));
		// After both windows close, the cursor moves onto the 1011 box, so START now opens only
		// the box library, showing its second box.
		Player.Do("B", "wait 10", "B", "wait 30", "RIGHT", "START", "wait 30");
		Assert.False(EngineLoop.FindPath("Workshop/ItemLibrary").activeSelf);
		Assert.Equal("box_list2", Icon("Workshop/ItemBoxLibrary/Box2"));
		Assert.Null(Icon("Workshop/ItemBoxLibrary/Box1"));
	}

	[Fact]
	public void LeftOnAnExpItemKeepsTheCursorOffItsHiddenFoundInBoxButtonSoAGoesBack()
	{
		Workshop(0, 2001, 0);
		Open("START", "wait 30");
		int from = EngineLoop.Reported.Count;
		Player.Do("LEFT", "A", "wait 60");
		Assert.False(EngineLoop.FindPath("Workshop/ItemLibrary").activeSelf);
		Assert.Contains("[sound] GLOBAL_SE_CANCEL_NO", EngineLoop.Reported.GetRange(from, EngineLoop.Reported.Count - from));
		Player.Do("START", "wait 30");
		Assert.True(EngineLoop.FindPath("Workshop/ItemLibrary").activeSelf);
	}
}
