using UnityEngine;

public static partial class Scenes
{
	static void ComicScene()
	{
	}

	static void GalleryScene()
	{
	}

	static void CreditsScreen()
	{
	}

}
