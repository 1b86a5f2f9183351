using UnityEngine;

public static partial class Scenes
{
	static void OptionsScreen()
	{
	}

	static void AudioOptionsScreen()
	{
	}

	static void InfiniteModeScreen()
	{
	}

	static void UpsellScreen()
	{
	}

	static void WebUpsellScreen()
	{
	}

}
