// Stand-in for Unity's runtime statics (Time, Screen, Application, Debug) and plain assets
// (TextAsset, Sprite, TextMesh). Nothing is drawn: a Sprite is a blank placeholder with a name.
using System;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public static class Time
	{
		/// <summary>
		/// Fixed at one sixtieth of a second per frame here; Unity measures the real frame time.
		/// </summary>
		public static float deltaTime { get { return 1.0f / 60.0f; } }
		public static float unscaledDeltaTime { get { return 1.0f / 60.0f; } }
		public static float fixedDeltaTime { get { return 0.02f; } }
	}

	public struct Resolution
	{
		public int width;
		public int height;
	}

	public static class Screen
	{
		public static int width = 1280;
		public static int height = 720;
		public static bool fullScreen;
		public static Resolution[] resolutions =
		{
			new Resolution { width = 1024, height = 768 },
			new Resolution { width = 1280, height = 720 },
			new Resolution { width = 1920, height = 1080 },
		};

		public static void SetResolution(int w, int h, bool full)
		{
			width = w;
			height = h;
			fullScreen = full;
		}
	}

	public enum SystemLanguage
	{
		Dutch, English, French, German, Italian, Japanese, Portuguese, Russian, Spanish, Unknown
	}

	public static class Application
	{
		/// <summary>The folder named by PERSISTENT_DATA_PATH, else save/ in the working folder.</summary>
		public static string persistentDataPath
		{
			get
			{
				string path = Environment.GetEnvironmentVariable("PERSISTENT_DATA_PATH");
				path = string.IsNullOrEmpty(path) ? Path.Combine(Directory.GetCurrentDirectory(), "save") : path;
				Directory.CreateDirectory(path);
				return path;
			}
		}

		public static SystemLanguage systemLanguage
		{
			get
			{
				string lang = (Environment.GetEnvironmentVariable("LANG") ?? "").ToLowerInvariant();
				switch (lang.Length >= 2 ? lang.Substring(0, 2) : lang)
				{
				case "ja": return SystemLanguage.Japanese;
				case "en": return SystemLanguage.English;
				case "fr": return SystemLanguage.French;
				case "nl": return SystemLanguage.Dutch;
				case "de": return SystemLanguage.German;
				case "it": return SystemLanguage.Italian;
				case "pt": return SystemLanguage.Portuguese;
				case "ru": return SystemLanguage.Russian;
				case "es": return SystemLanguage.Spanish;
				default: return SystemLanguage.Unknown;
				}
			}
		}

		public static void Quit() { EngineLoop.QuitRequested = true; }

		/// <summary>Prints the address; nothing is opened.</summary>
		public static void OpenURL(string url) { EngineLoop.Report("[url] " + url); }
	}

	public static class Debug
	{
		public static void Log(object message)
		{
			// Writes only when UNITY_DEBUG_LOG is set, and then to standard error; Unity always
			// logs the message.
			if (Environment.GetEnvironmentVariable("UNITY_DEBUG_LOG") != null)
			{
				Console.Error.WriteLine(message);
			}
		}
	}

	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		public TextAsset(string name, byte[] bytes)
		{
			this.name = name;
			m_bytes = bytes;
		}

		public byte[] bytes { get { return m_bytes; } }
		public string text { get { return new UTF8Encoding(false).GetString(m_bytes).TrimStart('\uFEFF'); } }
	}

	public class Sprite : Object
	{
		public Sprite(string name)
		{
			this.name = name;
		}

		/// <summary>
		/// Always 32 by 32 here, whatever the sprite; Unity gives the sprite's own rectangle.
		/// </summary>
		public Rect rect { get { return new Rect(32, 32); } }
	}

	public class TextMesh : Component
	{
		public string text;
	}
}
