// A stand-in for the Unity engine: scene loading, links, the log, PlayerPrefs and Resources.
using System;
using System.Collections.Generic;
using System.IO;

namespace UnityEngine
{
	public static class Application
	{
		// At the end of this frame.
		public static void LoadLevel(string name) { Engine.RequestLoad(name, 0); }
		// At the end of the next frame, so the old scene shows its loading message meanwhile.
		public static void LoadLevelAsync(string name) { Engine.RequestLoad(name, 1); }
		public static void OpenURL(string url) { Console.WriteLine("open URL " + url); }
	}

	public static class Debug
	{
		public static void Log(object message) { Console.WriteLine(message); }
	}

	// The device's saved settings, kept in memory.
	public static class PlayerPrefs
	{
		static readonly SortedDictionary<string, object> store = new SortedDictionary<string, object>();

		public static bool HasKey(string key) { return store.ContainsKey(key); }
		public static void DeleteKey(string key) { store.Remove(key); }
		public static void DeleteAll() { store.Clear(); }
		public static int GetInt(string key) { object v; return store.TryGetValue(key, out v) && v is int ? (int)v : 0; }
		public static float GetFloat(string key) { object v; return store.TryGetValue(key, out v) && v is float ? (float)v : 0; }
		public static string GetString(string key) { object v; return store.TryGetValue(key, out v) && v is string ? (string)v : ""; }
		public static void SetInt(string key, int value) { store[key] = value; }
		public static void SetFloat(string key, float value) { store[key] = value; }
		public static void SetString(string key, string value) { store[key] = value; }

		// Every key and value, for the host's listing.
		public static IEnumerable<KeyValuePair<string, object>> All { get { return store; } }
	}

	public class TextAsset : Object
	{
		public string text { get; internal set; }
	}

	public static class Resources
	{
		// Reads Resources/<path>.txt beside the game; a missing file gives null.
		public static Object Load(string path)
		{
			string file = Path.Combine(AppContext.BaseDirectory, "Resources", path + ".txt");
			return File.Exists(file) ? new TextAsset { name = Path.GetFileName(path), text = File.ReadAllText(file) } : null;
		}

		public static Object Load(string path, Type systemTypeInstance) { return Load(path); }
	}

	public class WWW
	{
		public string error { get; private set; }
		public string data { get; private set; }
	}
}
