// The host's part: registers the scene builders and prefabs, runs the loop and carries out the
// typed commands (the same words for the player at the console and for the tests).
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.AddressableAssets;
using UnityEngine.EventSystems;
using UnityEngine.InputSystem;
using UnityEngine.InputSystem.LowLevel;
using UnityEngine.UI;

public static class Host
{
	/// <summary>The game keys and the save data's key slots that the commands press.</summary>
	static readonly Dictionary<string, GameInput.INPUT_KEY_ID> GameKeys = new Dictionary<string, GameInput.INPUT_KEY_ID>
	{
		{ "A", GameInput.INPUT_KEY_ID.INPUT_KEY_A }, { "B", GameInput.INPUT_KEY_ID.INPUT_KEY_B },
		{ "X", GameInput.INPUT_KEY_ID.INPUT_KEY_X }, { "Y", GameInput.INPUT_KEY_ID.INPUT_KEY_Y },
		{ "SELECT", GameInput.INPUT_KEY_ID.INPUT_KEY_SELECT }, { "START", GameInput.INPUT_KEY_ID.INPUT_KEY_START },
		{ "UP", GameInput.INPUT_KEY_ID.INPUT_KEY_UP }, { "DOWN", GameInput.INPUT_KEY_ID.INPUT_KEY_DOWN },
		{ "LEFT", GameInput.INPUT_KEY_ID.INPUT_KEY_LEFT }, { "RIGHT", GameInput.INPUT_KEY_ID.INPUT_KEY_RIGHT },
		{ "L", GameInput.INPUT_KEY_ID.INPUT_KEY_L }, { "R", GameInput.INPUT_KEY_ID.INPUT_KEY_R },
		{ "L2", GameInput.INPUT_KEY_ID.INPUT_KEY_L2 }, { "R2", GameInput.INPUT_KEY_ID.INPUT_KEY_R2 },
	};

	static bool s_registered;

	/// <summary>Finds data/ from the working folder or above the program, registers the scenes and loads the title.</summary>
	public static void Boot()
	{
		if (!s_registered)
		{
			s_registered = true;
			Addressables.DataPath = FindData();
			EngineLoop.RegisterScene("TitleScene", TitleSceneBuilder.Build);
			EngineLoop.RegisterScene("EndScene", EndSceneBuilder.Build);
			EngineLoop.RegisterScene("GameMainScene", GameMainSceneBuilder.Build);
			EngineLoop.RegisterScene("MainMenuScene", MainMenuSceneBuilder.Build);
			EngineLoop.RegisterScene("ReloadScene", () => SharedScene.Build<ReloadScene>("Reload"));
			Addressables.PrefabBuilder = Prefabs.Build;
		}
		EngineLoop.QuitRequested = false;
		EngineLoop.LoadScene("TitleScene");
	}

	static string FindData()
	{
		foreach (string start in new[] { Directory.GetCurrentDirectory(), AppContext.BaseDirectory })
		{
			for (var dir = new DirectoryInfo(start); dir != null; dir = dir.Parent)
			{
				if (File.Exists(Path.Combine(dir.FullName, "data", "TextData.json")))
				{
					return Path.Combine(dir.FullName, "data");
				}
			}
		}
		return "data";
	}

	/// <summary>Carries out one command; returns false when the program should end.</summary>
	public static bool Run(string line)
	{
		string[] words = line.Trim().Split(new[] { ' ' }, 2, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		string arg = words.Length > 1 ? words[1].Trim() : "";
		switch (words[0])
		{
		case "quit":
			return false;
		case "wait":
			Frames(int.Parse(arg));
			break;
		case "key":
			Keyboard.current.Press((Key)Enum.Parse(typeof(Key), arg));
			Frames(2);
			break;
		case "pad":
			Gamepad.Connect().Press((GamepadButton)Enum.Parse(typeof(GamepadButton), arg));
			Frames(2);
			break;
		case "click":
			Click(arg);
			Frames(2);
			break;
		case "drag":
			Drag(arg.Split(' '));
			Frames(2);
			break;
		case "screen":
			Console.Write(Screen());
			break;
		default:
			if (!GameKeys.TryGetValue(words[0], out GameInput.INPUT_KEY_ID id))
			{
				Console.WriteLine("unknown command: " + line);
				return true;
			}
			Keyboard.current.Press((Key)GlobalData.GetSaveKeyboard((int)id));
			Frames(2);
			break;
		}
		return !EngineLoop.QuitRequested;
	}

	public static void Frames(int count)
	{
		for (int i = 0; i < count && !EngineLoop.QuitRequested; i++)
		{
			EngineLoop.Frame();
		}
	}

	/// <summary>A pointer click: what the scene wires to the object runs.</summary>
	static void Click(string path)
	{
		GameObject go = EngineLoop.FindPath(path);
		if (go == null || !go.activeInHierarchy)
		{
			Console.WriteLine("nothing to click at " + path);
			return;
		}
		var data = new PointerEventData { position = go.transform.position };
		Input.PressMouse(go.transform.position);
		foreach (EventTrigger trigger in go.GetComponents<EventTrigger>())
		{
			trigger.OnPointerDown(data);
			trigger.OnPointerUp(data);
			trigger.OnPointerClick(data);
		}
		go.GetComponent<Button>()?.onClick.Invoke();
		Input.ReleaseMouse();
	}

	/// <summary>A pointer drag: down on the object at FROM, moves over ten frames, up over the object at TO (no click).</summary>
	static void Drag(string[] paths)
	{
		GameObject from = EngineLoop.FindPath(paths[0]);
		GameObject to = paths.Length > 1 ? EngineLoop.FindPath(paths[1]) : null;
		if (from == null || to == null || !from.activeInHierarchy)
		{
			Console.WriteLine("nothing to drag at " + string.Join(" ", paths));
			return;
		}
		Vector3 start = from.transform.position;
		Vector3 end = to.transform.position;
		var data = new PointerEventData { position = start };
		Input.PressMouse(start);
		foreach (EventTrigger trigger in from.GetComponents<EventTrigger>())
		{
			trigger.OnPointerDown(data);
		}
		for (int i = 1; i <= 10; i++)
		{
			Input.mousePosition = start + (end - start) * (i / 10f);
			Frames(1);
		}
		data.position = end;
		foreach (EventTrigger trigger in from.GetComponents<EventTrigger>())
		{
			trigger.OnPointerUp(data);
		}
		Input.ReleaseMouse();
	}

	/// <summary>Each active Text's text and each active Image's sprite name, with its path.</summary>
	public static string Screen()
	{
		var lines = new List<string>();
		foreach (GameObject go in EngineLoop.Objects.Where(o => o.activeInHierarchy))
		{
			foreach (Text text in go.GetComponents<Text>())
			{
				if (!string.IsNullOrEmpty(text.text))
				{
					lines.Add(go.transform.GetPath() + ": " + text.text.Replace("\n", " / "));
				}
			}
			foreach (Image img in go.GetComponents<Image>())
			{
				if (img.sprite != null)
				{
					lines.Add(go.transform.GetPath() + ": [" + img.sprite.name + "]");
				}
			}
		}
		return string.Join(Environment.NewLine, lines) + Environment.NewLine;
	}
}
