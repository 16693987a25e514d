// GameMainScene (the workshop) as its scene file would hold it: the 8x8 item grid with the storage
// and trash cells, the cursor and item panel, the cauldron, the quest list, the present box, the
// six LD buttons, the day, level, money and stamina counters, the windows, the key-config button,
// the key icons and texts, and the story part.
using UnityEngine;
using UnityEngine.UI;

public static class GameMainSceneBuilder
{
	public static void Build()
	{
		var scene = SharedScene.Build<GameMainScene>("Workshop");
		Transform root = scene.transform;
		scene.m_changeText = new Text[14];
		scene.m_switchBtnIcon = new SwitchBtnIcon[17];
		scene.m_touchMask = Kit.Obj("TouchMask", root, false);
		scene.m_lastSaveMat = Kit.Obj("LastSaveMat", root, false);
		scene.m_oneTimeText = OneTimeText(root);

		BuildCounters(scene, root);
		var manager = BuildBoard(scene, root);
		scene.m_itemInfoMini = BuildInfo(scene, root, manager);
		scene.m_alchemyDraw = BuildCauldron(scene, root, manager);
		scene.m_questDraw = BuildQuests(scene, root, manager);
		BuildLeftButtons(scene, root, manager);

		scene.m_keyBtn = Kit.MenuButton<BaseMenuButton>("KeyBtn", root);
		scene.m_changeText[13] = Kit.Text("Label", scene.m_keyBtn.transform);
		scene.m_switchBtnIcon[16] = Kit.SwitchIcon("KeyIcon", scene.m_keyBtn.transform);
		// The Y icon that no button carries sits with the key guide.
		Transform guide = Kit.Obj("KeyGuide", root).transform;
		scene.m_switchBtnIcon[11] = Kit.SwitchIcon("Y", guide);

		BuildWindows(scene, root, manager);
		scene.m_saveLoadWindow = TitleSceneBuilder.BuildSaveLoadWindow(root, scene);
		scene.m_script = StoryBuilder.Build(root);
	}

	/// <summary>The counters at the top: day, level and exp gauge, money, stamina.</summary>
	static void BuildCounters(GameMainScene scene, Transform root)
	{
		var day = Kit.Add<DayWindow>("Day", root);
		day.m_number = Kit.Number("Number", day.transform, 2);
		day.m_maskImg = Kit.Obj("Mask", day.transform).transform;
		day.m_img = Kit.Image("Bar", day.transform, "day_bar").transform;
		scene.m_dayWindow = day;

		var lv = Kit.Add<LvGage>("Lv", root);
		lv.m_lvNum = Kit.Number("Lv", lv.transform, 2);
		lv.m_expNum = Kit.Number("Exp", lv.transform, 4);
		lv.m_expDraw = Gage(lv.transform);
		scene.m_lvGage = lv;

		scene.m_moneyDraw = Money(root);

		var stamina = Kit.Add<StaminaDraw>("Stamina", root);
		stamina.m_staminaNum = Kit.Number("Now", stamina.transform, 3);
		stamina.m_staminaMaxNum = Kit.Number("Max", stamina.transform, 3);
		stamina.m_staminaDraw = Gage(stamina.transform);
		scene.m_staminaDraw = stamina;
	}

	/// <summary>The money counter (the workshop's and the town menus').</summary>
	public static MoneyDraw Money(Transform parent)
	{
		var money = Kit.Add<MoneyDraw>("Money", parent);
		money.m_moneyNum = Kit.Number("Number", money.transform, 8);
		return money;
	}

	static GageDraw Gage(Transform parent)
	{
		var gage = Kit.Add<GageDraw>("Gage", parent);
		gage.m_mask = Kit.Obj("Mask", gage.transform).transform;
		gage.m_draw = Kit.Image("Bar", gage.m_mask, "gage").transform;
		gage.GAGE_W = 200;
		return gage;
	}

