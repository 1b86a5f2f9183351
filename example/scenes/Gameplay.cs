using UnityEngine;

public static partial class Scenes
{
	static void SplashScreen()
	{
	}

	static void MainGameplayScene()
	{
	}

}
