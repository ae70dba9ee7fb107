// The host's part of Unity: registers the scenes, starts the engine and the game, runs frames,
// delivers taps and prints the screen as text.
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text;
using UnityEngine;

public static class GameHost
{
	/// <summary>Seconds of frames run after each typed line.</summary>
	public const float SECONDS_PER_LINE = 1f;

	/// <summary>Reads scenes.txt: one line per scene, "Name: Component, Component", and one per prefab,
	/// "prefab Resources/path: Component, Component".</summary>
	public static void RegisterScenes()
	{
		string file = Path.Combine(AppContext.BaseDirectory, "scenes.txt");
		foreach (string raw in File.ReadAllLines(file))
		{
			string line = raw.Trim();
			if (line.Length == 0 || line.StartsWith("#"))
			{
				continue;
			}
			int colon = line.IndexOf(':');
			string[] components = line.Substring(colon + 1).Split(',').Select(s => s.Trim()).Where(s => s.Length > 0).ToArray();
			string name = line.Substring(0, colon).Trim();
			if (name.StartsWith("prefab "))
			{
				Resources.RegisterPrefab(name.Substring(7).Trim(), components);
			}
			else
			{
				EngineHost.RegisterScene(name, components);
			}
		}
	}

	/// <summary>The server stand-in this host started, when the GARLARO_SERVER setting named none.</summary>
	public static GameServer.Server server { get; private set; }

	/// <summary>Points the game's network at the server stand-in: the one GARLARO_SERVER names, else
	/// one started here on a free port.</summary>
	public static void StartServer()
	{
		if (server == null && string.IsNullOrEmpty(Environment.GetEnvironmentVariable("GARLARO_SERVER")))
		{
			server = new GameServer.Server(0);
			Environment.SetEnvironmentVariable("GARLARO_SERVER", server.url);
		}
		else if (server != null && sServerStopped)
		{
			sServerStopped = false;
			server = new GameServer.Server(server.port);
		}
	}

	private static bool sServerStopped;

	/// <summary>Stops the server stand-in this host started; StartServer starts it again, fresh, on
	/// the same port.</summary>
	public static void StopServer()
	{
		server.Dispose();
		sServerStopped = true;
	}

	private static bool sStarted;

	/// <summary>Starts the engine and the game in its start scene, and runs the first frames; a game
	/// started before in this process is restarted, as its restart button does.</summary>
	public static void Start()
	{
		if (server == null)
		{
			StartServer();
		}
		EngineHost.QuitRequested = false;
		if (sStarted)
		{
			GameModel.RestartGame();
		}
		else
		{
			sStarted = true;
			EngineHost.Reset();
			RegisterScenes();
			EngineHost.LoadLevelNow(GameModel.START_SCENE);
			GameModel.instance.Start();
		}
		EngineHost.RunFor(SECONDS_PER_LINE);
	}

	/// <summary>Finds an active component of the named type in the open scene, "Type#N" the N-th
	/// (1 the first) in the screen's order; those the game made come before blank placeholders (a
	/// prefab no scene held, which the game copies).</summary>
	public static Component Find(string componentType)
	{
		string[] typeAndIndex = componentType.Split('#');
		return EngineHost.AllObjects
			.Where(go => go.activeInHierarchy)
			.SelectMany(go => go.GetComponents<Component>())
			.Where(c => c.GetType().Name == typeAndIndex[0])
			.OrderBy(c => EngineHost.IsPlaceholder(c.gameObject))
			.ElementAtOrDefault(typeAndIndex.Length > 1 ? int.Parse(typeAndIndex[1]) - 1 : 0);
	}

	/// <summary>Calls the handler that the component's button would call.</summary>
	public static void Tap(string componentType, string handler, params string[] args)
	{
		if (Find("InputBlocker") != null)
		{
			throw new InvalidOperationException("The screen takes no taps now.");
		}
		Component target = Find(componentType);
		if (target == null)
		{
			throw new ArgumentException("No active " + componentType + " on the screen.");
		}
		MethodInfo method = null;
		for (Type t = target.GetType(); t != null && method == null; t = t.BaseType)
		{
			method = t.GetMethods(BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic | BindingFlags.DeclaredOnly)
				.FirstOrDefault(m => m.Name == handler && (m.GetParameters().Length == args.Length
					|| m.GetParameters().Length == args.Length + 1 && m.GetParameters()[args.Length].ParameterType == typeof(GameObject)));
		}
		if (method == null)
		{
			throw new ArgumentException(componentType + " has no handler " + handler + ".");
		}
		// A last GameObject parameter gets the button's object, as NGUI's button message sends it.
		object[] values = method.GetParameters().Select((p, i) => i < args.Length ? Convert(args[i], p.ParameterType) : target.gameObject).ToArray();
		method.Invoke(target, values);
	}

	private static object Convert(string value, Type type)
	{
		if (type.IsEnum)
		{
			return Enum.Parse(type, value);
		}
		if (type == typeof(Vector2))
		{
			string[] xy = value.Split(',');
			return new Vector2((float)Convert(xy[0], typeof(float)), (float)Convert(xy[1], typeof(float)));
		}
		return System.Convert.ChangeType(value, type, System.Globalization.CultureInfo.InvariantCulture);
	}

	/// <summary>Runs one typed line; returns false when the game should end.</summary>
	public static bool Execute(string line)
	{
		string[] words = line.Split(' ', StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0)
		{
			return true;
		}
		switch (words[0])
		{
			case "tap":
				Tap(words[1], words[2], words.Skip(3).ToArray());
				EngineHost.RunFor(SECONDS_PER_LINE);
				break;
			case "wait":
				EngineHost.RunFor(float.Parse(words[1], System.Globalization.CultureInfo.InvariantCulture));
				break;
			case "quit":
				EngineHost.Quit();
				return false;
			default:
				throw new ArgumentException("Unknown command '" + words[0] + "': use tap <Component> <Handler> [args], wait <seconds> or quit.");
		}
		return !EngineHost.QuitRequested;
	}

	/// <summary>The screen as text: the scene, the open windows (the active one last), then each active
	/// label's text with its path.</summary>
	public static string Screen()
	{
		StringBuilder sb = new StringBuilder();
		sb.AppendLine("== scene: " + EngineHost.CurrentScene + " ==");
		IList<winSystem.BaseWindow> windows = Singleton<winSystem.WinManager>.instance.openedWindows;
		if (windows.Count > 0)
		{
			sb.AppendLine("== windows: " + string.Join(", ", windows.Select(w => w.windowType)) + " ==");
		}
		foreach (GameObject go in EngineHost.AllObjects.Where(g => g.activeInHierarchy))
		{
			foreach (Component c in go.GetComponents<Component>().Where(c => c.GetType().Name == "UILabel"))
			{
				string text = c.GetType().GetProperty("text").GetValue(c) as string;
				if (!string.IsNullOrEmpty(text))
				{
					sb.AppendLine(go.transform.GetPath() + ": " + text);
				}
			}
		}
		return sb.ToString();
	}
}
