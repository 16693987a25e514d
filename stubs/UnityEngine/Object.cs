// Stand-in for Unity's object model: Object, GameObject, Component, Behaviour, MonoBehaviour,
// Transform and RectTransform. No rendering: only the hierarchy, names, positions, active state
// and the components that the player loop (EngineLoop) drives.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public class Object
	{
		string m_name = "";
		internal bool m_destroyed;

		public virtual string name { get { return m_name; } set { m_name = value; } }

		internal virtual bool IsDead { get { return m_destroyed; } }

		public static bool operator ==(Object a, Object b)
		{
			bool an = a is null || a.IsDead;
			bool bn = b is null || b.IsDead;
			if (an || bn)
			{
				return an && bn;
			}
			return ReferenceEquals(a, b);
		}

		public static bool operator !=(Object a, Object b) { return !(a == b); }
		public override bool Equals(object o) { return o is Object other && this == other; }
		public override int GetHashCode() { return base.GetHashCode(); }
		public override string ToString() { return name; }

		public static void Destroy(Object obj)
		{
			if (obj is GameObject go)
			{
				EngineLoop.DestroyLater(go);
			}
			else if (obj is Component c)
			{
				// A component is removed at once here and its OnDestroy runs now, where Unity
				// defers destroying any object to the end of the frame.
				EngineLoop.DestroyComponent(c);
			}
		}

		public static void DontDestroyOnLoad(Object target)
		{
			GameObject go = target as GameObject ?? (target as Component)?.gameObject;
			if (go != null)
			{
				go.transform.root.gameObject.m_keep = true;
			}
		}

		/// <summary>Copies the object's hierarchy with its components (fields copied as they are).</summary>
		public static T Instantiate<T>(T original, Vector3 position, Quaternion rotation) where T : Object
		{
			// The rotation argument is ignored, and fields are copied shallowly, so a copied field
			// still refers to the original's objects; Unity remaps references that point inside
			// the copied hierarchy.
			GameObject src = original as GameObject ?? (original as Component).gameObject;
			GameObject copy = GameObject.Clone(src, null);
			copy.transform.position = position;
			return original is GameObject ? copy as T : copy.GetComponent(original.GetType()) as T;
		}
	}

	public class Component : Object
	{
		internal GameObject m_gameObject;
		internal bool m_awoken;
		internal bool m_started;

		public GameObject gameObject { get { return m_gameObject; } }
		public Transform transform { get { return m_gameObject.transform; } }
		public override string name { get { return m_gameObject.name; } set { m_gameObject.name = value; } }
		internal override bool IsDead { get { return m_destroyed || m_gameObject == null || m_gameObject.m_destroyed; } }

		public T GetComponent<T>() { return m_gameObject.GetComponent<T>(); }
		public T[] GetComponents<T>() { return m_gameObject.GetComponents<T>(); }

		/// <summary>Run by the loop after the frame's Updates (animators, sounds).</summary>
		internal virtual void EngineTick() { }

		internal object MemberwiseCopy() { return MemberwiseClone(); }
	}

	public class Behaviour : Component
	{
	}

	public class MonoBehaviour : Behaviour
	{
	}

	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_active = true;
		internal bool m_keep;

		public GameObject() : this("New Game Object") { }

		public GameObject(string name)
		{
			this.name = name;
			// Every object gets a RectTransform here; Unity gives a plain Transform to objects
			// created this way.
			var t = new RectTransform();
			t.m_gameObject = this;
			m_components.Add(t);
			EngineLoop.Register(this);
		}

		public Transform transform { get { return (Transform)m_components[0]; } }
		public GameObject gameObject { get { return this; } }
		public bool activeSelf { get { return m_active; } }

		public bool activeInHierarchy
		{
			get { return m_active && !m_destroyed && (transform.parent == null || transform.parent.gameObject.activeInHierarchy); }
		}

		public void SetActive(bool value) { m_active = value; }

		public T AddComponent<T>() where T : Component { return (T)AddComponent(typeof(T)); }

		public Component AddComponent(Type type)
		{
			var c = (Component)Activator.CreateInstance(type, true);
			c.m_gameObject = this;
			m_components.Add(c);
			EngineLoop.Awake(c);
			return c;
		}

		public T GetComponent<T>()
		{
			foreach (Component c in m_components)
			{
				if (c is T t && !c.m_destroyed)
				{
					return t;
				}
			}
			return default(T);
		}

		public Component GetComponent(Type type)
		{
			return m_components.FirstOrDefault(c => type.IsInstanceOfType(c) && !c.m_destroyed);
		}

		public T[] GetComponents<T>()
		{
			return m_components.Where(c => !c.m_destroyed).OfType<T>().ToArray();
		}

		public static GameObject Find(string name)
		{
			foreach (GameObject go in EngineLoop.Objects)
			{
				if (go.name == name && go.activeInHierarchy)
				{
					return go;
				}
			}
			return null;
		}

		internal static GameObject Clone(GameObject src, Transform parent)
		{
			var copy = new GameObject(src.name);
			copy.m_active = src.m_active;
			var t = (Transform)src.transform.MemberwiseCopy();
			t.m_gameObject = copy;
			t.m_children = new List<Transform>();
			t.m_parent = null;
			copy.m_components[0] = t;
			foreach (Component c in src.m_components.Skip(1))
			{
				// Copied behaviours keep the source's awoken flag and get no Awake call here,
				// though Start runs again; Unity calls Awake on each new copy.
				var cc = (Component)c.MemberwiseCopy();
				cc.m_gameObject = copy;
				cc.m_started = false;
				copy.m_components.Add(cc);
			}
			if (parent != null)
			{
				copy.transform.SetParent(parent, false);
			}
			foreach (Transform child in src.transform.m_children.ToArray())
			{
				Clone(child.gameObject, copy.transform);
			}
			return copy;
		}
	}

	public class Transform : Component
	{
		internal Transform m_parent;
		internal List<Transform> m_children = new List<Transform>();

		public Vector3 localPosition;
		public Vector3 localScale = new Vector3(1, 1, 1);
		public Vector3 localEulerAngles;

		public Transform parent { get { return m_parent; } }
		public int childCount { get { return m_children.Count; } }
		public Transform root { get { return m_parent == null ? this : m_parent.root; } }

		public Vector3 position
		{
			// Adds the parents' positions only and ignores their rotation and scale, which Unity
			// applies.
			get { return m_parent == null ? localPosition : m_parent.position + localPosition; }
			set { localPosition = m_parent == null ? value : value - m_parent.position; }
		}

		public Transform GetChild(int index) { return m_children[index]; }

		public Transform Find(string path)
		{
			Transform t = this;
			foreach (string part in path.Split('/'))
			{
				t = t.m_children.FirstOrDefault(c => c.name == part);
				if (t == null)
				{
					return null;
				}
			}
			return t;
		}

		public void SetParent(Transform parent) { SetParent(parent, true); }

		public void SetParent(Transform parent, bool worldPositionStays)
		{
			Vector3 world = position;
			m_parent?.m_children.Remove(this);
			m_parent = parent;
			parent?.m_children.Add(this);
			if (worldPositionStays)
			{
				position = world;
			}
		}

		public void SetSiblingIndex(int index)
		{
			if (m_parent == null)
			{
				return;
			}
			m_parent.m_children.Remove(this);
			m_parent.m_children.Insert(Math.Max(0, Math.Min(index, m_parent.m_children.Count)), this);
		}

		public void SetAsLastSibling() { SetSiblingIndex(int.MaxValue); }

		/// <summary>The names from the root down, joined by '/'.</summary>
		public string GetPath() { return m_parent == null ? name : m_parent.GetPath() + "/" + name; }
	}

	public class RectTransform : Transform
	{
		public Vector2 sizeDelta = new Vector2(100, 100);

		public Rect rect { get { return new Rect(sizeDelta.x, sizeDelta.y); } }
	}
}
