// TitleScene as its scene file would hold it: logo, JP/EN titles, the new-game and load buttons,
// credits, key-config button, the START/L2 key icons and the load window.
using UnityEngine;
using UnityEngine.UI;

public static class TitleSceneBuilder
{
	public static void Build()
	{
		// The title root is made by SharedScene.Build, so its MainScene and music player exist
		// before any title part is added under it.
		var title = SharedScene.Build<TitleScene>("Title");
		Transform root = title.transform;
		title.m_titleJP = Kit.Image("TitleJP", root, "title_jp").gameObject;
		title.m_titleEN = Kit.Image("TitleEN", root, "title_en").gameObject;
		title.m_touchMask = Kit.Obj("TouchMask", root, false);

		string[] names = { "NewGame", "Load" };
		title.m_btn = new BaseMenuButton[names.Length];
		for (int i = 0; i < names.Length; i++)
		{
			title.m_btn[i] = Kit.MenuButton<BaseMenuButton>(names[i], root);
		}
		title.m_creditBtn = Kit.MenuButton<BaseMenuButton>("CreditBtn", root);
		title.m_keyBtn = Kit.MenuButton<BaseMenuButton>("KeyBtn", root);
		title.m_changeText = new Text[4];
		// m_changeText[i] is the label of labelled[i]: 0 NewGame, 1 Load, 2 credit button, 3 key
		// button. The array is sized 4 to match.
		BaseMenuButton[] labelled = { title.m_btn[0], title.m_btn[1], title.m_creditBtn, title.m_keyBtn };
		for (int i = 0; i < labelled.Length; i++)
		{
			title.m_changeText[i] = Kit.Text("Label", labelled[i].transform);
		}
		// Only the credit button (index 0) and the key-config button (index 1) get a key icon.
		title.m_keyIcon = new[] { Kit.SwitchIcon("KeyIcon", title.m_creditBtn.transform), Kit.SwitchIcon("KeyIcon", title.m_keyBtn.transform) };

		title.m_credit = Kit.Obj("Credit", root, false);
		title.m_cleditText = Kit.Texts("Text", title.m_credit.transform, 3);
		// A click anywhere on the Credit object calls OnCreditEnd.
		Kit.Click(title.m_credit, title.OnCreditEnd);

		title.m_saveLoadWindow = BuildSaveLoadWindow(root, title);
		title.m_logo = Kit.Click(Kit.Image("Logo", root, "logo").gameObject, title.OnLogoClick);
	}

	/// <summary>The save/load window with its three slots and back button.</summary>
	public static SaveLoadWindow BuildSaveLoadWindow(Transform parent, ParentScene scene)
	{
		var window = Kit.Add<SaveLoadWindow>("SaveLoad", parent, false);
		// The window keeps whichever scene is passed in. The method is public and takes any
		// ParentScene, so it does not depend on TitleScene.
		window.m_scene = scene;
		window.m_titleText = Kit.Text("Title", window.transform);
		window.m_touchMask = Kit.Obj("TouchMask", window.transform, false);
		window.m_saveLoadOne = new SaveLoadOne[3];
		for (int i = 0; i < 3; i++)
		{
			GameObject go = Kit.Obj("Slot" + (i + 1), window.transform);
			var slot = window.m_saveLoadOne[i] = go.AddComponent<SaveLoadOne>();
			slot.m_anim = Kit.SelectAnim(go);
			slot.m_dayNum = Kit.Number("Day", go.transform, 2);
			slot.m_lvNum = Kit.Number("Lv", go.transform, 2);
			slot.m_coinNum = Kit.Number("Money", go.transform, 7);
			slot.m_ymdText = Kit.Text("Date", go.transform);
			// The copy gives each slot its own index, 0 to 2, so Slot2 calls OnClick(1). Capturing
			// i would give all three slots 3.
			int no = i;
			Kit.Click(go, () => window.OnClick(no));
		}
		GameObject back = Kit.Obj("Back", window.transform);
		window.m_backBtn = Kit.SelectAnim(back);
		// Back calls OnClick with -1, a value that no slot index uses.
		Kit.Click(back, () => window.OnClick(-1));
		return window;
	}
}
