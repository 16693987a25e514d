// Plays the game as a player does: boots the start's own builders and loop with a fresh save
// folder, then types the same commands as at the console.
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

[CollectionDefinition("loop", DisableParallelization = true)]
public class LoopCollection
{
}

public static class Player
{
	/// <summary>Boots the title with an empty save folder (or the given save.bin) and the given language.</summary>
	public static string Boot(byte[] saveBin = null, string lang = "en_US.UTF-8")
	{
		string dir = Path.Combine(Path.GetTempPath(), "alchemy-test-" + Guid.NewGuid().ToString("N"));
		Directory.CreateDirectory(dir);
		if (saveBin != null)
		{
			File.WriteAllBytes(Path.Combine(dir, "save.bin"), saveBin);
		}
		Environment.SetEnvironmentVariable("PERSISTENT_DATA_PATH", dir);
		Environment.SetEnvironmentVariable("LANG", lang);
		Host.Boot();
		return dir;
	}

	public static void Do(params string[] commands)
	{
		foreach (string c in commands)
		{
			Host.Run(c);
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
