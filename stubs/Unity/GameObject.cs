// Stand-in for the Unity engine: GameObject with its components, active state and lifecycle.
// A placeholder (an object loaded from a prefab path, which does not exist here) answers a
// lookup of a missing child with a blank child of that name, and GetComponent of a missing
// concrete component with a blank one added on demand. A GameObject that a blank script refers to
// is a template (a list's item prefab): it and its copies carry the engine's components but none
// of the game's own MonoBehaviours, which the code adds itself, but for the few that the code only
// looks up on them (TemplateBehaviours), which the prefab carries.
using System;
using System.Collections.Generic;
using System.Linq;

namespace UnityEngine
{
	public sealed class GameObject : Object
	{
		internal readonly List<Component> m_components = new List<Component>();
		internal bool m_activeSelf = true;
		internal bool m_placeholder;
		internal bool m_template;
		internal bool m_asset;
		internal bool m_destroying;
		Transform m_transform;

		public GameObject() : this("New Game Object")
		{
		}

		public GameObject(string name) : this(name, false, false)
		{
		}

		internal GameObject(string name, bool placeholder, bool asset)
		{
			this.name = name;
			m_placeholder = placeholder;
			m_asset = asset;
			// UI objects carry a RectTransform in place of the Transform; here every object does.
			m_transform = new RectTransform();
			Attach(m_transform);
			if (!asset)
			{
				FrameLoop.Register(this);
			}
		}

		public Transform transform
		{
			get { return m_transform; }
		}

		public GameObject gameObject
		{
			get { return this; }
		}

		public int layer { get; set; }

		public bool activeSelf
		{
			get { return m_activeSelf; }
		}

		public bool activeInHierarchy
		{
			get
			{
				if (m_asset || m_destroyed)
				{
					return false;
				}
				for (Transform t = m_transform; t != null; t = t.m_parent)
				{
					if (!t.m_gameObject.m_activeSelf || t.m_gameObject.m_destroying)
					{
						return false;
					}
				}
				return true;
			}
		}

		public void SetActive(bool value)
		{
			if (m_destroyed || m_activeSelf == value)
			{
				return;
			}
			bool before = activeInHierarchy;
			m_activeSelf = value;
			if (activeInHierarchy != before)
			{
				Propagate(!before);
			}
		}

		// Runs the lifecycle of this object and of its descendants whose activeInHierarchy changed
		// with it.
		internal void Propagate(bool active)
		{
			foreach (Component c in m_components.ToArray())
			{
				if (c.Exists && c.m_gameObject == this && activeInHierarchy == active)
				{
					if (active)
					{
						c.OnActivated();
					}
					else
					{
						c.OnDeactivated();
					}
				}
			}
			foreach (Transform child in m_transform.m_children.ToArray())
			{
				if (child.m_gameObject.m_activeSelf)
				{
					child.m_gameObject.Propagate(active);
				}
			}
		}

		void Attach(Component c)
		{
			c.m_gameObject = this;
			m_components.Add(c);
		}

		public T AddComponent<T>() where T : Component
		{
			return (T)AddComponent(typeof(T));
		}

		public Component AddComponent(Type type)
		{
			return AddComponent(type, false);
		}

		// A blank script of a placeholder comes as from the prefab: each of its serialized object
		// references (a public or [SerializeField] GameObject or component field of the game's
		// own classes) points at a blank child named after the field, set before Awake.
		Component AddComponent(Type type, bool blank)
		{
			if (typeof(Transform).IsAssignableFrom(type))
			{
				return m_transform;
			}
			Component c = (Component)Activator.CreateInstance(type, true);
			Attach(c);
			for (Type t = type; blank && t.Assembly != typeof(GameObject).Assembly; t = t.BaseType)
			{
				foreach (System.Reflection.FieldInfo f in t.GetFields(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic | System.Reflection.BindingFlags.DeclaredOnly))
				{
					if (Cloner.IsSerialized(f) && !f.IsInitOnly && f.GetValue(c) == null && (f.FieldType == typeof(GameObject) || IsBlankable(f.FieldType)))
					{
						GameObject child = m_transform.Find(f.Name).gameObject;
						child.m_template = f.FieldType == typeof(GameObject);
						f.SetValue(c, f.FieldType == typeof(GameObject) ? (object)child : child.GetComponent(f.FieldType));
					}
				}
			}
			c.OnAttached();
			if (activeInHierarchy)
			{
				c.OnActivated();
			}
			return c;
		}

