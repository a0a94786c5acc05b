/*
 * Base for game tests: one in-process content server per run, its addresses passed to the game
 * through environment variables, and a reset of engine, save folder, game state and bundles before
 * each test. Tests load scenes and tap on-screen text, each step followed by running the engine
 * until pending work is done, while Logs collects every log message.
 */
using System;
using System.Collections;
using System.Linq;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

/// <summary>
/// Each test starts from a reset engine, a fresh PlayerPrefs folder and the Player's scenes and
/// assets, with the content server stand-in running in-process.
/// </summary>
public abstract class GameTest
{
	protected static ContentServer Server = StartServer();
	protected readonly List<string> Logs = new List<string>();

	/// <summary>
	/// An explicit static constructor makes the server start exactly when the type is first used,
	/// not earlier at the runtime's choice.
	/// </summary>
	static GameTest() { }

	static ContentServer StartServer()
	{
		var server = ContentServer.Start();
		Environment.SetEnvironmentVariable("CONTENT_API_URL", server.ApiUrl);
		Environment.SetEnvironmentVariable("CONTENT_STORAGE_URL", server.StorageUrl);
		return server;
	}

	protected GameTest()
	{
		EngineHost.Reset();
		EngineHost.Print = null;
		// A new Guid folder per test keeps saved PlayerPrefs from leaking between tests.
		Environment.SetEnvironmentVariable("UNITY_PERSISTENT_DATA_PATH", Path.Combine(Path.GetTempPath(), "game-tests", Guid.NewGuid().ToString("N")));
		GameManager.currentStory = null;
		GameManager.currentLevel = null;
		ResourceManager.UnloadCurrentBundles();
		Scenes.Register();
		Application.logMessageReceived += (condition, stackTrace, type) => Logs.Add(type + ": " + condition);
	}

	protected static void Load(string scene)
	{
		UnityEngine.SceneManagement.SceneManager.LoadScene(scene);
		EngineHost.RunWhilePending();
	}

	protected static void Tap(string text)
	{
		var target = EngineHost.Find(text);
		if (target == null) throw new InvalidOperationException("nothing shows \"" + text + "\": " + string.Join(" | ", EngineHost.ScreenLines()));
		EngineHost.Tap(target);
		EngineHost.RunWhilePending();
	}

	/// <summary>Plays the story level "101" of the server's data from the given part on, count parts at most.</summary>
	protected static void StartLevel101At(string partId, int count = int.MaxValue)
	{
		var levels = (ArrayList)JSON.JsonDecode(File.ReadAllText(Path.Combine(ContentServer.DataFolder, "levels.json")));
		var level = new ContentParser().ParseLevelData(levels.Cast<Hashtable>().First(l => (string)l["id"] == "101"));
		// Parts before partId are dropped, then at most count kept: parts 1 to 5 with partId 3 and
		// count 2 give 3 and 4; an unknown partId leaves none.
		level.levelParts = level.levelParts.SkipWhile(p => p.id != partId).Take(count).ToArray();
		GameManager.currentStory = new StoryData { id = "4", title = "Coffee Shop" };
		GameManager.currentLevel = level;
		Load("Game");
	}

	protected static string Screen { get { return string.Join("\n", EngineHost.ScreenLines()); } }
}