	/// <summary>
	/// The board: the grid's 64 cells under one parent, the storage and trash cells beside it (in
	/// the same cell units, below the grid's first and last column) and the cursor.
	/// </summary>
	static ItemObjectManager BuildBoard(GameMainScene scene, Transform root)
	{
		var manager = Kit.Add<ItemObjectManager>("Board", root);
		manager.m_scene = scene;
		manager.m_touchMask = scene.m_touchMask;
		manager.m_ItemObjectParent = Kit.Obj("Grid", manager.transform).transform;
		for (int y = 0; y < 8; y++)
		{
			for (int x = 0; x < 8; x++)
			{
				ItemObject cell = Cell<ItemObject>("Cell" + x + "_" + y, manager.m_ItemObjectParent, x, y);
				cell.m_mergeOkAnim = Flash(Kit.Obj("MergeOk", cell.m_moveObject), "merge_ok", "Start", 0.5f);
			}
		}
		manager.m_storageObject = Cell<StorageItemObject>("Storage", manager.transform, 0, 8);
		Kit.Image("Box", manager.m_storageObject.transform, "storage").transform.SetSiblingIndex(0);
		manager.m_trushObject = Cell<TrushItemObject>("Trash", manager.transform, 7, 8);
		manager.m_trushObject.m_backImg = Kit.Image("Back", manager.m_trushObject.transform, "trash_item").gameObject;
		manager.m_trushObject.m_backImg.SetActive(false);
		manager.m_trushObject.m_moneyDraw = scene.m_moneyDraw;
		Kit.Image("Can", manager.m_trushObject.transform, "trash").transform.SetSiblingIndex(0);

		var cursor = Kit.Add<ItemCursor>("ItemCursor", manager.transform);
		cursor.m_img = Kit.Image("Frame", cursor.transform, "cursor").gameObject;
		scene.m_itemCursor = cursor;
		scene.m_itemObjectManager = manager;
		return manager;
	}

	/// <summary>A cell at grid (x, y): the moving part holds the icon (which takes the presses) and the copy overlay; a click on the cell is its OnPointerClick.</summary>
	static T Cell<T>(string name, Transform parent, int x, int y) where T : ItemObject
	{
		T cell = Kit.Add<T>(name, parent);
		cell.m_x = x;
		cell.m_y = y;
		cell.transform.localPosition = new Vector3(-280 + 80 * x, 280 - 80 * y);
		cell.m_moveObject = Kit.Obj("Move", cell.transform).transform;
		cell.m_itemImage = Kit.Image("Icon", cell.m_moveObject);
		cell.m_itemImage.gameObject.SetActive(false);
		cell.m_event = cell.m_itemImage.gameObject.AddComponent<ItemImageEvent>();
		cell.m_duplicateItemImage = Kit.Image("Copy", cell.m_moveObject);
		cell.m_duplicateItemImage.gameObject.SetActive(false);
		Kit.Click(cell.gameObject, cell.OnPointerClick);
		return cell;
	}

	/// <summary>
	/// A clip on a trigger: an idle state, and a state of the given length that shows an image
	/// while it plays.
	/// </summary>
	static Animator Flash(GameObject go, string sprite, string trigger, float length)
	{
		GameObject target = sprite == null ? go.transform.GetChild(0).gameObject : Kit.Image("Image", go.transform, sprite).gameObject;
		target.SetActive(false);
		go.AddComponent<Kit.ClipActive>().m_target = target;
		return go.AddComponent<Animator>()
			.AddState("Idle", 1, true)
			.AddState("Play", length)
			.AddTransition(null, "Play", trigger)
			.AddTransition("Play", "Idle")
			.AddEvent("Play", 0, "OnShow", 1)
			.AddEvent("Play", 1, "OnShow", 0);
	}

	public static OneTimeText OneTimeText(Transform root)
	{
		var text = Kit.Add<OneTimeText>("OneTimeText", root);
		GameObject panel = Kit.Obj("Panel", text.transform);
		text.m_text = Kit.Text("Text", panel.transform);
		text.m_anim = Flash(text.gameObject, null, "Start", 1);
		return text;
	}

