using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A phone just switched on: no objects, a cleared device, and the game's statics as at launch.
public static class Phone
{
	// The value of each of the game's statics before any test ran.
	static Dictionary<FieldInfo, object> launch;

	public static void Fresh(string scene)
	{
		PlayerPrefs.DeleteAll();
		Relaunch(scene);
	}

	// The game started again on the same device: what PlayerPrefs kept stays.
	public static void Relaunch(string scene)
	{
		Engine.Reset();
		if (launch == null)
		{
			launch = new Dictionary<FieldInfo, object>();
			foreach (Type type in typeof(BallManager).Assembly.GetTypes())
				if (!type.ContainsGenericParameters)
					foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
						if (!f.IsLiteral && !f.IsInitOnly) launch[f] = f.GetValue(null);
		}
		foreach (KeyValuePair<FieldInfo, object> pair in launch) pair.Key.SetValue(null, pair.Value);
		Scenes.RegisterAll();
		Engine.LoadScene(scene);
	}

	// Runs frames; the scripts must not have thrown meanwhile.
	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
		Assert.Empty(Engine.errors);
	}

	public static bool Shown(string name) { GameObject o = Engine.Find(name); return o != null && o.activeSelf; }
	public static string Text(string name) { return Engine.Find(name).GetComponent<TextMesh>().text ?? ""; }
	public static BallManager Manager() { return Engine.Find("BallManager").GetComponent<BallManager>(); }

	// The balls in play: the pool's clones that are out.
	public static List<Ball> Balls()
	{
		return Engine.Objects.Where(o => o.activeSelf && o.name == "Ball(Clone)").Select(o => o.GetComponent<Ball>()).ToList();
	}

	// What the game and the plug-in stand-ins print while the action runs.
	public static string Printed(Action action)
	{
		TextWriter console = Console.Out;
		StringWriter printed = new StringWriter();
		Console.SetOut(printed);
		try { action(); }
		finally { Console.SetOut(console); }
		return printed.ToString();
	}
}
