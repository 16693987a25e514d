// MainMenuScene (the town) as its scene file would hold it: the menu of five buttons (shop, quest
// board, guild, map, back), the shop with its eight cards, the quest board with six cards and the
// recipe window, the guild with six character cards, the map menu with its map window (shared by
// the guild and the player's own trip), the item-get window, the pop-up text and the story part.
// Each menu starts hidden; the scene shows the one picked.
using UnityEngine;
using UnityEngine.UI;

public static class MainMenuSceneBuilder
{
	const int Maps = 3;
	const int Ranks = 4;

	public static void Build()
	{
		var scene = SharedScene.Build<MainMenuScene>("Town");
		Transform root = scene.transform;
		scene.m_touchMask = Kit.Obj("TouchMask", root, false);

		var select = Kit.Add<MainMenuSelect>("Menu", root);
		string[] names = { "Shop", "Quest", "Guild", "Map", "Back" };
		select.m_btn = new MainMenuButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			select.m_btn[i] = Labelled(names[i], select.transform);
		}
		scene.m_menuSelect = select;

		OneTimeText oneTime = GameMainSceneBuilder.OneTimeText(root);
		scene.m_shopMenu = BuildShop(scene, root, oneTime);
		scene.m_questMenu = BuildQuest(scene, root, oneTime);
		scene.m_mapMenu = BuildMap(scene, root, oneTime);
		scene.m_itemGetWindowMat = Kit.Image("ItemGetMat", root, "item_get_mat").gameObject;
		scene.m_itemGetWindowMat.SetActive(false);
		scene.m_itemGetWindow = BuildItemGet(root);
		scene.m_guildMenu = BuildGuild(scene, root, oneTime);
		scene.m_script = StoryBuilder.Build(root);
	}

	/// <summary>A menu button with its label (MainMenuButton writes ST_MAIN_MENU00n into it).</summary>
	static MainMenuButton Labelled(string name, Transform parent)
	{
		MainMenuButton btn = Kit.MenuButton<MainMenuButton>(name, parent);
		btn.m_text = Kit.Text("Label", btn.transform);
		return btn;
	}

	/// <summary>Images of which SetDraw shows the one at its index (RankImg, MapImg).</summary>
	static GameObject[] Pictures(Transform parent, string sprite, int count)
	{
		var images = new GameObject[count];
		for (int i = 0; i < count; i++)
		{
			images[i] = Kit.Image(sprite + i, parent, sprite + i).gameObject;
		}
		return images;
	}

	static RankImg Rank(string name, Transform parent)
	{
		var rank = Kit.Add<RankImg>(name, parent);
		rank.m_img = Pictures(rank.transform, "rank", Ranks);
		return rank;
	}

	static MapImg MapPicture(Transform parent)
	{
		var map = Kit.Add<MapImg>("MapImg", parent);
		map.m_img = Pictures(map.transform, "map", Maps);
		return map;
	}

	/// <summary>The shop: three books and five boxes in two rows of four cards, the money and the back button.</summary>
	static ShopMenu BuildShop(MainMenuScene scene, Transform root, OneTimeText oneTime)
	{
		var shop = Kit.Add<ShopMenu>("Shop", root, false);
		shop.m_scene = scene;
		shop.m_oneTText = oneTime;
		shop.m_money = GameMainSceneBuilder.Money(shop.transform);
		shop.m_itemWindow = new ItemWindow[8];
		for (int i = 0; i < shop.m_itemWindow.Length; i++)
		{
			ItemWindow card = Kit.MenuButton<ItemWindow>("Card" + (i + 1), shop.transform);
			card.m_img = Kit.Image("Icon", card.transform);
			card.m_coin = Kit.Number("Price", card.transform, 5);
			card.m_text = Kit.Text("Label", card.transform);
			shop.m_itemWindow[i] = card;
		}
		shop.m_backBtn = Labelled("Back", shop.transform);
		return shop;
	}

	/// <summary>The quest board: six cards in two rows (reward, days, product, three materials, info icon) and the recipe window.</summary>
	static QuestMenu BuildQuest(MainMenuScene scene, Transform root, OneTimeText oneTime)
	{
		var quest = Kit.Add<QuestMenu>("Quest", root, false);
		quest.m_scene = scene;
		quest.m_oneTText = oneTime;
		quest.m_questWindow = new QuestMenuWindow[6];
		for (int i = 0; i < quest.m_questWindow.Length; i++)
		{
			QuestMenuWindow card = Kit.MenuButton<QuestMenuWindow>("Card" + (i + 1), quest.transform);
			Transform c = card.transform;
			card.m_coin = Kit.Number("Reward", c, 7);
			card.m_day = Kit.Number("Day", c, 2);
			card.m_img = Kit.Image("Product", c);
			card.m_clearIcon = Kit.Image("Made", c, "quest_made").gameObject;
			card.m_alchemyOKObject = Kit.Image("Learned", c, "learned").gameObject;
			card.m_alchemyNGObject = Kit.Image("NotLearned", c, "not_learned").gameObject;
			card.m_text = Kit.Text("Label", c);
			card.m_materialText = Kit.Text("MaterialLabel", c);
			card.m_MaterialImg = new Image[3];
			card.m_materialUp = new GameObject[3];
			card.m_materialClear = new GameObject[3];
			for (int j = 0; j < 3; j++)
			{
				Transform m = Kit.Obj("Material" + (j + 1), c).transform;
				card.m_MaterialImg[j] = Kit.Image("Icon", m);
				card.m_materialUp[j] = Kit.Image("Up", m, "up").gameObject;
				card.m_materialClear[j] = Kit.Image("Have", m, "have").gameObject;
			}
			card.m_infoIcon = Kit.Click(Kit.Image("Info", c, "info").gameObject, card.OnInfoBtn);
			card.m_btn = Kit.SwitchIcon("Key", card.m_infoIcon.transform);
			quest.m_questWindow[i] = card;
		}
		quest.m_backBtn = Labelled("Back", quest.transform);
		quest.m_library = GameMainSceneBuilder.RecipeWindow(root, scene.m_touchMask);
		return quest;
	}

	/// <summary>
	/// The map menu: a portrait per party (0 the player, 1..6 the guild's characters), a button per
	/// map, the battle rank, the key icons, the map window (its order button sends) and the money.
	/// </summary>
	static MapMenu BuildMap(MainMenuScene scene, Transform root, OneTimeText oneTime)
	{
		var menu = Kit.Add<MapMenu>("Map", root, false);
		Transform m = menu.transform;
		menu.m_scene = scene;
		menu.m_oneTText = oneTime;
		menu.m_money = GameMainSceneBuilder.Money(m);
		menu.m_charaImage = Pictures(m, "party", 7);
		menu.m_mapBtn = new BaseMenuButton[Maps];
		for (int i = 0; i < Maps; i++)
		{
			menu.m_mapBtn[i] = Kit.MenuButton<BaseMenuButton>("Map" + (i + 1), m);
		}
		menu.m_rankText = Kit.Text("RankLabel", m);
		menu.m_rankImg = Rank("Rank", m);
		menu.m_btnIcon = new[] { Kit.SwitchIcon("KeyA", m), Kit.SwitchIcon("KeyB", m) };

		var window = Kit.Add<MapWindow>("Window", m);
		Transform w = window.transform;
		window.m_data = Kit.Obj("Data", w);
		Transform d = window.m_data.transform;
		window.m_img = MapPicture(d);
		window.m_rankText = Kit.Text("RankLabel", d);
		window.m_rankImg = Rank("Rank", d);
		window.m_day = Kit.Number("Day", d, 2);
		window.m_money = Kit.Number("Cost", d, 7);
		window.m_itemImg = new Image[3];
		for (int i = 0; i < 3; i++)
		{
			window.m_itemImg[i] = Kit.Image("Item" + (i + 1), d);
		}
		// One picture per item kind (the id's tens digit).
		window.m_itemSprite = new Sprite[10];
		for (int i = 0; i < 10; i++)
		{
			window.m_itemSprite[i] = new Sprite("item_kind" + i);
		}
		window.m_btn = Kit.Button("Order", w, window.OnPush);
		window.m_text = Kit.Text("Label", window.m_btn.transform);
		menu.m_mapWindow = window;
		menu.m_backBtn = Labelled("Back", m);
		return menu;
	}

	/// <summary>The window of the items brought back (up to eight); a click closes it.</summary>
	static ItemGetWindow BuildItemGet(Transform root)
	{
		var window = Kit.Add<ItemGetWindow>("ItemGet", root, false);
		window.m_text = Kit.Text("Text", window.transform);
		window.m_errText = Kit.Text("Error", window.transform);
		window.m_itemImg = new Image[8];
		for (int i = 0; i < 8; i++)
		{
			window.m_itemImg[i] = Kit.Image("Item" + (i + 1), window.transform);
		}
		Kit.Click(window.gameObject, window.OnPush);
		return window;
	}

	/// <summary>
	/// The guild: a card per character id 1..6 in two rows of three. A card shows either the idle
	/// layout (NoOrder: ranks, fee per day, labels) or the trip (Order: the map, then the days left
	/// or the clear button).
	/// </summary>
	static GuildMenu BuildGuild(MainMenuScene scene, Transform root, OneTimeText oneTime)
	{
		var guild = Kit.Add<GuildMenu>("Guild", root, false);
		guild.m_scene = scene;
		guild.m_oneTText = oneTime;
		guild.m_mapMenu = scene.m_mapMenu;
		guild.m_itemGetWindow = scene.m_itemGetWindow;
		guild.m_moneyDraw = GameMainSceneBuilder.Money(guild.transform);
		guild.m_guildWindow = new GuildWindow[6];
		for (int i = 0; i < guild.m_guildWindow.Length; i++)
		{
			// A click pushes the card on its idle layout, as on its Clear button; a travelling card has none.
			GameObject go = Kit.Obj("Card" + (i + 1), guild.transform);
			ButtonSelecAnim anim = Kit.SelectAnim(go);
			var card = go.AddComponent<GuildWindow>();
			card.m_anim = anim;
			Kit.Image("Chara", card.transform, "guild_chara" + (i + 1));
			card.m_text = new Text[7];
			card.m_noOrder = Kit.Click(Kit.Obj("NoOrder", card.transform), card.OnPush);
			Transform idle = card.m_noOrder.transform;
			card.m_text[0] = Kit.Text("Label", idle);
			card.m_rankImg = new RankImg[4];
			for (int j = 0; j < 4; j++)
			{
				card.m_rankImg[j] = Rank("Status" + (j + 1), idle);
				card.m_text[j + 2] = Kit.Text("Label", card.m_rankImg[j].transform);
			}
			card.m_moner = Kit.Number("Fee", idle, 4);
			card.m_text[6] = Kit.Text("Label", card.m_moner.transform);
			card.m_order = Kit.Obj("Order", card.transform, false);
			Transform trip = card.m_order.transform;
			card.m_mapImg = MapPicture(trip);
			card.m_onOrder = Kit.Obj("OnOrder", trip);
			card.m_day = Kit.Number("Day", card.m_onOrder.transform, 2);
			card.m_clearBtn = Kit.Button("Clear", trip, card.OnPush);
			card.m_clear = card.m_clearBtn.gameObject;
			card.m_text[1] = Kit.Text("Label", card.m_clear.transform);
			guild.m_guildWindow[i] = card;
		}
		guild.m_backBtn = Labelled("Back", guild.transform);
		return guild;
	}
}
