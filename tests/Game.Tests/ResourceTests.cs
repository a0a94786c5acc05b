/*
 * Checks asset and bundle downloads through ResourceManager: the progress shown while a level
 * loads, errors that stop a download, a foreground request that takes over a background one, and
 * files kept under LocalFiles. Get passes the error list and the finished flag as callbacks and
 * runs the host until no work is pending, so _errors and _finished hold what the download
 * reported.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class ResourceTests : GameTest
{
	/// <summary>
	/// These collect the callbacks' errors and completion; each test instance starts with an empty
	/// list and false.
	/// </summary>
	readonly List<string> _errors = new List<string>();
	bool _finished;

	void Get(params string[] names)
	{
		ResourceManager.GetAssets(_errors.Add, p => { }, () => _finished = true, names);
		EngineHost.RunWhilePending();
	}

	[Fact]
	public void LoadBundleTestPlaysSuitcaseAndPlacesThePrefabFromItsBundles()
	{
		Load("LoadBundleTest");
		var objects = EngineHost.SceneObjects().ToList();
		var source = objects.Single(go => go.name == "PlayAudio").GetComponent<AudioSource>();
		Assert.Equal("suitcase", source.clip.name);
		Assert.True(source.isPlaying);
		// The prefab's clone must be placed under the Canvas.
		Assert.Equal("Canvas", objects.Single(go => go.name == "test_anim_prefab(Clone)").transform.parent.name);
	}

	[Fact]
	public void TheLevelWithBundlesShowsItsProgressRiseToOneThenPlaysItsFirstLineWithTheBundlesClip()
	{
		Load("Menu");
		Tap("Coffee Shop");
		EngineHost.Tap(EngineHost.Find("1"));
		// One step after tapping the level the loading screen exists; the bar's fill is sampled
		// every step, at most 60 times, while the loading text stays on screen.
		EngineHost.Step();
		var bar = EngineHost.Find("加载中 Loading").transform.parent.GetComponentInChildren<Image>();
		var progress = new List<float>();
		for (int i = 0; i < 60 && Screen.Contains("加载中 Loading"); i++) { progress.Add(bar.fillAmount); EngineHost.Step(); }
		// A file, the manifest and two bundles: a quarter each.
		Assert.Equal(new[] { 0f, .25f, .5f, .75f, 1f }, progress.SkipWhile(p => p > 0).Distinct());
		// When loading ends, the first line shows and the level's AudioSource holds a clip from
		// the bundles.
		EngineHost.Run(0.2f);
		Assert.StartsWith("Hello! Welcome!", Screen);
		Assert.Equal("tom_hello", EngineHost.Find("Level").GetComponent<AudioSource>().clip.name);
	}

	[Fact]
	public void AMissingFileOrBundleReachesOnErrorAndStopsTheDownload()
	{
		// In a level, onError logs it and hides the loading screen; the level does not start, the back button stays.
		Load("Menu");
		Tap("Coffee Shop");
		EngineHost.Tap(EngineHost.Find("1"));
		// The bundle list is replaced before the pending work runs, so the level asks for a file
		// the server answers with 404.
		GameManager.currentLevel.bundles = new[] { "missing.mp4", "cafe_sounds" };
		EngineHost.RunWhilePending();
		Assert.Contains("Error: HTTP/1.1 404 Not Found", Logs);
		Assert.Equal("[←]", Screen);

		// Only the one 404 reaches onError and onFinished is never called, so the download stops
		// at the missing bundle.
		ResourceManager.GetBundles(_errors.Add, p => { }, () => _finished = true, "cafe_sounds", "missing_bundle");
		EngineHost.RunWhilePending();
		Assert.Equal(new[] { "HTTP/1.1 404 Not Found" }, _errors);
		Assert.False(_finished);
	}

	[Fact]
	public void AForegroundDownloadThatReplacesABackgroundOneLoadsItsBundles()
	{
		// A background request for cafe_sounds is replaced by a foreground one for the same
		// bundle; the foreground callback still finishes and the clip can then be loaded.
		ResourceManager.GetAssetsInBackground(_errors.Add, p => { }, () => { }, "cafe_sounds");
		ResourceManager.GetBundles(_errors.Add, p => { }, () => _finished = true, "cafe_sounds");
		EngineHost.RunWhilePending();
		Assert.True(_finished);
		Assert.Equal("tom_hello", ResourceManager.LoadAsset<AudioClip>("tom_hello", false).name);
	}

	[Fact]
	public void FilesAreKeptUnderLocalFilesAndNotFetchedAgainAndNamesMustStayThere()
	{
		Get("hand.mp4");
		var path = Path.Combine(Application.persistentDataPath, "LocalFiles", "hand.mp4");
		Assert.True(_finished && File.Exists(path));
		Assert.Equal(path, ResourceManager.GetLocalFilePath("hand.mp4"));
		// After the cached file is overwritten and asked for again, it still holds what was
		// written, so a file already under LocalFiles is not fetched again.
		File.WriteAllText(path, "kept");
		Get("hand.mp4");
		Assert.Equal("kept", File.ReadAllText(path));
		Assert.Empty(_errors);

		// Names that climb out of LocalFiles with .. are rejected with ArgumentException by
		// saving, checking and path lookup alike, and nothing is written beside the folder.
		Assert.Throws<ArgumentException>(() => ResourceManager.SaveFile("../hand.mp4", new byte[1]));
		Assert.Throws<ArgumentException>(() => ResourceManager.FileDownloaded("../PlayerPrefs.txt"));
		Assert.Throws<ArgumentException>(() => ResourceManager.GetLocalFilePath("../../hand.mp4"));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "hand.mp4")));
	}
}
