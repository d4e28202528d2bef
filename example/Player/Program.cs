// The Player: the engine's host part. It starts the leaderboard server stand-in, registers the scenes,
// loads the first one and runs frames for the commands it reads, one a line, from stdin.
//   dotnet run --project example/Player -- [--size 800x600] [--scene Login]
using System;
using System.Globalization;
using UnityEngine;

public static class Game
{
	public static void Main(string[] args)
	{
		int width = 1024, height = 768;
		string scene = "Login";
		for (int i = 0; i + 1 < args.Length; i += 2)
		{
			if (args[i] == "--size")
			{
				string[] size = args[i + 1].Split('x');
				width = int.Parse(size[0]);
				height = int.Parse(size[1]);
			}
			else if (args[i] == "--scene") scene = args[i + 1];
		}
		Setup(width, height, scene);
		string line;
		while (!Host.quit && (line = Console.ReadLine()) != null)
		{
			try { Command(line); }
			catch (Exception e) when (e is FormatException || e is IndexOutOfRangeException || e is ArgumentException)
			{
				Host.print("usage: click NAME | swipe DX DY | key Escape | wait SECONDS | net on|off | app pause|resume | show | prefs | quit");
			}
		}
	}

	// Every web request of the scripts goes through http_proxy to the server stand-in on 127.0.0.1.
	public static void Setup(int width, int height, string scene)
	{
		Environment.SetEnvironmentVariable("http_proxy", "http://127.0.0.1:" + LeaderboardServer.Start());
		Environment.SetEnvironmentVariable("no_proxy", null);
		Environment.SetEnvironmentVariable("NO_PROXY", null);
		Screen.width = width;
		Screen.height = height;
		Application.internetReachability = NetworkReachability.ReachableViaLocalAreaNetwork;
		Host.quit = false;
		PlayerPrefs.Load();
		Scenes.Register();
		Host.Load(scene);
		Host.Frame();
	}

	public static void Command(string line)
	{
		string[] words = line.Trim().Split(' ', 2);
		switch (words[0])
		{
			case "click": click(words[1]); break;
			case "swipe":
				string[] d = words[1].Split(' ');
				swipe(float.Parse(d[0], CultureInfo.InvariantCulture), float.Parse(d[1], CultureInfo.InvariantCulture));
				break;
			case "key": Host.Key((KeyCode)Enum.Parse(typeof(KeyCode), words[1])); frames(2); break;
			case "wait": frames((int)Math.Round(float.Parse(words[1], CultureInfo.InvariantCulture) * 60)); break;
			case "net":
				Application.internetReachability = words[1] == "off" ? NetworkReachability.NotReachable : NetworkReachability.ReachableViaLocalAreaNetwork;
				break;
			case "app": Host.Pause(words[1] == "pause"); frames(2); break;
			case "show": show(); break;
			case "prefs": foreach (string p in PlayerPrefs.Lines()) Host.print(p); break;
			case "quit": Host.quit = true; break;
			case "": break;
			default: throw new ArgumentException(line);
		}
	}

	static void frames(int count)
	{
		for (int i = 0; i < count && !Host.quit; i++) Host.Frame();
	}

	// NAME is an object's name, or the end of its path (POPUP/OK); the latest active one is taken.
	public static GameObject find(string name)
	{
		GameObject found = null;
		foreach (GameObject g in Host.Objects)
		{
			string path = Path(g);
			if (g.active && (path == name || path.EndsWith("/" + name))) found = g;
		}
		return found;
	}

	static string Path(GameObject g)
	{
		return g.transform.parent == null ? g.name : Path(g.transform.parent.gameObject) + "/" + g.name;
	}

	static void click(string name)
	{
		GameObject g = find(name);
		if (g == null) { Host.print("no active object " + name); return; }
		Camera camera = (g.layer != 0 || Camera.main == null) ? GUI3DSettings.GetInstance().GUICamera : Camera.main;
		Vector3 p = camera.WorldToScreenPoint(g.transform.position);
		if (p.x < 0 || p.y < 0 || p.x >= Screen.width || p.y >= Screen.height) { Host.print(name + " is off screen"); return; }
		Host.Press(p);
		Host.Frame();
		Host.Release(p);
		frames(3);
	}

	// From the middle of the screen, DX to the right and DY up, in pixels.
	static void swipe(float dx, float dy)
	{
		Vector3 start = new Vector3(Screen.width / 2f, Screen.height / 2f, 0);
		Host.Press(start);
		Host.Frame();
		for (int i = 1; i <= 5; i++)
		{
			Host.Move(start + new Vector3(dx, dy, 0) * (i / 5f));
			Host.Frame();
		}
		Host.Release(start + new Vector3(dx, dy, 0));
		frames(3);
	}

	static void show()
	{
		Host.print("scene " + Application.loadedLevelName);
		foreach (GameObject g in Host.Objects)
			if (g.transform.parent == null) show(g, "  ");
	}

	static void show(GameObject g, string indent)
	{
		if (!g.active) return;
		TextMesh text = g.GetComponent<TextMesh>();
		Host.print(indent + g.name + (text != null ? " \"" + text.text + "\"" : ""));
		foreach (Transform child in g.transform) show(child.gameObject, indent + "  ");
	}
}
