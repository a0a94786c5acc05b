using System;
using System.IO;
using UnityEngine;

/// <summary>
/// The scenes, built in code as the scene files would hold them, in build order, and the settings
/// assets and prefabs registered under the Resources paths the game loads. Each scene's file adds
/// its scene and the assets it needs.
/// </summary>
public static partial class Scenes
{
	public static void Register()
	{
		EngineHost.ResourcesFolder = Path.Combine(AppContext.BaseDirectory, "Resources");
		AddLoader();
		AddIntro();
		AddMenu();
		AddLevelMenu();
		AddGame();
		AddServerTest();
		AddLoadBundleTest();
		AddSentenceTest();
		AddVideoTest();
		AddTestMono();
		AddLoadSceneWithDelay();
	}

	static partial void AddLoader();
	static partial void AddIntro();
	static partial void AddMenu();
	static partial void AddLevelMenu();
	static partial void AddGame();
	static partial void AddServerTest();
	static partial void AddLoadBundleTest();
	static partial void AddSentenceTest();
	static partial void AddVideoTest();
	static partial void AddTestMono();
	static partial void AddLoadSceneWithDelay();
}
