/*
 * Checks video playback through VideoManager and VideoPlayerController, both in test scenes and in
 * story level 101. InScene gathers one component type from every scene object, and Player finds
 * the VideoPlayer whose controller has the given video name. The tests cover downloading and
 * deleting cached files, stopping a part at its end frame, looping without finishing, one player
 * playing at a time, and a story line whose animation plays and then hands over to its next part.
 */
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Video;
using Xunit;

public class VideoTests : GameTest
{
	static IEnumerable<T> InScene<T>()
	{
		return EngineHost.SceneObjects().Select(go => go.GetComponent<T>()).Where(c => c != null);
	}

	static VideoPlayer Player(string videoName)
	{
		// Single throws if no controller, or more than one, has the name.
		return InScene<VideoPlayerController>().Single(p => p.videoName == videoName).GetComponent<VideoPlayer>();
	}

	[Fact]
	public void TestMonoDownloadsItsVideosRunsAnAnimationAndItsNextPartAndDeletesTheCachedFile()
	{
		Load("TestMono");
		EngineHost.Run(0.5f);
		Assert.StartsWith("Ready\n[cafe_start]", Screen);
		var file = Path.Combine(Application.persistentDataPath, "LocalFiles", "cafe.mp4");
		Assert.True(File.Exists(file) && File.Exists(Path.Combine(Application.persistentDataPath, "LocalFiles", "hand.mp4")));

		Tap("cafe_start");
		EngineHost.Run(3f);
		Assert.True(Player("cafe.mp4").isPlaying);
		Assert.InRange(Player("cafe.mp4").frame, 60, 119);

		// The first Delete removes cafe.mp4 and logs that; the second finds no file and logs that
		// instead.
		Tap("Delete");
		Tap("Delete");
		Assert.False(File.Exists(file));
		Assert.Equal(new[] { "Log: file deleted", "Log: no file to delete!" }, Logs.Skip(Logs.Count - 2));
	}

	[Fact]
	public void VideoTestPreparesItsUrlAndPlaysIt()
	{
		Load("VideoTest");
		EngineHost.Run(1f);
		var video = InScene<VideoPlayer>().Single();
		Assert.True(video.isPlaying && video.frame > 20);
	}

	[Fact]
	public void APartStopsAtItsEndOnceALoopNeverFinishesAndOnePlayerPlaysAtATime()
	{
		Load("TestMono");
		EngineHost.Run(0.5f);
		var manager = InScene<VideoManager>().Single();
		VideoPlayer cafe = Player("cafe.mp4"), hand = Player("hand.mp4");
		int finished = 0;

		// A part from 10 to 40 stops on frame 40 and calls back once; hand.mp4's end of 1000 is
		// past its last frame, so it stops at 299 and still calls back.
		manager.PlayVideoPart("cafe.mp4", new VideoPartSettings { startFrame = 10, endFrame = 40 }, () => finished++);
		EngineHost.Run(2f);
		Assert.Equal((40L, false, 1), (cafe.frame, cafe.isPlaying, finished));
		manager.PlayVideoPart("hand.mp4", new VideoPartSettings { startFrame = 280, endFrame = 1000 }, () => finished++);
		EngineHost.Run(2f);
		Assert.Equal((299L, false, 2), (hand.frame, hand.isPlaying, finished));

		// Over 80 steps the looping part reaches 20 at most and returns to frame 0 more than
		// twice, and it never calls back, so the count stays at 2.
		manager.PlayVideoPart("cafe.mp4", new VideoPartSettings { startFrame = 0, endFrame = 20, loop = true }, () => finished++);
		var frames = new List<long>();
		for (int i = 0; i < 80; i++) { EngineHost.Step(); frames.Add(cafe.frame); }
		Assert.Equal(20, frames.Skip(1).Max());
		Assert.True(frames.Count(f => f == 0) > 2 && finished == 2);

		// Mid-pass: between passes the looping player is paused, and a restart then follows anyway.
		manager.PlayVideoPart("hand.mp4", new VideoPartSettings { startFrame = 0, endFrame = 100 }, null);
		// Starting hand.mp4 leaves cafe.mp4 stopped.
		EngineHost.Run(0.5f);
		Assert.True(hand.isPlaying && !cafe.isPlaying);

		// A clip no player holds is loaded into the first player, which waits until it is prepared.
		manager.PlayVideoPart("other.mp4", new VideoPartSettings { startFrame = 0, endFrame = 10 }, null);
		Assert.False(manager.isPrepared);
	}

	[Fact]
	public void InTheStoryLevelALineWithAnAnimationPlaysItsPartForTheLineThenItsNextPart()
	{
		Load("Menu");
		Tap("Coffee Shop");
		Tap("1");
		int prepared = Logs.FindIndex(l => l.StartsWith("Log: VIDEO cafe.mp4 PREPARED"));
		// The video must be prepared before the first line's audio asset is loaded.
		Assert.InRange(prepared, 0, Logs.FindIndex(l => l.StartsWith("Log: Loading asset Tom_Hello")));

		// Line 1001 (a 1 s clip) waves, a loop of frames 0-14, then its next part idles from frame 150.
		var frames = new List<long>();
		for (int i = 0; i < 45; i++) { EngineHost.Step(); frames.Add(Player("cafe.mp4").frame); }
		// Frames before the idle part reach 14 and then fall back to 0, which shows the wave
		// looped; the last sampled frame lies in the idle range 150 to 299.
		var wave = frames.TakeWhile(f => f < 150).ToList();
		Assert.Equal(14, wave.Max());
		Assert.Contains(0, wave.SkipWhile(f => f < 14));
		Assert.InRange(frames.Last(), 150, 299);
	}
}
