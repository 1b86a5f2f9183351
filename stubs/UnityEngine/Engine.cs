// A stand-in for the Unity engine: the player loop a host drives (the stand-in's own, not Unity API).
// Scenes are registered by name with a builder; a frame runs Start, Update, the frame's destroys and a pending scene load.
using System;
using System.Collections.Generic;
using System.Reflection;

namespace UnityEngine
{
	public static class Engine
	{
		static readonly Dictionary<string, Action> scenes = new Dictionary<string, Action>();
		internal static readonly List<GameObject> objects = new List<GameObject>();
		internal static readonly List<Object> destroyQueue = new List<Object>();
		static readonly List<MonoBehaviour> behaviours = new List<MonoBehaviour>();
		static bool building;
		static string pendingScene;
		static int pendingFrames;

		public static string sceneName { get; private set; }

		// The exceptions the scripts threw, for a host or test to see.
		public static readonly List<Exception> errors = new List<Exception>();

		// Every live object, for the host to find things by name.
		public static IList<GameObject> Objects { get { return objects.AsReadOnly(); } }

		public static void AddScene(string name, Action build) { scenes[name] = build; }

		public static GameObject Find(string name)
		{
			return objects.Find(o => o.name == name && o.active) ?? objects.Find(o => o.name == name);
		}

		public static void LoadScene(string name)
		{
			if (!scenes.ContainsKey(name)) throw new ArgumentException("No scene named " + name);
			foreach (GameObject go in objects.ToArray())
				if (!go.transform.Root.gameObject.keepOnLoad) Remove(go);
			destroyQueue.Clear();
			pendingScene = null;
			sceneName = name;
			Time.timeSinceLevelLoad = 0;
			int first = behaviours.Count;
			building = true;
			try { scenes[name](); }
			finally { building = false; }
			foreach (MonoBehaviour b in behaviours.GetRange(first, behaviours.Count - first)) Call(b, "Awake");
		}

		// The host's prefab: takes an object tree out of the scene, as an asset is in Unity: its scripts get no Awake,
		// Start or Update, Find doesn't see it and a load doesn't remove it; Object.Instantiate makes live copies of it.
		public static GameObject Prefab(GameObject root)
		{
			var tree = new List<GameObject>();
			Collect(root, tree);
			foreach (GameObject g in tree)
			{
				objects.Remove(g);
				foreach (Component c in g.components)
					if (c is MonoBehaviour) behaviours.Remove((MonoBehaviour)c);
			}
			return root;
		}

		// Forgets every object, even those kept across loads, and the clock: a fresh device for a test.
		public static void Reset()
		{
			foreach (GameObject go in objects.ToArray()) Remove(go);
			destroyQueue.Clear();
			pendingScene = null;
			sceneName = null;
			errors.Clear();
			Time.Reset();
			Input.Reset();
		}

		public static void Step()
		{
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (!b.started && Runs(b)) { b.started = true; Call(b, "Start"); }
			foreach (MonoBehaviour b in behaviours.ToArray())
				if (b.started && Runs(b)) Call(b, "Update");
			foreach (Object o in destroyQueue.ToArray()) DestroyNow(o);
			destroyQueue.Clear();
			Input.EndFrame();
			Time.Advance();
			if (pendingScene != null && pendingFrames-- <= 0) LoadScene(pendingScene);
		}

		public static void Run(float seconds)
		{
			for (int i = 0; i < Mathf.RoundToInt(seconds / Time.deltaTime); i++) Step();
		}

		internal static void RequestLoad(string name, int framesLater)
		{
			pendingScene = name;
			pendingFrames = framesLater;
		}

		internal static void Added(MonoBehaviour b)
		{
			behaviours.Add(b);
			if (!building) Call(b, "Awake");
		}

		static bool Runs(MonoBehaviour b) { return !b.destroyed && b.enabled && b.gameObject.active; }

		static void DestroyNow(Object o)
		{
			if (o.destroyed) return;
			GameObject go = o as GameObject;
			if (go != null) { Remove(go); return; }
			Component c = (Component)o;
			c.gameObject.components.Remove(c);
			c.destroyed = true;
			if (c is MonoBehaviour) { behaviours.Remove((MonoBehaviour)c); Call((MonoBehaviour)c, "OnDestroy"); }
		}

		static void Remove(GameObject go)
		{
			if (go.destroyed) return;
			go.transform.parent = null;
			var tree = new List<GameObject>();
			Collect(go, tree);
			go.MarkDestroyed();
			foreach (GameObject g in tree)
			{
				objects.Remove(g);
				foreach (Component c in g.components)
					if (c is MonoBehaviour) { behaviours.Remove((MonoBehaviour)c); Call((MonoBehaviour)c, "OnDestroy"); }
			}
		}

		static void Collect(GameObject go, List<GameObject> tree)
		{
			tree.Add(go);
			foreach (Transform child in go.transform.children) Collect(child.gameObject, tree);
		}

		static void Call(MonoBehaviour b, string message)
		{
			MethodInfo m = b.GetType().GetMethod(message, BindingFlags.Instance | BindingFlags.Public | BindingFlags.NonPublic, null, Type.EmptyTypes, null);
			if (m == null) return;
			try { m.Invoke(b, null); }
			catch (TargetInvocationException e)
			{
				// As in Unity, a script's exception is logged and the frame goes on.
				errors.Add(e.InnerException);
				Console.Error.WriteLine(e.InnerException);
			}
		}
	}
}
