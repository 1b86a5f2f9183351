using System;
using System.Reflection;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior(DisableTestParallelization = true)]

// A phone just switched on: no objects, a cleared device, and the game's statics as at launch.
public static class Device
{
	public static void Fresh(string scene)
	{
		PlayerPrefs.DeleteAll();
		Relaunch(scene);
	}

	// The game started again on the same device: what PlayerPrefs kept stays.
	public static void Relaunch(string scene)
	{
		Engine.Reset();
		foreach (Type type in typeof(BallManager).Assembly.GetTypes())
		{
			if (type.ContainsGenericParameters) continue;
			foreach (FieldInfo f in type.GetFields(BindingFlags.Static | BindingFlags.Public | BindingFlags.NonPublic))
				if (!f.IsLiteral && !f.IsInitOnly) f.SetValue(null, f.FieldType.IsValueType ? Activator.CreateInstance(f.FieldType) : null);
			if (type.TypeInitializer != null) type.TypeInitializer.Invoke(null, null);
		}
		Scenes.RegisterAll();
		Engine.LoadScene(scene);
	}

	// Runs frames; the scripts must not have thrown meanwhile.
	public static void Wait(float seconds)
	{
		Engine.Run(seconds);
		Assert.Empty(Engine.errors);
	}
}
