// Plays the game as a player does: boots the start's own builders and loop with a fresh save
// folder, then types the same commands as at the console.
using System;
using System.Diagnostics;
using System.IO;
using UnityEngine;
using UnityEngine.InputSystem;
using Xunit;

[CollectionDefinition("loop", DisableParallelization = true)]
public class LoopCollection
{
}

public static class Player
{
	/// <summary>
	/// Boots the title with an empty save folder, default settings and no gamepad, in English.
	/// (The title reads save.bin once a run: a test of the file itself runs the program, see Run.)
	/// </summary>
	public static void Boot()
	{
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", NewFolder(null));
		Environment.SetEnvironmentVariable("LANG", "en_US.UTF-8");
		Gamepad.Disconnect();
		GlobalData.SetSaveData(new SaveData());
		if (GlobalData.IsLoad() && AliLanguage.GetLang() != AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_EN)
		{
			GlobalData.ChangeLanguage(AliLanguage.ALI_LANGUAGE.ALI_LANGUAGE_EN);
		}
		Host.Boot();
	}

	static string NewFolder(byte[] saveBin)
	{
		string dir = Path.Combine(Path.GetTempPath(), "alchemy-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (saveBin != null)
		{
			File.WriteAllBytes(Path.Combine(dir, "save.bin"), saveBin);
		}
		return dir;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Host.Run(c);
		}
	}

	/// <summary>Runs the start as its own program on a save.bin and the commands; returns what it printed.</summary>
	public static string Run(byte[] saveBin, params string[] commands)
	{
		var info = new ProcessStartInfo("dotnet", Path.Combine(AppContext.BaseDirectory, "Play.dll"))
		{
			RedirectStandardInput = true,
			RedirectStandardOutput = true,
		};
		info.Environment["PERSISTENT_DATA_PATH"] = NewFolder(saveBin);
		info.Environment["LANG"] = "en_US.UTF-8";
		using (Process p = Process.Start(info))
		{
			p.StandardInput.Write(string.Join("\n", commands) + "\n");
			p.StandardInput.Close();
			string output = p.StandardOutput.ReadToEnd();
			p.WaitForExit();
			return output;
		}
	}

	/// <summary>The text shown at a path, or null when it is not shown.</summary>
	public static string Shown(string path)
	{
		GameObject go = EngineLoop.FindPath(path);
		return go != null && go.activeInHierarchy ? go.GetComponent<UnityEngine.UI.Text>()?.text : null;
	}

	public static bool Reported(string line) { return EngineLoop.Reported.Contains(line); }

	/// <summary>The number that an ImageNumber at a path shows (its shown digit sprites, highest first).</summary>
	public static int Number(string path)
	{
		string shown = "";
		foreach (UnityEngine.UI.Image digit in EngineLoop.FindPath(path).GetComponent<ImageNumber>().m_img)
		{
			shown = digit.gameObject.activeSelf ? digit.sprite.name.Substring(3) + shown : shown;
		}
		return int.Parse(shown);
	}
}
