// The parts that every scene holds: MainScene with its fade, message window, sound effects and
// key config, and the music player that outlives the scenes.
using System;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.Audio;
using UnityEngine.UI;

/// <summary>
/// Each call to Build&lt;T&gt; makes a new MainScene, music player and all their child objects, so
/// every scene built through it gets its own copy of these shared parts.
/// </summary>
public static class SharedScene
{
	/// <summary>Builds the shared parts and the scene's root object with its scene component, wired to MainScene.</summary>
	public static T Build<T>(string name) where T : ParentScene
	{
		// The shared parts are built before the scene component, so m_main already points at a
		// finished MainScene when Build<T> returns.
		MainScene main = Build();
		var scene = Kit.Add<T>(name);
		scene.m_main = main;
		return scene;
	}

	static MainScene Build()
	{
		var bgm = Kit.Add<AudioSource>("BGM");
		bgm.loop = true;
		var bgmManager = bgm.gameObject.AddComponent<BGMSoundManager>();
		bgmManager.m_bgm = bgm;
		// Enum.GetNames lists the BGM_NO names in value order, giving one clip per name, so a
		// BGM_NO value cast to int indexes m_clip.
		bgmManager.m_clip = Array.ConvertAll(Enum.GetNames(typeof(ParentScene.BGM_NO)), n => new AudioClip(n));

		var main = Kit.Add<MainScene>("Main");
		main.RawTextFile = Addressables.LoadText("TextData");
		main.m_file = main.gameObject.AddComponent<AliFile>();
		main.m_loadingAnim = Kit.Image("Loading", main.transform, "loading").gameObject;
		main.m_loadingAnim.SetActive(false);

		var fade = Kit.Image("Fade", main.transform, "fade");
		// The fade component sits on the Fade image and gets that same image as its sprite.
		main.m_bo = fade.gameObject.AddComponent<BOMatScript>();
		main.m_bo.m_sprite = fade;

		main.m_purposeWindow = BuildWindow(main.transform);

		var se = Kit.Obj("SE", main.transform);
		for (int i = 0; i < 4; i++)
		{
			se.AddComponent<AudioSource>();
		}
		main.m_seManager = se.AddComponent<SESoundManager>();
		main.m_seManager.m_mixer = new AudioMixer();
		main.m_seManager.m_seData = Array.ConvertAll(Enum.GetNames(typeof(GLOBAL_SE_DEFINE)), n => new AudioClip(n));

		main.m_keyConfig = BuildKeyConfig(main.transform);
		return main;
	}

	static PurposeWindow BuildWindow(Transform parent)
	{
		GameObject go = Kit.Obj("Window", parent);
		// Traced through this Animator: Idle is the default state. Setting Start to 1 moves it to
		// StartAnim, which sends OnShow(1) on its first tick. StartAnim's only way out waits for
		// Start to be 0, so it holds at its end until then. It then plays ExitAnim for 0.2 s and,
		// with no parameter, returns to Idle once that ends. Idle loops over one second, so its
		// OnShow(0) at time 0 is sent again on each loop.
		GameObject panel = Kit.Obj("Panel", go.transform, false);
		var show = go.AddComponent<Kit.ClipActive>();
		show.m_target = panel;
		go.AddComponent<Animator>()
			.AddState("PurposeWindowIdle", 1, true)
			.AddState("PurposeWindowStartAnim", 0.2f)
			.AddState("PurposeWindowExitAnim", 0.2f)
			.AddTransition("PurposeWindowIdle", "PurposeWindowStartAnim", "Start", 1)
			.AddTransition("PurposeWindowStartAnim", "PurposeWindowExitAnim", "Start", 0)
			.AddTransition("PurposeWindowExitAnim", "PurposeWindowIdle")
			.AddEvent("PurposeWindowStartAnim", 0, "OnShow", 1)
			.AddEvent("PurposeWindowIdle", 0, "OnShow", 0);
		var window = go.AddComponent<PurposeWindow>();
		window.m_text = new[] { Kit.Text("Message", panel.transform) };
		Kit.Click(panel, window.OnClickBG);
		window.m_button2Parent = Kit.Obj("Buttons", panel.transform);
		window.m_button2 = new ButtonSelecAnim[2];
		window.m_button2Text = new Text[2];
		string[] names = { "Yes", "No" };
		for (int i = 0; i < 2; i++)
		{
			GameObject b = Kit.Obj(names[i], window.m_button2Parent.transform);
			window.m_button2[i] = Kit.SelectAnim(b);
			window.m_button2Text[i] = Kit.Text("Label", b.transform);
			// Button 0 (Yes) calls OnClickButton0 and button 1 (No) calls OnClickButton1. The cast
			// gives the conditional a delegate type, because two bare method groups have none.
			Kit.Click(b, i == 0 ? (UnityEngine.Events.UnityAction)window.OnClickButton0 : window.OnClickButton1);
		}
		return window;
	}

	static KeyConfig BuildKeyConfig(Transform parent)
	{
		var config = Kit.Add<KeyConfig>("KeyConfig", parent, false);
		config.m_changeText = Kit.Texts("Tag", config.transform, 3);
		config.m_leftKeyIcon = Kit.KeyIcon("L", config.transform);
		config.m_rightKeyIcon = Kit.KeyIcon("R", config.transform);
		Kit.Click(Kit.Obj("Back", config.transform), config.OnBack);
		config.m_tag = new GameObject[2];
		string[] tabs = { "Keyboard", "Pad" };
		for (int t = 0; t < 2; t++)
		{
			config.m_tag[t] = Kit.Obj(tabs[t], config.transform);
			// Each tab gets one KeyConfigOne row per INPUT_KEY_ID below INPUT_KEY_MAX, so both
			// tabs hold the same number of rows, in the same order.
			for (int i = 0; i < (int)GameInput.INPUT_KEY_ID.INPUT_KEY_MAX; i++)
			{
				var row = Kit.Add<KeyConfigOne>("Row" + (i + 1), config.m_tag[t].transform);
				row.m_changeText = Kit.Text("Label", row.transform);
				row.m_btnIcon = Kit.KeyIcon("Icon", row.transform);
				row.m_selectIcon = Kit.Obj("Cursor", row.transform, false);
				// The copy gives each click lambda its own row number. Capturing i would give
				// every row the loop's final value, INPUT_KEY_MAX.
				int no = i;
				Kit.Click(row.gameObject, () => config.OnSetKeyBtn(no));
			}
		}
		// These follow the order of tabs: index 0 is Keyboard and index 1 is Pad.
		config.m_keyboardBtnParent = config.m_tag[0].transform;
		config.m_padBtnParent = config.m_tag[1].transform;
		return config;
	}
}
