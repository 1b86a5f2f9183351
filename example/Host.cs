// The host's commands: click, hold, drag, tilt, wait, load, show and prefs, acting on the engine stand-in as the device would.
using System;
using System.Globalization;
using System.Linq;
using UnityEngine;

public static class Host
{
	// Registers every scene and loads the first one.
	public static void Start()
	{
		Scenes.RegisterAll();
		Engine.LoadScene("SplashScreen");
	}

	public static void Execute(string line)
	{
		string[] words = line.Split(new[] { ' ', '\t' }, StringSplitOptions.RemoveEmptyEntries);
		if (words.Length == 0) return;
		switch (words[0])
		{
			case "click": Click(Arg(words, 1)); break;
			case "hold": Hold(Arg(words, 1), Number(words, 2)); break;
			case "drag": Drag(Arg(words, 1), Number(words, 2), Number(words, 3)); break;
			case "tilt": Input.acceleration = new Vector3(0, Number(words, 1), 0); Engine.Step(); break;
			case "wait": Engine.Run(Number(words, 1)); break;
			case "load": Engine.LoadScene(Arg(words, 1)); break;
			case "show": Console.WriteLine(Show()); break;
			case "prefs": foreach (var pair in PlayerPrefs.All) Console.WriteLine(pair.Key + " = " + pair.Value); break;
			default: throw new ArgumentException("unknown command: " + words[0]);
		}
	}

	// Presses on the object's screen point for a frame, then releases for a frame.
	public static void Click(string name)
	{
		Press(ScreenPoint(name));
		Release();
	}

	// Presses on the object's screen point, keeps it pressed while the frames of the given seconds run, then releases for a frame.
	public static void Hold(string name, float seconds)
	{
		Press(ScreenPoint(name));
		Engine.Run(seconds);
		Release();
	}

	// Presses on the object, moves by dx, dy pixels over a few frames, and releases.
	public static void Drag(string name, float dx, float dy)
	{
		Vector3 start = ScreenPoint(name);
		Press(start);
		const int steps = 10;
		for (int i = 1; i <= steps; i++)
		{
			Input.mousePosition = start + new Vector3(dx * i / steps, dy * i / steps, 0);
			Engine.Step();
		}
		Release();
	}

	// The scene's name and the text of each active TextMesh.
	public static string Show()
	{
		var texts = Engine.Objects.Where(o => o.activeSelf && o.GetComponent<TextMesh>() != null)
			.Select(o => o.name + ": " + o.GetComponent<TextMesh>().text);
		return "scene " + Engine.sceneName + Environment.NewLine + string.Join(Environment.NewLine, texts);
	}

	public static Vector3 ScreenPoint(string name)
	{
		GameObject target = Engine.Find(name);
		if (target == null) throw new ArgumentException("nothing named " + name + " in " + Engine.sceneName);
		Camera camera = Engine.Objects.Select(o => o.GetComponent<Camera>()).First(c => c != null);
		return camera.WorldToScreenPoint(target.transform.position);
	}

	// Puts the pointer down on a screen point for a frame, or lifts it for a frame.
	public static void Press(Vector3 point)
	{
		Input.mousePosition = point;
		Input.mouseButton = true;
		Engine.Step();
	}

	public static void Release()
	{
		Input.mouseButton = false;
		Engine.Step();
	}

	static string Arg(string[] words, int i)
	{
		if (words.Length <= i) throw new ArgumentException("missing argument for " + words[0]);
		return words[i];
	}

	static float Number(string[] words, int i) { return float.Parse(Arg(words, i), CultureInfo.InvariantCulture); }
}