	/// <summary>
	/// The item panel. The groups that SetDraw switches for a grid item sit under Data; the
	/// return-back and storage groups sit beside it. Child i of a group is the button that the
	/// group's handler is called with (i).
	/// </summary>
	static ItemInfoMini BuildInfo(GameMainScene scene, Transform root, ItemObjectManager manager)
	{
		var info = Kit.Add<ItemInfoMini>("Info", root);
		info.m_scene = scene;
		info.m_manager = manager;
		Text[] t = scene.m_changeText;
		SwitchBtnIcon[] icon = scene.m_switchBtnIcon;
		GameObject data = Kit.Obj("Data", info.transform, false);
		info.m_data = data;
		Transform d = data.transform;
		info.m_typeText = Kit.Text("Type", d);
		info.m_itemImage = Kit.Image("Icon", d);
		info.m_duplicateItemImage = Kit.Image("Copy", d);
		info.m_lvNum = Kit.Number("Lv", d, 2);
		info.m_sellObject = Kit.Obj("Sell", d);
		info.m_sellNum = Kit.Number("Number", info.m_sellObject.transform, 7);
		info.m_expObject = Kit.Obj("Exp", d, false);
		info.m_expNum = Kit.Number("Number", info.m_expObject.transform, 4);
		info.m_infoBtn = Kit.Obj("InfoBtn", d);
		Kit.Click(info.m_infoBtn, info.OnInfoBtn);
		icon[0] = Kit.SwitchIcon("Key", info.m_infoBtn.transform);

		GameObject normal = info.m_normalButtonParent = Kit.Obj("Normal", d, false);
		t[2] = Labelled(normal, "Trash", info.OnTrush, out icon[8]);
		t[3] = Labelled(normal, "Merge", info.OnMergeBtn, out icon[1]);
		t[4] = Labelled(normal, "Storage", info.OnStorage, out icon[6]);
		t[5] = Labelled(normal, "Alchemy", info.OnAlchemy, out icon[13]);
		GameObject box = info.m_boxButtonParent = Kit.Obj("Box", d, false);
		t[6] = Labelled(box, "Trash", info.OnTrush, out icon[9]);
		t[7] = Labelled(box, "Use", info.OnUse, out icon[2]);
		t[11] = Labelled(box, "Storage", info.OnStorage, out icon[7]);
		GameObject exp = info.m_expButtonParent = Kit.Obj("ExpItem", d, false);
		t[8] = Labelled(exp, "Use", info.OnUse, out icon[10]);
		t[9] = Labelled(exp, "Merge", info.OnMergeBtn, out icon[3]);
		GameObject duplicate = info.m_duplicateButtonParent = Kit.Obj("Duplicate", d, false);
		t[10] = Labelled(duplicate, "Skip", info.OnSkip, out icon[14]);
		info.m_changeTextUse = new[] { Labelled(duplicate, "Duplicate", info.OnDuplication, out icon[15]) };
		info.m_duplicateNum = Kit.Number("Price", duplicate.transform, 7);
		GameObject back = info.m_returnBackButtonParent = Kit.Obj("ReturnBack", info.transform, false);
		t[12] = Labelled(back, "ReturnBack", info.OnTrushBox, out icon[4]);
		GameObject storage = info.m_storageButtonParent = Kit.Obj("StorageOpen", info.transform, false);
		info.m_changeStorage = new[] { Labelled(storage, "Open", info.OnStorageWindow, out icon[5]) };
		info.m_changeTextMerge = new Text[0];
		info.m_changeTextDeleteBox = new Text[0];
		info.m_changeTextCancel = new Text[0];
		info.m_changeReturnBack = new Text[0];
		return info;
	}

	/// <summary>The next button of a group (its child index is the number the handler gets), with its label and key icon.</summary>
	static Text Labelled(GameObject group, string name, System.Action<int> handler, out SwitchBtnIcon icon)
	{
		int no = group.transform.childCount;
		ButtonSelecAnim b = Kit.Button(name, group.transform, () => handler(no));
		icon = Kit.SwitchIcon("Key", b.transform);
		return Kit.Text("Label", b.transform);
	}

