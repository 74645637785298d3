// Stand-in for the Unity engine: Instantiate's copy of a GameObject hierarchy with its components.
// As in Unity, a script's copy starts from its field initialisers and takes the source's serialized
// fields (public or [SerializeField]); references into the copied hierarchy point at the copies;
// listeners added at run time are not copied. Awake and OnEnable run once the whole copy is built.
using System;
using System.Collections;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	internal static class Cloner
	{
		public static GameObject Clone(GameObject source, Transform parent, bool worldPositionStays, out Dictionary<Object, Object> map)
		{
			map = new Dictionary<Object, Object>();
			List<GameObject> made = new List<GameObject>();
			GameObject root = CopyTree(source, map, made);
			root.name = source.name + "(Clone)";
			foreach (KeyValuePair<Object, Object> pair in map)
			{
				if (pair.Key is Component && !(pair.Key is Transform))
				{
					CopyFields(pair.Key, pair.Value, map);
				}
			}
			foreach (GameObject go in made)
			{
				go.m_asset = false;
				FrameLoop.Register(go);
				foreach (Component c in go.m_components)
				{
					c.OnAttached();
				}
			}
			Vector3 localPosition = root.transform.localPosition;
			root.transform.SetParent(parent, worldPositionStays);
			if (!worldPositionStays)
			{
				root.transform.localPosition = localPosition;
			}
			if (root.activeInHierarchy)
			{
				root.Propagate(true);
			}
			return root;
		}

		static GameObject CopyTree(GameObject source, Dictionary<Object, Object> map, List<GameObject> made)
		{
			GameObject go = new GameObject(source.name, source.m_placeholder, true);
			made.Add(go);
			go.m_activeSelf = source.m_activeSelf;
			go.m_template = source.m_template;
			go.layer = source.layer;
			map[source] = go;
			map[source.transform] = go.transform;
			RectTransform from = (RectTransform)source.transform, to = (RectTransform)go.transform;
			to.localPosition = from.localPosition;
			to.localScale = from.localScale;
			to.sizeDelta = from.sizeDelta;
			to.pivot = from.pivot;
			to.anchorMin = from.anchorMin;
			to.anchorMax = from.anchorMax;
			to.offsetMin = from.offsetMin;
			to.offsetMax = from.offsetMax;
			foreach (Component c in source.m_components)
			{
				if (c is Transform || !c.Exists)
				{
					continue;
				}
				Component copy = (Component)Activator.CreateInstance(c.GetType(), true);
				copy.m_gameObject = go;
				go.m_components.Add(copy);
				map[c] = copy;
			}
			foreach (Transform child in source.transform.m_children)
			{
				if (child.gameObject.Exists)
				{
					CopyTree(child.gameObject, map, made).transform.SetParent(go.transform, false);
				}
			}
			return go;
		}

		static void CopyFields(Object from, Object to, Dictionary<Object, Object> map)
		{
			Assembly stand_in = typeof(Object).Assembly;
			for (Type t = from.GetType(); t != typeof(Component); t = t.BaseType)
			{
				if (t == typeof(MonoBehaviour))
				{
					continue;
				}
				bool own = t.Assembly == stand_in;
				foreach (FieldInfo f in t.GetFields(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly))
				{
					object value;
					if ((own || IsSerialized(f)) && !f.IsInitOnly && TryCopy(f.GetValue(from), f.FieldType, map, out value))
					{
						f.SetValue(to, value);
					}
				}
			}
		}

		// Unity's rule for a script's serialized field: public and not [NonSerialized], or [SerializeField].
		internal static bool IsSerialized(FieldInfo f)
		{
			return (f.IsPublic && !f.IsDefined(typeof(NonSerializedAttribute), false)) || f.IsDefined(typeof(SerializeField), false);
		}

		// Copies values, strings, Unity objects (remapped), and arrays and lists of them; other
		// references keep the copy's own initial value.
		static bool TryCopy(object value, Type type, Dictionary<Object, Object> map, out object copy)
		{
			copy = value;
			if (value == null || value is string || type.IsValueType)
			{
				return value != null || !type.IsValueType;
			}
			Object o = value as Object;
			if (o != null)
			{
				Object mapped;
				copy = map.TryGetValue(o, out mapped) ? mapped : o;
				return true;
			}
			Array array = value as Array;
			if (array != null && array.Rank == 1)
			{
				Type element = type.GetElementType();
				Array result = Array.CreateInstance(element, array.Length);
				for (int i = 0; i < array.Length; i++)
				{
					object item;
					if (!TryCopy(array.GetValue(i), element, map, out item))
					{
						return false;
					}
					result.SetValue(item, i);
				}
				copy = result;
				return true;
			}
			if (type.IsGenericType && type.GetGenericTypeDefinition() == typeof(List<>))
			{
				Type element = type.GetGenericArguments()[0];
				IList result = (IList)Activator.CreateInstance(type);
				foreach (object each in (IList)value)
				{
					object item;
					if (!TryCopy(each, element, map, out item))
					{
						return false;
					}
					result.Add(item);
				}
				copy = result;
				return true;
			}
			return false;
		}
	}
}
