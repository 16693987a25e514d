// Stand-in for Unity's Animator: parameters (bool, int, trigger), states whose normalizedTime
// runs from 0 to 1 over their length, transitions, and animation events (a method called on the
// object's behaviours at a time in a state). Which states, transitions and events an animator
// has is scene data: the start sets them with AddState, AddTransition and AddEvent.
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public struct AnimatorStateInfo
	{
		internal string m_name;

		public float normalizedTime { get; internal set; }
		public bool loop { get; internal set; }
		public int fullPathHash { get { return m_name.GetHashCode(); } }

		public bool IsName(string name) { return m_name == name; }
	}

	public class Animator : Behaviour
	{
		class State
		{
			public string name;
			public float length;
			public bool loop;
			public readonly List<(float time, string method, object arg)> events = new List<(float, string, object)>();
		}

		class Transition
		{
			public string from;
			public string to;
			public string param;
			public int value;
		}

		readonly List<State> m_states = new List<State>();
		readonly List<Transition> m_transitions = new List<Transition>();
		readonly Dictionary<string, int> m_params = new Dictionary<string, int>();
		readonly HashSet<string> m_triggers = new HashSet<string>();
		State m_state;
		float m_time;
		float m_lastTime = -1;

		public float speed = 1.0f;
		public int layerCount { get { return 1; } }

		/// <summary>Adds a state; the first one added is the default. A length of 0 ends at once.</summary>
		public Animator AddState(string name, float length = 0, bool loop = false)
		{
			var s = new State { name = name, length = length, loop = loop };
			m_states.Add(s);
			if (m_state == null)
			{
				m_state = s;
			}
			return this;
		}

		/// <summary>
		/// Adds a transition (from null = any state). With a parameter it is taken when a bool or int
		/// equals value, or when a trigger is set; without one, when a non-looping state has ended.
		/// </summary>
		public Animator AddTransition(string from, string to, string param = null, int value = 1)
		{
			m_transitions.Add(new Transition { from = from, to = to, param = param, value = value });
			return this;
		}

		/// <summary>Adds an event: method (with an optional argument) called at a normalized time of the state.</summary>
		public Animator AddEvent(string state, float time, string method, object arg = null)
		{
			m_states.First(s => s.name == state).events.Add((time, method, arg));
			return this;
		}

		public void SetBool(string name, bool value) { m_params[name] = value ? 1 : 0; }
		public void SetInteger(string name, int value) { m_params[name] = value; }
		public void SetTrigger(string name) { m_triggers.Add(name); }
		public bool GetBool(string name) { return m_params.TryGetValue(name, out int v) && v != 0; }
		public int GetInteger(string name) { return m_params.TryGetValue(name, out int v) ? v : 0; }

		public AnimatorStateInfo GetCurrentAnimatorStateInfo(int layer)
		{
			return new AnimatorStateInfo { m_name = m_state?.name ?? "", normalizedTime = NormalizedTime, loop = m_state != null && m_state.loop };
		}

		float NormalizedTime
		{
			get
			{
				if (m_state == null || m_state.length <= 0)
				{
					return 1.0f;
				}
				float t = m_time / m_state.length;
				return m_state.loop ? t % 1.0f : t;
			}
		}

		float RawTime { get { return m_state.length <= 0 ? 1.0f : m_time / m_state.length; } }

		public void Play(int stateNameHash, int layer, float normalizedTime)
		{
			State s = m_states.FirstOrDefault(x => x.name.GetHashCode() == stateNameHash);
			if (s != null)
			{
				Enter(s);
				m_time = normalizedTime * s.length;
			}
		}

		public void Play(string stateName)
		{
			Play(stateName.GetHashCode(), 0, 0);
		}

		void Enter(State s)
		{
			m_state = s;
			m_time = 0;
			m_lastTime = -1;
		}

		internal override void EngineTick()
		{
			if (m_state == null)
			{
				return;
			}
			float before = m_lastTime < 0 ? -0.001f : RawTime;
			m_time += Time.deltaTime * speed;
			m_lastTime = m_time;
			float now = RawTime;
			State current = m_state;
			foreach (var e in current.events.ToArray())
			{
				for (int cycle = current.loop ? (int)System.Math.Floor(before) : 0; cycle <= (current.loop ? (int)System.Math.Floor(now) : 0); cycle++)
				{
					float at = cycle + e.time;
					if (before < at && at <= now)
					{
						EngineLoop.SendMessage(gameObject, e.method, e.arg);
					}
				}
				if (m_state != current)
				{
					return;
				}
			}
			foreach (Transition t in m_transitions)
			{
				if ((t.from != null && t.from != m_state.name) || (t.from == null && t.to == m_state.name))
				{
					continue;
				}
				bool go;
				if (t.param == null)
				{
					go = !m_state.loop && NormalizedTime >= 1.0f;
				}
				else if (m_triggers.Contains(t.param))
				{
					go = true;
					m_triggers.Remove(t.param);
				}
				else
				{
					go = GetInteger(t.param) == t.value;
				}
				if (go)
				{
					Enter(m_states.First(s => s.name == t.to));
					return;
				}
			}
		}
	}
}
