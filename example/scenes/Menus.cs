using UnityEngine;

public static partial class Scenes
{
	static void ModeScreen()
	{
	}

	static void PackSelectScreen()
	{
	}

	static void LevelSelectionScene()
	{
	}

}
