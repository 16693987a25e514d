// Stand-in for Unity's player loop and scene manager. The host (play/) registers a builder per
// scene name, loads the first scene, presses keys and runs frames; the loop calls Awake, Start,
// Update and OnDestroy on the behaviours by name, as Unity does.
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;

namespace UnityEngine
{
	public static class EngineLoop
	{
		static readonly List<GameObject> s_objects = new List<GameObject>();
		static readonly List<GameObject> s_destroy = new List<GameObject>();
		static readonly Dictionary<string, Action> s_scenes = new Dictionary<string, Action>();
		static readonly List<Action> s_nextFrame = new List<Action>();
		static readonly Dictionary<(Type, string), MethodInfo> s_methods = new Dictionary<(Type, string), MethodInfo>();
		static string s_pendingScene;

		/// <summary>Every line reported (scenes, sounds, addresses), in order.</summary>
		public static readonly List<string> Reported = new List<string>();
		public static bool QuitRequested;
		public static string SceneName;

		public static IEnumerable<GameObject> Objects { get { return s_objects; } }

		public static void Report(string line)
		{
			Reported.Add(line);
			Console.WriteLine(line);
		}

		public static void RegisterScene(string name, Action build) { s_scenes[name] = build; }

		/// <summary>Loads a scene now: the old scene's objects go (not those kept), the builder runs.</summary>
		public static void LoadScene(string name)
		{
			foreach (GameObject go in s_objects.ToArray())
			{
				if (go.transform.parent == null && !go.m_keep)
				{
					DestroyNow(go);
				}
			}
			SceneName = name;
			Report("[scene] " + name);
			if (!s_scenes.TryGetValue(name, out Action build))
			{
				throw new InvalidOperationException("no builder for scene " + name);
			}
			build();
		}

		internal static void LoadSceneAtEndOfFrame(string name) { s_pendingScene = name; }

		internal static void Register(GameObject go) { s_objects.Add(go); }

		internal static void RunNextFrame(Action action) { s_nextFrame.Add(action); }

		/// <summary>Finds an object by its path from a scene root, names joined by '/'.</summary>
		public static GameObject FindPath(string path)
		{
			string[] parts = path.Split(new[] { '/' }, 2);
			foreach (GameObject go in Objects)
			{
				if (go.transform.parent == null && go.name == parts[0])
				{
					if (parts.Length == 1)
					{
						return go;
					}
					Transform t = go.transform.Find(parts[1]);
					if (t != null)
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}

		/// <summary>Runs one frame of 1/60 s.</summary>
		public static void Frame()
		{
			Action[] due = s_nextFrame.ToArray();
			s_nextFrame.Clear();
			foreach (Action a in due)
			{
				a();
			}

			List<Component> live = s_objects.Where(o => o.activeInHierarchy).SelectMany(o => o.m_components).ToList();
			foreach (Component c in live)
			{
				if (!c.m_started && c is MonoBehaviour && Alive(c))
				{
					c.m_started = true;
					Call(c, "Start");
				}
			}
			foreach (Component c in live)
			{
				if (c.m_started && c is MonoBehaviour && Alive(c))
				{
					Call(c, "Update");
				}
			}
			foreach (Component c in live)
			{
				if (Alive(c))
				{
					c.EngineTick();
				}
			}

			foreach (GameObject go in s_destroy.ToArray())
			{
				DestroyNow(go);
			}
			s_destroy.Clear();
			Input.EndFrame();
			if (s_pendingScene != null)
			{
				string name = s_pendingScene;
				s_pendingScene = null;
				LoadScene(name);
			}
		}

		static bool Alive(Component c) { return !c.IsDead && c.gameObject.activeInHierarchy; }

		internal static void Awake(Component c)
		{
			if (c is MonoBehaviour && !c.m_awoken)
			{
				c.m_awoken = true;
				Call(c, "Awake");
			}
		}

		internal static void DestroyLater(GameObject go)
		{
			if (!s_destroy.Contains(go))
			{
				s_destroy.Add(go);
			}
		}

		internal static void DestroyComponent(Component c)
		{
			if (!c.m_destroyed)
			{
				c.m_destroyed = true;
				Call(c, "OnDestroy");
				c.gameObject.m_components.Remove(c);
			}
		}

		static void DestroyNow(GameObject go)
		{
			if (go.m_destroyed)
			{
				return;
			}
			foreach (Transform child in go.transform.m_children.ToArray())
			{
				DestroyNow(child.gameObject);
			}
			foreach (Component c in go.m_components.ToArray())
			{
				if (c is MonoBehaviour && c.m_awoken)
				{
					Call(c, "OnDestroy");
				}
			}
			go.m_destroyed = true;
			go.transform.SetParent(null, false);
			s_objects.Remove(go);
		}

		/// <summary>Calls a parameterless method by name, declared on the most derived class that has one.</summary>
		internal static void Call(Component c, string method)
		{
			if (!s_methods.TryGetValue((c.GetType(), method), out MethodInfo m))
			{
				for (Type t = c.GetType(); m == null && t != null && t != typeof(MonoBehaviour); t = t.BaseType)
				{
					m = t.GetMethod(method, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly, null, Type.EmptyTypes, null);
				}
				s_methods[(c.GetType(), method)] = m;
			}
			if (m != null)
			{
				Invoke(m, c, null);
			}
		}

		static void Invoke(MethodInfo m, Component c, object[] args)
		{
			try
			{
				m.Invoke(c, args);
			}
			catch (TargetInvocationException e)
			{
				System.Runtime.ExceptionServices.ExceptionDispatchInfo.Capture(e.InnerException).Throw();
			}
		}

		/// <summary>Calls a method by name on every behaviour of an object, as an animation event does.</summary>
		internal static void SendMessage(GameObject go, string method, object arg)
		{
			foreach (Component c in go.m_components.ToArray())
			{
				for (Type t = c.GetType(); t != null && t != typeof(MonoBehaviour) && t != typeof(Component); t = t.BaseType)
				{
					MethodInfo m = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
						.FirstOrDefault(x => x.Name == method && x.GetParameters().Length == (arg == null ? 0 : 1));
					if (m != null)
					{
						Invoke(m, c, arg == null ? null : new[] { Convert.ChangeType(arg, m.GetParameters()[0].ParameterType) });
						break;
					}
				}
			}
		}
	}
}

namespace UnityEngine.SceneManagement
{
	public static class SceneManager
	{
		public static void LoadSceneAsync(string sceneName) { EngineLoop.LoadSceneAtEndOfFrame(sceneName); }
	}
}
