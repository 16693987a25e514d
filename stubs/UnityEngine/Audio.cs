// Stand-in for Unity's audio: sources and clips keep their state and report what plays as a line
// on the console; nothing is heard.
using System.Collections.Generic;

namespace UnityEngine
{
	public class AudioClip : Object
	{
		public AudioClip(string name)
		{
			this.name = name;
		}
	}

	public class AudioSource : Behaviour
	{
		public AudioClip clip;
		public bool loop;
		public float volume = 1.0f;
		bool m_playing;

		/// <summary>A clip that does not loop counts as playing for this many seconds.</summary>
		const float ClipLength = 0.5f;
		float m_timer;

		public bool isPlaying { get { return m_playing; } }

		public void Play()
		{
			m_playing = clip != null;
			m_timer = 0;
			if (clip != null)
			{
				EngineLoop.Report("[sound] " + clip.name + (loop ? " (loop)" : ""));
			}
		}

		public void Stop() { m_playing = false; }

		internal override void EngineTick()
		{
			m_timer += Time.deltaTime;
			if (m_playing && !loop && m_timer >= ClipLength)
			{
				m_playing = false;
			}
		}
	}
}

namespace UnityEngine.Audio
{
	public class AudioMixer : Object
	{
		public readonly Dictionary<string, float> Values = new Dictionary<string, float>();

		public void SetFloat(string name, float value) { Values[name] = value; }
	}
}