		// A game script with a BindWidgets method is no part of a prefab: the views add it to a row
		// themselves, and bind its widgets, when GetComponent finds none.
		internal static bool IsBlankable(Type type)
		{
			return typeof(Component).IsAssignableFrom(type) && !type.IsAbstract && !type.ContainsGenericParameters
				&& type.GetConstructor(System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) != null
				&& type.GetMethod("BindWidgets", System.Reflection.BindingFlags.Instance | System.Reflection.BindingFlags.Public | System.Reflection.BindingFlags.NonPublic, null, Type.EmptyTypes, null) == null;
		}

		static readonly string[] TemplateBehaviours = { "TreasureViewItem" };

		// A MonoBehaviour of the game itself, not a game subclass of an engine component (a Button),
		// that the prefab's template does not carry.
		static bool IsGameBehaviour(Type type)
		{
			if (Array.IndexOf(TemplateBehaviours, type.Name) >= 0)
			{
				return false;
			}
			while (type.Assembly != typeof(GameObject).Assembly)
			{
				type = type.BaseType;
			}
			return type == typeof(MonoBehaviour);
		}

		public T GetComponent<T>()
		{
			return (T)(object)GetComponent(typeof(T));
		}

		public Component GetComponent(Type type)
		{
			if (m_destroyed)
			{
				return null;
			}
			foreach (Component c in m_components)
			{
				if (type.IsInstanceOfType(c) && c.Exists)
				{
					return c;
				}
			}
			if (m_placeholder && IsBlankable(type) && !(m_template && IsGameBehaviour(type)))
			{
				return AddComponent(type, true);
			}
			return null;
		}

		public T[] GetComponents<T>()
		{
			return m_components.OfType<T>().Where(c => ((Component)(object)c).Exists).ToArray();
		}

		// The components of the active objects at and under this one.
		public T[] GetComponentsInChildren<T>()
		{
			List<T> list = new List<T>();
			Collect(this, list);
			return list.ToArray();
		}

		static void Collect<T>(GameObject go, List<T> list)
		{
			if (!go.activeInHierarchy && !go.m_asset)
			{
				return;
			}
			list.AddRange(go.GetComponents<T>());
			foreach (Transform child in go.m_transform.m_children)
			{
				Collect(child.m_gameObject, list);
			}
		}

		public T GetComponentInParent<T>()
		{
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				foreach (Component c in t.m_gameObject.m_components)
				{
					if (c is T && c.Exists)
					{
						return (T)(object)c;
					}
				}
			}
			return default(T);
		}

		public T[] GetComponentsInParent<T>()
		{
			List<T> list = new List<T>();
			for (Transform t = m_transform; t != null; t = t.m_parent)
			{
				list.AddRange(t.m_gameObject.GetComponents<T>());
			}
			return list.ToArray();
		}

		internal void RemoveComponent(Component c)
		{
			m_components.Remove(c);
		}

		// Finds an active object by name, or by a '/' path from a root object.
		public static GameObject Find(string name)
		{
			string root = name, rest = null;
			if (name.Contains("/"))
			{
				string path = name.TrimStart('/');
				int slash = path.IndexOf('/');
				root = path.Substring(0, slash);
				rest = path.Substring(slash + 1);
			}
			foreach (GameObject go in FrameLoop.AllObjects())
			{
				if (go.name != root || !go.activeInHierarchy)
				{
					continue;
				}
				if (rest == null)
				{
					return go;
				}
				if (go.m_transform.m_parent == null)
				{
					Transform t = go.m_transform.Find(rest, false);
					if (t != null && t.gameObject.activeInHierarchy)
					{
						return t.gameObject;
					}
				}
			}
			return null;
		}
	}
}