	/// <summary>
	/// The cauldron: three slots, the pot (a click brews), the SELECT icon that shows when all
	/// slots are full, the result image and the brew animation with its sound and end events.
	/// </summary>
	static AlchemyMove BuildCauldron(GameMainScene scene, Transform root, ItemObjectManager manager)
	{
		var cauldron = Kit.Add<AlchemyMove>("Cauldron", root);
		cauldron.transform.localPosition = new Vector3(480, 120);
		cauldron.m_scene = scene;
		cauldron.m_manager = manager;
		cauldron.m_touchMaskObject = scene.m_touchMask;
		GameObject pot = Kit.Image("Pot", cauldron.transform, "cauldron").gameObject;
		Kit.Click(pot, cauldron.OnCauldronPush);
		cauldron.m_btnIcon = scene.m_switchBtnIcon[12] = Kit.SwitchIcon("Brew", pot.transform);
		cauldron.m_alchemyItemImage = Kit.Image("Result", cauldron.transform);
		cauldron.m_alchemyItemImage.gameObject.SetActive(false);
		cauldron.m_alchemyItems = new AlchemyItem[3];
		for (int i = 0; i < 3; i++)
		{
			AlchemyItem slot = Cell<AlchemyItem>("Slot" + (i + 1), cauldron.transform, 0, 0);
			slot.transform.localPosition = new Vector3(-80 + 80 * i, -120);
			slot.m_cursor = Kit.Image("Cursor", slot.transform, "cursor").gameObject;
			slot.m_cursor.SetActive(false);
			cauldron.m_alchemyItems[i] = slot;
		}
		cauldron.m_anim = cauldron.gameObject.AddComponent<Animator>().AddState("Idle", 1, true);
		string[] states = { "Success", "Fail" };
		string[] se = { "OnAlchemySuccessSE", "OnAlchemyErrorSE" };
		for (int i = 0; i < 2; i++)
		{
			cauldron.m_anim.AddState(states[i], 2)
				.AddTransition("Idle", states[i], "Start", i + 1)
				.AddTransition(states[i], "Idle", "Start", 0)
				.AddEvent(states[i], 0, "OnAlchemyStartSE")
				.AddEvent(states[i], 0.5f, se[i])
				.AddEvent(states[i], 1, "OnAnimEnd");
		}
		return cauldron;
	}

	/// <summary>The three quest panels: days left, reward, product, three materials (a click selects one) and the clear button.</summary>
	static QuestDraw BuildQuests(GameMainScene scene, Transform root, ItemObjectManager manager)
	{
		var quests = Kit.Add<QuestDraw>("Quests", root);
		quests.transform.localPosition = new Vector3(-500, 160);
		quests.m_scene = scene;
		quests.m_manager = manager;
		quests.m_questOne = new QuestOne[3];
		for (int i = 0; i < 3; i++)
		{
			var q = Kit.Add<QuestOne>("Quest" + (i + 1), quests.transform);
			Transform d = (q.m_dataObject = Kit.Obj("Data", q.transform, false)).transform;
			q.m_dayNum = Kit.Number("Day", d, 2);
			q.m_moneyNum = Kit.Number("Reward", d, 7);
			q.m_alchemyItemIcon = Kit.Image("Product", d);
			q.m_questClearIcon = Kit.Image("ClearIcon", d, "quest_clear").gameObject;
			q.m_itemIcon = new Image[3];
			q.m_itemCursor = new GameObject[3];
			q.m_upIcon = new GameObject[3];
			q.m_clearIcon = new GameObject[3];
			for (int j = 0; j < 3; j++)
			{
				GameObject item = Kit.Obj("Item" + (j + 1), d);
				int no = j;
				Kit.Click(item, () => q.OnClick(no));
				q.m_itemIcon[j] = Kit.Image("Icon", item.transform);
				q.m_itemCursor[j] = Kit.Image("Cursor", item.transform, "cursor").gameObject;
				q.m_itemCursor[j].SetActive(false);
				q.m_upIcon[j] = Kit.Image("Up", item.transform, "up").gameObject;
				q.m_clearIcon[j] = Kit.Image("Have", item.transform, "have").gameObject;
			}
			q.m_clearBtn = Kit.Button("ClearBtn", d, () => q.OnClick(-1));
			q.m_clearText = Kit.Text("Label", q.m_clearBtn.transform);
			q.transform.localPosition = new Vector3(0, -110 * i);
			quests.m_questOne[i] = q;
		}
		return quests;
	}

