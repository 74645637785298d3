// Stand-in for the Unity engine: Resources and assets. Prefabs and art are absent:
// a prefab loads as a blank placeholder GameObject; a sprite, material, texture, audio clip or font
// is a blank object named after its path. Only text assets are real: Resources.Load<TextAsset>
// reads <AppContext.BaseDirectory>/Resources/<path>.<its extension>.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace UnityEngine
{
	public class TextAsset : Object
	{
		readonly byte[] m_bytes;

		internal TextAsset(byte[] bytes)
		{
			m_bytes = bytes;
		}

		public string text
		{
			get { return Encoding.UTF8.GetString(m_bytes); }
		}

		public byte[] bytes
		{
			get { return m_bytes; }
		}
	}

	public class Sprite : Object
	{
	}

	public class Texture : Object
	{
	}

	public class Material : Object
	{
	}

	public class AudioClip : Object
	{
	}

	public class Font : Object
	{
	}

	public class ResourceRequest : AsyncOperation
	{
		internal Object m_asset;

		public Object asset
		{
			get { return m_asset; }
		}
	}

	public static class Resources
	{
		static readonly Dictionary<string, Object> s_cache = new Dictionary<string, Object>();

		internal static void ClearCache()
		{
			s_cache.Clear();
		}

		public static T Load<T>(string path) where T : Object
		{
			return Load(path, typeof(T)) as T;
		}

		public static Object Load(string path, Type systemTypeInstance)
		{
			if (systemTypeInstance == typeof(TextAsset))
			{
				return LoadText(path);
			}
			if (systemTypeInstance == typeof(Object))
			{
				return (Object)LoadText(path) ?? Blank(path, typeof(GameObject));
			}
			return Blank(path, systemTypeInstance);
		}

		public static ResourceRequest LoadAsync(string path)
		{
			return new ResourceRequest { m_asset = Load(path, typeof(Object)) };
		}

		static TextAsset LoadText(string path)
		{
			string full = Path.Combine(AppContext.BaseDirectory, "Resources", path);
			string dir = Path.GetDirectoryName(full);
			if (!Directory.Exists(dir))
			{
				return null;
			}
			string[] files = Directory.GetFiles(dir, Path.GetFileName(full) + ".*");
			Array.Sort(files, StringComparer.Ordinal);
			if (files.Length == 0)
			{
				return null;
			}
			return new TextAsset(File.ReadAllBytes(files[0])) { name = Path.GetFileName(path) };
		}

		// One blank asset per path and type, as Unity hands out the same loaded asset.
		internal static Object Blank(string path, Type type)
		{
			string key = type.FullName + ":" + path;
			Object asset;
			if (s_cache.TryGetValue(key, out asset) && asset != null)
			{
				return asset;
			}
			string n = path.Substring(path.LastIndexOf('/') + 1);
			if (type == typeof(GameObject))
			{
				asset = new GameObject(n, true, true);
			}
			else if (typeof(Component).IsAssignableFrom(type))
			{
				asset = ((GameObject)Blank(path, typeof(GameObject))).GetComponent(type);
			}
			else if (typeof(Object).IsAssignableFrom(type) && !type.IsAbstract)
			{
				asset = (Object)Activator.CreateInstance(type, true);
				asset.name = n;
			}
			else
			{
				return null;
			}
			s_cache[key] = asset;
			return asset;
		}
	}
}
