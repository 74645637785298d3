// Stand-in for the host program (the engine's player): it creates the scene's start object with the
// game's Main on it, runs the engine stand-in's frame loop in real time, and between frames takes
// commands from standard input so that a person or a script can use the game:
//   tree [path]          the active UI under path (default: UIRoot), with texts, toggles, inputs, buttons
//   click <path>         a click on the object, as the input module would send it
//   type <path> <text>   types text into an input field and ends the edit
//   toggle <path>        clicks a toggle
//   wait <seconds>       lets the game run that long before the next command
//   quit                 ends the game
// Paths are names from UIRoot down, joined by '/'; a name that is not a direct child is looked up
// among the descendants.
using System;
using System.Collections.Concurrent;
using System.Diagnostics;
using System.Globalization;
using System.Text;
using System.Threading;
using TMPro;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

static class Program
{
	const float FrameSeconds = 1f / 30f;
	static readonly BlockingCollection<string> s_commands = new BlockingCollection<string>();

	static int Main(string[] args)
	{
		Console.OutputEncoding = Encoding.UTF8;
		new Thread(ReadInput) { IsBackground = true }.Start();
		new GameObject("Main").AddComponent<global::Main>();

		Stopwatch clock = Stopwatch.StartNew();
		double last = 0, waitUntil = 0;
		while (!FrameLoop.QuitRequested)
		{
			double now = clock.Elapsed.TotalSeconds;
			FrameLoop.Step((float)(now - last));
			last = now;
			string line;
			while (now >= waitUntil && s_commands.TryTake(out line))
			{
				waitUntil = Run(line.Trim(), now);
			}
			double sleep = FrameSeconds - (clock.Elapsed.TotalSeconds - now);
			if (sleep > 0)
			{
				Thread.Sleep(TimeSpan.FromSeconds(sleep));
			}
		}
		Console.Out.Flush();
		// The game's socket threads are foreground threads; the process ends here as the engine's would.
		Environment.Exit(0);
		return 0;
	}

	static void ReadInput()
	{
		string line;
		while ((line = Console.ReadLine()) != null)
		{
			s_commands.Add(line);
		}
		s_commands.Add("quit");
	}

	// Runs one command; returns the time before which no further command is taken.
	static double Run(string line, double now)
	{
		if (line.Length == 0 || line.StartsWith("#"))
		{
			return now;
		}
		string[] parts = line.Split(new[] { ' ' }, 3, StringSplitOptions.RemoveEmptyEntries);
		string arg = parts.Length > 1 ? parts[1] : null;
		GameObject target = null;
		switch (parts[0])
		{
			case "quit":
				Application.Quit();
				return now;
			case "wait":
				double seconds;
				if (arg != null && double.TryParse(arg, NumberStyles.Float, CultureInfo.InvariantCulture, out seconds))
				{
					return now + seconds;
				}
				break;
			case "tree":
				target = Resolve(arg ?? "UIRoot");
				if (target != null)
				{
					StringBuilder sb = new StringBuilder();
					Print(target.transform, 0, sb);
					Console.Write(sb.ToString());
				}
				return now;
			case "click":
			case "toggle":
				target = Resolve(arg);
				if (target != null)
				{
					ExecuteEvents.Execute(target, new PointerEventData(EventSystem.current), ExecuteEvents.pointerClickHandler);
				}
				return now;
			case "type":
				target = Resolve(arg);
				InputField input = target == null ? null : Find<InputField>(target);
				if (input != null)
				{
					input.text = parts.Length > 2 ? parts[2] : string.Empty;
					input.onEndEdit.Invoke(input.text);
				}
				else if (target != null)
				{
					Console.WriteLine("> no input field at " + arg);
				}
				return now;
		}
		Console.WriteLine("> commands: tree [path] | click <path> | type <path> <text> | toggle <path> | wait <seconds> | quit");
		return now;
	}

	// Walks the path from UIRoot without creating anything (Transform.Find would, under a placeholder).
	static GameObject Resolve(string path)
	{
		if (string.IsNullOrEmpty(path))
		{
			Console.WriteLine("> a path is needed");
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
			at = Child(at, name, false) ?? Child(at, name, true);
		}
		if (at == null || !at.gameObject.activeInHierarchy)
		{
			Console.WriteLine("> nothing active at " + path);
			return null;
		}
		return at.gameObject;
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
		if (tmp != null && tmp.text.Length > 0)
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