	/// <summary>The present box and the six LD buttons (m_no = index: town, bed, save, load, library, crafted store).</summary>
	static void BuildLeftButtons(GameMainScene scene, Transform root, ItemObjectManager manager)
	{
		var box = Kit.Add<PresentBox>("PresentBox", root);
		box.transform.localPosition = new Vector3(-500, -300);
		box.m_anim = Kit.SelectAnim(box.gameObject);
		box.m_boxImg = Kit.Image("Box", box.transform, "present_box").gameObject;
		box.m_noBoxImg = Kit.Image("NoBox", box.transform, "present_box_empty").gameObject;
		box.m_manager = manager;
		box.m_scene = scene;
		Kit.Click(box.gameObject, box.OnPush);
		scene.m_presentBox = box;

		string[] names = { "Town", "Bed", "Save", "Load", "Library", "CraftedStore" };
		scene.m_ldButton = new LDButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			var ld = Kit.Add<LDButton>(names[i], root);
			ld.m_no = i;
			ld.transform.localPosition = i < 4 ? new Vector3(-560 + 120 * (i % 2), -140 - 60 * (i / 2)) : new Vector3(420 + 120 * (i - 4), -240);
			ld.m_scene = scene;
			ld.m_anim = Kit.SelectAnim(ld.gameObject);
			Kit.Image("Image", ld.transform, "ld_" + names[i].ToLowerInvariant());
			Kit.Click(ld.gameObject, ld.OnPush);
			scene.m_ldButton[i] = ld;
		}
		scene.m_changeText[0] = Kit.Text("Label", scene.m_ldButton[2].transform);
		scene.m_changeText[1] = Kit.Text("Label", scene.m_ldButton[3].transform);
	}

	/// <summary>The windows that the workshop opens; each starts hidden.</summary>
	static void BuildWindows(GameMainScene scene, Transform root, ItemObjectManager manager)
	{
		var storage = Kit.Add<StorageWindow>("StorageWindow", root, false);
		storage.m_manager = manager;
		storage.m_storageItemObject = manager.m_storageObject.transform;
		storage.m_timeText = scene.m_oneTimeText;
		storage.m_storageItemParent = Kit.Obj("Slots", storage.transform).transform;
		// Ten columns of eight rows: as many slots as the save data keeps.
		for (int i = 0; i < 80; i++)
		{
			var slot = Kit.Add<StorageItem>("Slot" + (i + 1), storage.m_storageItemParent);
			slot.m_itemImage = Kit.Image("Icon", slot.transform);
			slot.m_duplicateItemImage = Kit.Image("Copy", slot.transform);
			slot.m_addImg = Kit.Image("Add", slot.transform, "storage_add").gameObject;
			slot.m_sellNum = Kit.Number("Price", slot.m_addImg.transform, 7);
			Kit.Click(slot.gameObject, slot.OnPush);
		}
		storage.m_selectCursor = Kit.Image("Cursor", storage.transform, "cursor").gameObject;
		storage.m_backBtn = Kit.Button("Back", storage.transform, () => storage.OnPush(-1));
		scene.m_storageWindow = storage;
		AlchemyLibraryWindow recipe = RecipeWindow(root, scene.m_touchMask);
		scene.m_alchemyLibraryWindow = recipe;
		scene.m_itemLibraryWindow = recipe.m_itemLibraryWindow;
		scene.m_itemBoxLibraryWindow = recipe.m_itemLibraryWindow.m_itemBoxLibraryWindow;
		BuildLibraryAndStores(scene, root, recipe);
	}

	/// <summary>The recipe window (the workshop's library and the quest board's START) with the item and box windows that it opens; each starts hidden.</summary>
	public static AlchemyLibraryWindow RecipeWindow(Transform root, GameObject touchMask)
	{
		var item = Kit.Add<ItemLibraryWindow>("ItemLibrary", root, false);
		item.m_kindText = Kit.Text("Kind", item.transform);
		item.m_itemImg = Kit.Image("Icon", item.transform);
		item.m_duplicateItemImage = Kit.Image("Copy", item.transform);
		item.m_lvNum = Kit.Number("Lv", item.transform, 2);
		item.m_itemParent = Kit.Obj("Levels", item.transform).transform;
		// One cell per level 1..16: child 1 is the item's image.
		for (int i = 0; i < 16; i++)
		{
			GameObject level = Kit.Obj("Lv" + (i + 1), item.m_itemParent);
			Kit.Image("Frame", level.transform, "level_frame");
			Kit.Image("Icon", level.transform);
		}
		item.m_appearanceBtn = Kit.Button("Appearance", item.transform, item.OnAppearanceBtn);
		item.m_btnText = Kit.Text("Label", item.m_appearanceBtn.transform);
		item.m_backBtn = Kit.Button("Back", item.transform, item.OnBackBtn);
		// Its own mask, a hidden object inside the window as a scene file holds it; the scene's mask stays the recipe window's.
		item.m_touchMask = Kit.Obj("TouchMask", item.transform, false);
		var box = Kit.Add<ItemBoxLibraryWindow>("ItemBoxLibrary", root, false);
		box.m_drawParent = new GameObject[5];
		for (int i = 0; i < 5; i++)
		{
			box.m_drawParent[i] = Kit.Image("Box" + (i + 1), box.transform, "box_list" + (i + 1)).gameObject;
		}
		Kit.Click(Kit.Obj("Back", box.transform), box.OnBackBtn);
		item.m_itemBoxLibraryWindow = box;

		var recipe = Kit.Add<AlchemyLibraryWindow>("AlchemyLibrary", root, false);
		recipe.m_alchemyItemIcon = Kit.Image("Product", recipe.transform);
		recipe.m_moneyNum = Kit.Number("Sell", recipe.transform, 7);
		recipe.m_itemIcon = new Image[3];
		recipe.m_itemCursor = new GameObject[3];
		recipe.m_upIcon = new GameObject[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject material = Kit.Obj("Material" + (i + 1), recipe.transform);
			int no = i;
			Kit.Click(material, () => recipe.OnClick(no));
			recipe.m_itemIcon[i] = Kit.Image("Icon", material.transform);
			recipe.m_itemCursor[i] = Kit.Image("Cursor", material.transform, "cursor").gameObject;
			recipe.m_upIcon[i] = Kit.Image("Up", material.transform, "up").gameObject;
		}
		recipe.m_backBtn = Kit.Button("Back", recipe.transform, recipe.OnClickBack);
		recipe.m_itemLibraryWindow = item;
		recipe.m_touchMask = touchMask;
		return recipe;
	}

	/// <summary>The recipe library, the crafted store and the quest-clear window; each starts hidden.</summary>
	static void BuildLibraryAndStores(GameMainScene scene, Transform root, AlchemyLibraryWindow recipe)
	{
		var library = Kit.Add<LibraryWindow>("RecipeLibrary", root, false);
		library.m_itemParent = Kit.Obj("Recipes", library.transform).transform;
		// One cell per recipe of the data (AlchemyData ids 1..6), nine to a row.
		for (int i = 0; i < 6; i++)
		{
			var cell = Kit.Add<LibraryItem>("Recipe" + (i + 1), library.m_itemParent);
			cell.m_itemImg = Kit.Image("Icon", cell.transform);
			cell.m_question = Kit.Image("Question", cell.transform, "question").gameObject;
			cell.m_cursor = Kit.Image("Cursor", cell.transform, "cursor").gameObject;
			Kit.Click(cell.gameObject, cell.OnPush);
		}
		library.m_backBtn = Kit.Button("Back", library.transform, () => library.OnPush(-1));
		library.m_alchemyLibraryWindow = recipe;
		scene.m_libraryWindow = library;

		var crafted = Kit.Add<SynthesisiStorageWindow>("CraftedStoreWindow", root, false);
		crafted.m_itemImage = new Image[6];
		for (int i = 0; i < 6; i++)
		{
			GameObject cell = Kit.Obj("Item" + (i + 1), crafted.transform);
			crafted.m_itemImage[i] = Kit.Image("Icon", cell.transform);
			int no = i;
			Kit.Click(cell, () => crafted.OnSelect(no));
		}
		crafted.m_cursor = Kit.Image("Cursor", crafted.transform, "cursor").gameObject;
		crafted.m_sellBtn = Kit.Button("Sell", crafted.transform, crafted.OnSellBtn);
		crafted.m_sellText = Kit.Text("Label", crafted.m_sellBtn.transform);
		crafted.m_backBtn = Kit.Button("Back", crafted.transform, crafted.OnBack);
		scene.m_alchemyStorageWindow = crafted;

		var clear = Kit.Add<AlchemyClearWindow>("QuestClear", root, false);
		clear.m_text = Kit.Text("Text", clear.transform);
		clear.m_itemImg = Kit.Image("Product", clear.transform);
		clear.m_coin = Kit.Number("Coin", clear.transform, 7);
		Kit.Click(clear.gameObject, clear.OnBack);
		scene.m_alchemyClearWindow = clear;
	}
}
