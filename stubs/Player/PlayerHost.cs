// Stand-in for the host program (the engine's player): its commands, shared by the Player's console
// loop and by the tests.
//   tree [path]          the active UI under path (default: UIRoot), with texts, toggles, inputs, buttons
//   click <path>         a click on the object, as the input module would send it
//   type <path> <text>   types text into an input field and ends the edit
//   toggle <path>        clicks a toggle
//   wait <seconds>       lets the game run that long before the next command (the caller runs the frames)
//   quit                 ends the game
// Paths are names from UIRoot down, joined by '/'; a name that is not a direct child is looked up
// among the descendants. name#N is the Nth child of that name (from 1), as in a list of copies.
using System;
using System.Globalization;
using System.Text;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public static class PlayerHost
{
	public const string Usage = "> commands: tree [path] | click <path> | type <path> <text> | toggle <path> | wait <seconds> | quit\n";

	/// <summary>The seconds a "wait" line asks for; null for any other line.</summary>
	public static double? WaitSeconds(string line)
	{
		string[] parts = line.Trim().Split(new[] { ' ' }, StringSplitOptions.RemoveEmptyEntries);
		double seconds;
		if (parts.Length == 2 && parts[0] == "wait" && double.TryParse(parts[1], NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
		{
			return seconds;
		}
		return null;
	}

	/// <summary>Runs one command and returns what it prints; a "wait" is left to the caller.</summary>
	public static string Execute(string line)
	{
		line = line.Trim();
		if (line.Length == 0 || line.StartsWith("#") || WaitSeconds(line) != null)
		{
			return string.Empty;
		}
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1] : null;
		GameObject target;
		switch (parts[0])
		{
			case "quit":
				Application.Quit();
				return string.Empty;
			case "tree":
				target = Resolve(arg ?? "UIRoot");
				if (target == null)
				{
					return Missing(arg);
				}
				StringBuilder sb = new StringBuilder();
				Print(target.transform, 0, sb);
				return sb.ToString();
			case "click":
			case "toggle":
				target = Resolve(arg);
				if (target == null)
				{
					return Missing(arg);
				}
				ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
				return string.Empty;
			case "type":
				target = Resolve(arg);
				InputField input = target == null ? null : Find<InputField>(target);
				if (input == null)
				{
					return target == null ? Missing(arg) : "> no input field at " + arg + "\n";
				}
				input.text = parts.Length > 2 ? parts[2] : string.Empty;
				input.onEndEdit.Invoke(input.text);
				return string.Empty;
		}
		return Usage;
	}

	static string Missing(string path)
	{
		return string.IsNullOrEmpty(path) ? "> a path is needed\n" : "> nothing active at " + path + "\n";
	}

	/// <summary>
	/// The active object at the path, or null. Walks from UIRoot without creating anything
	/// (Transform.Find would, under a placeholder).
	/// </summary>
	public static GameObject Resolve(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			return null;
		}
		GameObject root = GameObject.Find("UIRoot");
		Transform at = root == null ? null : root.transform;
		foreach (string name in path.Split('/'))
		{
			if (at == null || name.Length == 0 || (name == "UIRoot" && at == root.transform))
			{
				continue;
			}
			int hash = name.LastIndexOf('#'), nth;
			if (hash > 0 && int.TryParse(name.Substring(hash + 1), out nth))
			{
				at = Nth(at, name.Substring(0, hash), nth);
				continue;
			}
			at = Child(at, name, false) ?? Child(at, name, true);
		}
		return at == null || !at.gameObject.activeInHierarchy ? null : at.gameObject;
	}

	static Transform Nth(Transform parent, string name, int nth)
	{
		for (int i = 0; i < parent.childCount; i++)
		{
			if (parent.GetChild(i).name == name && --nth == 0)
			{
				return parent.GetChild(i);
			}
		}
		return null;
	}

	static Transform Child(Transform parent, string name, bool deep)
	{
		Transform inactive = null;
		for (int i = 0; i < parent.childCount; i++)
		{
			Transform child = parent.GetChild(i);
			Transform found = child.name == name ? child : (deep ? Child(child, name, true) : null);
			if (found != null)
			{
				if (found.gameObject.activeInHierarchy)
				{
					return found;
				}
				inactive = inactive ?? found;
			}
		}
		return inactive;
	}

	static T Find<T>(GameObject go) where T : Component
	{
		T[] found = go.GetComponents<T>();
		return found.Length > 0 ? found[0] : null;
	}

	/// <summary>The text the object shows (its Text, else its TextMeshPro text), or "".</summary>
	public static string TextOf(GameObject go)
	{
		Text text = Find<Text>(go);
		TMP_Text tmp = Find<TMP_Text>(go);
		if (text != null && text.text.Length > 0)
		{
			return text.text;
		}
		return tmp != null ? tmp.text : string.Empty;
	}

	static void Print(Transform t, int depth, StringBuilder sb)
	{
		if (!t.gameObject.activeInHierarchy)
		{
			return;
		}
		sb.Append(' ', depth * 2).Append(t.name);
		Text text = Find<Text>(t.gameObject);
		TMP_Text tmp = Find<TMP_Text>(t.gameObject);
		InputField input = Find<InputField>(t.gameObject);
		Toggle toggle = Find<Toggle>(t.gameObject);
		Button button = Find<Button>(t.gameObject);
		if (text != null && text.text.Length > 0)
		{
			sb.Append(" \"").Append(text.text.Replace("\n", "\\n")).Append('"');
		}
		if (tmp != null && tmp.text.Length > 0 && (text == null || text.text != tmp.text))
		{
			sb.Append(" \"").Append(tmp.text.Replace("\n", "\\n")).Append('"');
		}
		if (input != null)
		{
			sb.Append(" [input \"").Append(input.text).Append("\"]");
		}
		if (toggle != null)
		{
			sb.Append(toggle.isOn ? " [toggle on]" : " [toggle off]");
		}
		if (button != null)
		{
			sb.Append(button.interactable ? " [button]" : " [button, disabled]");
		}
		sb.Append('\n');
		for (int i = 0; i < t.childCount; i++)
		{
			Print(t.GetChild(i), depth + 1, sb);
		}
	}
}
