// The scenes the game opens, built as the editor would have saved them: each object with the parts its scripts
// use, wired as they expect. Art is a blank placeholder: plain objects with a 4-vertex mesh.
using System;
using UnityEngine;

public static partial class Scenes
{
	public static void RegisterAll()
	{
		Engine.AddScene("SplashScreen", SplashScreen);
		Engine.AddScene("MainGameplayScene", MainGameplayScene);
		Engine.AddScene("ModeScreen", ModeScreen);
		Engine.AddScene("PackSelectScreen", PackSelectScreen);
		Engine.AddScene("LevelSelectionScene", LevelSelectionScene);
		Engine.AddScene("ComicScene", ComicScene);
		Engine.AddScene("GalleryScene", GalleryScene);
		Engine.AddScene("CreditsScreen", CreditsScreen);
		Engine.AddScene("OptionsScreen", OptionsScreen);
		Engine.AddScene("AudioOptionsScreen", AudioOptionsScreen);
		Engine.AddScene("InfiniteModeScreen", InfiniteModeScreen);
		Engine.AddScene("UpsellScreen", UpsellScreen);
		Engine.AddScene("WebUpsellScreen", WebUpsellScreen);
	}

	// A plain object with a 4-vertex mesh, at (x, z) on the plane seen from above, under an optional parent.
	static GameObject Obj(string name, float x, float z, GameObject parent = null)
	{
		GameObject go = new GameObject(name);
		go.AddComponent<MeshFilter>();
		if (parent != null) go.transform.parent = parent.transform;
		go.transform.position = new Vector3(x, 0, z);
		return go;
	}

	// An object carrying a script or engine part.
	static T Part<T>(string name, float x = 0, float z = 0, GameObject parent = null) where T : Component, new()
	{
		return Obj(name, x, z, parent).AddComponent<T>();
	}

	static TextMesh Text(string name, float x, float z, GameObject parent = null)
	{
		return Part<TextMesh>(name, x, z, parent);
	}

	// A sound whose clip lasts the given seconds.
	static AudioSource Sound(string name, float seconds = 0.5f, GameObject parent = null)
	{
		AudioSource source = Part<AudioSource>(name, 0, 0, parent);
		source.clip = new AudioClip { name = name, length = seconds };
		return source;
	}

	static AudioSource[] Sounds(string name, int count, float seconds = 0.5f, GameObject parent = null)
	{
		AudioSource[] sources = new AudioSource[count];
		for (int i = 0; i < count; i++) sources[i] = Sound(name + (i + 1), seconds, parent);
		return sources;
	}

	// The scene's one camera, looking down on the x-z plane from above; size is half the screen's height in world units.
	static Camera Cam(float size)
	{
		Camera camera = Part<Camera>("Camera");
		camera.transform.position = new Vector3(0, 1000, 0);
		camera.orthographicSize = size;
		return camera;
	}

	// The loading message every scene shows while the next one loads, and the screen's music type.
	static void Common(MusicType music, float messageX, float messageZ)
	{
		TextMesh message = Text("LoadingMessage", messageX, messageZ);
		message.text = "Loading...";
		Part<Loading>("Loading").loadingMessage = message.gameObject;
		Part<MenuNavigation>("MenuNavigation").MenuNav = music;
	}
}
