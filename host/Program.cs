// The host's start: reads the settings, starts the game at scene 0 and drives it by commands, one a line, printing what the screen shows.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using GameServerStandIn;
using UnityEngine;

public static class Program
{
	public static int Main(string[] args)
	{
		Dictionary<string, string> opt = new Dictionary<string, string>();
		for (int i = 0; i + 1 < args.Length; i += 2) opt[args[i].TrimStart('-')] = args[i + 1];
		string prefs = opt.GetValueOrDefault("prefs");
		Server server = null;
		if (!opt.ContainsKey("server"))
		{
			server = new Server();
			server.Start(0);	// a free loopback port
		}
		SceneBuilder.ServerUrl = opt.GetValueOrDefault("server") ?? server.Url;
		Pf360Platform.Load(opt.GetValueOrDefault("account"));
		if (prefs != null && File.Exists(prefs)) PlayerPrefs.LoadFile(prefs);
		TextReader input = opt.ContainsKey("input") ? new StreamReader(opt["input"]) : Console.In;
		try
		{
			SceneBuilder.Load(0);
			string line;
			while (!EngineLoop.QuitRequested && (line = input.ReadLine()) != null)
			{
				line = line.Trim();
				if (line.Length == 0 || line.StartsWith("#")) continue;
				if (!Do(line)) break;
				SceneBuilder.Run(0.2f);	// a few frames, so what the command set off gets handled
			}
		}
		finally
		{
			if (prefs != null) PlayerPrefs.SaveFile(prefs);
			if (server != null) server.Stop();
		}
		return 0;
	}

	// One command; false to stop.
	static bool Do(string line)
	{
		string[] w = line.Split(' ', 2, StringSplitOptions.RemoveEmptyEntries);
		string arg = w.Length > 1 ? w[1].Trim() : null;
		GameObject go = null;
		if ((w[0] == "click" || w[0] == "press" || w[0] == "release" || w[0] == "show" && arg != null) && (go = Find(arg ?? "")) == null)
		{
			Console.WriteLine("error: no object " + arg);
			return true;
		}
		switch (w[0])
		{
		case "click": UIEventListener.Click(go); break;
		case "press": UIEventListener.Press(go, true); break;
		case "release": UIEventListener.Press(go, false); break;
		case "wait":
			float seconds;
			if (float.TryParse(arg ?? "1", System.Globalization.NumberStyles.Float, System.Globalization.CultureInfo.InvariantCulture, out seconds)) SceneBuilder.Run(seconds);
			else Console.WriteLine("error: bad seconds " + arg);
			break;
		case "show": Show(go); break;
		case "pause": EngineLoop.Pause(true); break;
		case "resume": EngineLoop.Pause(false); break;
		case "key":
			if (arg == "escape") Input.PressKey(KeyCode.Escape);
			else Console.WriteLine("error: unknown key " + arg);
			break;
		case "quit": return false;
		default: Console.WriteLine("error: unknown command " + line); break;
		}
		return true;
	}

	// An object by path; "name#n" is the n-th (from 0) of the children so named (a prefab's clones share one name).
	static GameObject Find(string path)
	{
		if (!path.Contains('#')) return GameObject.Find(path);
		string[] parts = path.Split('/');
		GameObject go = GameObject.Find(parts[0]);
		for (int i = 1; i < parts.Length && go != null; i++)
		{
			string[] p = parts[i].Split('#');
			int n = 0;
			if (p.Length > 1 && !int.TryParse(p[1], out n)) return null;
			go = go.transform.Cast<Transform>().Select(t => t.gameObject).Where(c => c.name == p[0]).ElementAtOrDefault(n);
		}
		return go;
	}

	static IEnumerable<GameObject> Tree(GameObject go)
	{
		yield return go;
		foreach (Transform c in go.transform)
			foreach (GameObject d in Tree(c.gameObject)) yield return d;
	}

	static IEnumerable<GameObject> Scene(GameObject root)
	{
		return root != null ? Tree(root) : SceneBuilder.Roots.Where(r => r != null).SelectMany(Tree);
	}

	static string PathOf(Transform t)
	{
		return t.parent == null ? t.name : PathOf(t.parent) + "/" + t.name;
	}

	// The text of the labels on screen under root (whole scene if null), one "path: text" a line.
	static void Show(GameObject root)
	{
		foreach (GameObject go in Scene(root))
		{
			UILabel label = go.GetComponent<UILabel>();
			if (label != null && label.enabled && UIEventListener.Shown(go) && !string.IsNullOrEmpty(label.text))
				Console.WriteLine(PathOf(go.transform) + ": " + label.text.Replace("\n", "\\n"));
		}
	}
}
