// The host's part (what Unity does around the game): builds the world, runs frames at a fixed step and turns text commands
// into mouse, key and GUI input, messages and reports. Used by Program.cs and by the tests.
using System;
using System.Globalization;
using System.IO;
using System.Linq;
using System.Text;
using System.Text.Json;
using TMPro;
using UnityEngine;

public class Host
{
	public const float Frame = 1f / 30f;

	public bool HasQuit { get; private set; }

	public Host(string prefsDir = null)
	{
		if (prefsDir != null) Application.persistentDataPath = prefsDir;
		Engine.Reset();
		PlayerPrefs.Reload();
	}

	// No scene: add Director, as Unity does at start. With a scene name: open that scene only.
	public void Start(string scene = null)
	{
		_ = tk2dUIManager.Instance;	// the UI input manager is part of every scene
		if (scene == null) new GameObject("Director").AddComponent<Director>();
		else Scene.ChangeTo(scene);
		Step(1f);
	}

	// Runs frames of 1/30 s for the given time (at least one).
	public void Step(float seconds)
	{
		int frames = Math.Max(1, (int)Math.Round(seconds / Frame));
		for (int i = 0; i < frames; i++) Engine.Step(Frame);
		if (PriveLio.NativeInterface.QuitRequested) Quit();	// the game asked to quit: the app ends
	}

	// Runs one command line and returns what it printed. Bad input throws ArgumentException.
	public string Run(string commandLine)
	{
		var parts = (commandLine ?? "").Trim().Split((char[])null, 2, StringSplitOptions.RemoveEmptyEntries);
		if (parts.Length == 0) return "";
		string rest = parts.Length > 1 ? parts[1].Trim() : "";
		var args = rest.Split((char[])null, StringSplitOptions.RemoveEmptyEntries);
		switch (parts[0])
		{
			case "send":
				if (args.Length < 2) throw new ArgumentException("send <object> <Method> [arg]");
				var target = Find(args[0]);
				var argText = rest.Split((char[])null, 3, StringSplitOptions.RemoveEmptyEntries).Skip(2).FirstOrDefault();
				if (argText == null) target.SendMessage(args[1]);
				else if (int.TryParse(argText, NumberStyles.Integer, CultureInfo.InvariantCulture, out int n)) target.SendMessage(args[1], n);
				else target.SendMessage(args[1], argText);
				Step(2 * Frame);
				return "";
			case "tap":
				if (args.Length != 1) throw new ArgumentException("tap <object>");
				Drag(Find(args[0]));
				return "";
			case "drag":
				if (args.Length == 0) throw new ArgumentException("drag <object> <object> ...");
				Drag(args.Select(Find).ToArray());
				return "";
			case "gui":
				if (args.Length == 0) return Controls();
				string text = rest.Substring(args[0].Length).Trim();
				if (text.Length == 0) GUI.HostClick(args[0]);
				else GUI.HostType(args[0], text);
				Step(2 * Frame);
				return "";
			case "key":
				if (args.Length != 1 || !Enum.TryParse(args[0], true, out KeyCode key)) throw new ArgumentException("key escape");
				Input.PressKey(key);
				Step(2 * Frame);
				return "";
			case "wait":
				if (args.Length != 1 || !float.TryParse(args[0], NumberStyles.Float, CultureInfo.InvariantCulture, out float s))
					throw new ArgumentException("wait <seconds>");
				Step(s);
				return "";
			case "dump":
				return Dump();
			case "prefs":
				return Prefs();
			case "quit":
				Quit();
				return "";
			default:
				throw new ArgumentException("unknown command: " + parts[0]);
		}
	}

	public void Quit()
	{
		if (HasQuit) return;
		HasQuit = true;
		Engine.Quit();
	}

	// The first active object with that name, or the object with that instance id ("#12").
	public GameObject Find(string nameOrId)
	{
		int id = 0;
		bool byId = nameOrId.StartsWith("#") && int.TryParse(nameOrId.Substring(1), out id);
		var go = Engine.Objects.FirstOrDefault(g => g.activeInHierarchy && (byId ? g.GetInstanceID() == id : g.name == nameOrId));
		if (go == null) throw new ArgumentException("no active object " + nameOrId);
		return go;
	}

	public Vector3 ScreenPoint(GameObject go)
	{
		var p = Camera.main.WorldToScreenPoint(go.transform.position);
		return new Vector3(p.x, p.y, 0f);
	}

	// Mouse down over the first object, moved over each next one, released over the last; two frames at each.
	public void Drag(params GameObject[] path)
	{
		foreach (var go in path)
		{
			Input.SetMouse(ScreenPoint(go), true);
			Step(2 * Frame);
		}
		Input.SetMouse(ScreenPoint(path[path.Length - 1]), false);
		Step(2 * Frame);
	}

	// Each active object with a text or a 2D Toolkit sprite: #id name (screenX,screenY) "text" or sprite name.
	public string Dump()
	{
		var sb = new StringBuilder();
		foreach (var go in Engine.Objects.Where(g => g.activeInHierarchy))
		{
			var tmp = go.GetComponent<TextMeshPro>();
			var sprite = go.GetComponent<tk2dBaseSprite>();
			if (tmp == null && sprite == null) continue;
			var p = ScreenPoint(go);
			string what = tmp != null ? "\"" + (tmp.text ?? "").Replace("\n", "\\n") + "\"" : "sprite " + sprite.spriteName;
			sb.AppendLine(string.Format(CultureInfo.InvariantCulture, "#{0} {1} ({2:0},{3:0}) {4}", go.GetInstanceID(), go.name, p.x, p.y, what).TrimEnd());
		}
		return sb.ToString();
	}

	// Every PlayerPrefs key=value, sorted by key (the prefs are saved first).
	public string Prefs()
	{
		PlayerPrefs.Save();
		if (!File.Exists(PlayerPrefs.FilePath)) return "";
		using var doc = JsonDocument.Parse(File.ReadAllText(PlayerPrefs.FilePath));
		var sb = new StringBuilder();
		foreach (var p in doc.RootElement.EnumerateObject().OrderBy(p => p.Name, StringComparer.Ordinal))
			sb.AppendLine(p.Name + "=" + p.Value.ToString());
		return sb.ToString();
	}

	// The editor GUI's controls drawn in the last frame.
	public string Controls()
	{
		var sb = new StringBuilder();
		foreach (var c in GUI.LastControls)
			sb.AppendLine((c.kind == "Button" ? c.kind + " " + c.key : c.kind + " " + c.key + " = " + c.value).TrimEnd());
		return sb.ToString();
	}
}
