using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using Xunit;

public class ResourceTests : GameTest
{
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
		Assert.Equal("Canvas", objects.Single(go => go.name == "test_anim_prefab(Clone)").transform.parent.name);
	}

	[Fact]
	public void AMissingFileOrBundleReachesOnErrorAndStopsTheDownload()
	{
		Get("missing.mp4", "cafe_sounds");
		ResourceManager.GetBundles(_errors.Add, p => { }, () => _finished = true, "cafe_sounds", "missing_bundle");
		EngineHost.RunWhilePending();
		Assert.Equal(new[] { "HTTP/1.1 404 Not Found", "HTTP/1.1 404 Not Found" }, _errors);
		Assert.False(_finished);
	}

	[Fact]
	public void FilesAreKeptUnderLocalFilesAndNotFetchedAgainAndNamesMustStayThere()
	{
		Get("hand.mp4");
		var path = Path.Combine(Application.persistentDataPath, "LocalFiles", "hand.mp4");
		Assert.True(_finished && File.Exists(path));
		Assert.Equal(path, ResourceManager.GetLocalFilePath("hand.mp4"));
		File.WriteAllText(path, "kept");
		Get("hand.mp4");
		Assert.Equal("kept", File.ReadAllText(path));
		Assert.Empty(_errors);

		Assert.Throws<ArgumentException>(() => ResourceManager.SaveFile("../hand.mp4", new byte[1]));
		Assert.Throws<ArgumentException>(() => ResourceManager.FileDownloaded("../PlayerPrefs.txt"));
		Assert.Throws<ArgumentException>(() => ResourceManager.GetLocalFilePath("../../hand.mp4"));
		Assert.False(File.Exists(Path.Combine(Application.persistentDataPath, "hand.mp4")));
	}
}
