// Stand-in for the Unity engine: Application, Debug, PlayerPrefs (kept in a file under
// persistentDataPath), SystemInfo, Screen, Input and LayerMask.
using System;
using System.Collections.Generic;
using System.IO;
using System.Runtime.InteropServices;
using System.Text.Json;

namespace UnityEngine
{
	public enum RuntimePlatform
	{
		OSXEditor = 0,
		OSXPlayer = 1,
		WindowsPlayer = 2,
		WindowsEditor = 7,
		IPhonePlayer = 8,
		Android = 11,
		LinuxPlayer = 13,
		LinuxEditor = 16,
		WebGLPlayer = 17
	}

	public enum NetworkReachability
	{
		NotReachable = 0,
		ReachableViaCarrierDataNetwork = 1,
		ReachableViaLocalAreaNetwork = 2
	}

	public static class Application
	{
		static string s_persistentDataPath;

		// An editor, so the game takes its editor paths: the macOS editor on macOS, else the Windows
		// editor, as the game's code knows only those two.
		public static RuntimePlatform platform
		{
			get { return RuntimeInformation.IsOSPlatform(OSPlatform.OSX) ? RuntimePlatform.OSXEditor : RuntimePlatform.WindowsEditor; }
		}

		// GAME_DATA_PATH when set, else a folder under the user's home (or the temp folder).
		public static string persistentDataPath
		{
			get
			{
				if (s_persistentDataPath == null)
				{
					string path = Environment.GetEnvironmentVariable("GAME_DATA_PATH");
					if (string.IsNullOrEmpty(path))
					{
						string home = Environment.GetFolderPath(Environment.SpecialFolder.UserProfile);
						path = Path.Combine(string.IsNullOrEmpty(home) ? Path.GetTempPath() : home, ".b2client");
					}
					SetPersistentDataPath(path);
				}
				return s_persistentDataPath;
			}
		}

		internal static void SetPersistentDataPath(string path)
		{
			Directory.CreateDirectory(path);
			s_persistentDataPath = path;
			PlayerPrefs.Load();
		}

		public static string dataPath
		{
			get { return AppContext.BaseDirectory.TrimEnd('/', '\\'); }
		}

		public static string version { get; } = "1.0.0";

		public static NetworkReachability internetReachability
		{
			get { return NetworkReachability.ReachableViaLocalAreaNetwork; }
		}

		public static int targetFrameRate { get; set; } = -1;

		public static void Quit()
		{
			FrameLoop.QuitRequested = true;
		}
	}

	public static class Debug
	{
		static readonly object s_lock = new object();

		static void Write(TextWriter writer, object message)
		{
			lock (s_lock)
			{
				writer.WriteLine(message == null ? "Null" : message.ToString());
				writer.Flush();
			}
		}

		public static void Log(object message)
		{
			Write(Console.Out, message);
		}

		public static void Log(object message, Object context)
		{
			Log(message);
		}

		public static void LogFormat(string format, params object[] args)
		{
			Write(Console.Out, string.Format(format, args));
		}

		public static void LogWarning(object message)
		{
			Write(Console.Out, message);
		}

		public static void LogError(object message)
		{
			Write(Console.Error, message);
		}

		public static void LogErrorFormat(string format, params object[] args)
		{
			Write(Console.Error, string.Format(format, args));
		}

		public static void LogException(Exception exception)
		{
			Write(Console.Error, exception);
		}
	}

	// Kept in one JSON file under persistentDataPath, written on every change.
	public static class PlayerPrefs
	{
		static Dictionary<string, JsonElement> s_values;
		static readonly object s_lock = new object();

		static string FilePath
		{
			get { return Path.Combine(Application.persistentDataPath, "playerprefs.json"); }
		}

		internal static void Load()
		{
			lock (s_lock)
			{
				string file = FilePath;
				s_values = File.Exists(file)
					? JsonSerializer.Deserialize<Dictionary<string, JsonElement>>(File.ReadAllText(file)) ?? new Dictionary<string, JsonElement>()
					: new Dictionary<string, JsonElement>();
			}
		}

		static Dictionary<string, JsonElement> Values
		{
			get
			{
				if (s_values == null)
				{
					Load();
				}
				return s_values;
			}
		}

		static void Set(string key, object value)
		{
			lock (s_lock)
			{
				Values[key] = JsonSerializer.SerializeToElement(value);
				Save();
			}
		}

		static bool TryGet(string key, JsonValueKind kind, out JsonElement value)
		{
			lock (s_lock)
			{
				return Values.TryGetValue(key, out value) && value.ValueKind == kind;
			}
		}

		public static void SetInt(string key, int value)
		{
			Set(key, value);
		}

		public static int GetInt(string key, int defaultValue = 0)
		{
			JsonElement v;
			int i;
			return TryGet(key, JsonValueKind.Number, out v) && v.TryGetInt32(out i) ? i : defaultValue;
		}

		public static void SetString(string key, string value)
		{
			Set(key, value ?? string.Empty);
		}

		public static string GetString(string key, string defaultValue = "")
		{
			JsonElement v;
			return TryGet(key, JsonValueKind.String, out v) ? v.GetString() : defaultValue;
		}

		public static void Save()
		{
			lock (s_lock)
			{
				File.WriteAllText(FilePath, JsonSerializer.Serialize(Values));
			}
		}
	}

	public static class SystemInfo
	{
		// GAME_DEVICE_NAME stands for another machine's name (the editor SDK bridge picks its test
		// user by it); read at each call so a test can switch users.
		public static string deviceName
		{
			get { return Environment.GetEnvironmentVariable("GAME_DEVICE_NAME") ?? Environment.MachineName; }
		}
	}

	public static class Screen
	{
		public static int width { get; } = 1280;

		public static int height { get; } = 720;
	}

	// No device input here: the pointer is where the last pointer event sent to an object put it,
	// and a click or pointer-up counts as the mouse button going up in that frame.
	public static class Input
	{
		static bool s_mouseUp;

		public static Vector3 mousePosition { get; internal set; }

		public static int touchCount
		{
			get { return 0; }
		}

		public static bool GetMouseButtonUp(int button)
		{
			return button == 0 && s_mouseUp;
		}

		internal static void PointerReleased(Vector2 position)
		{
			mousePosition = position;
			s_mouseUp = true;
		}

		internal static void EndFrame()
		{
			s_mouseUp = false;
		}
	}

	public struct LayerMask
	{
		static readonly List<string> s_layers = new List<string> { "Default", "TransparentFX", "Ignore Raycast", "", "Water", "UI", "", "" };

		// The built-in layers; a project layer (the project settings are absent) takes the next
		// free slot on first use.
		public static int NameToLayer(string layerName)
		{
			lock (s_layers)
			{
				int index = s_layers.IndexOf(layerName);
				if (index < 0 && !string.IsNullOrEmpty(layerName) && s_layers.Count < 32)
				{
					s_layers.Add(layerName);
					index = s_layers.Count - 1;
				}
				return index;
			}
		}
	}
}
