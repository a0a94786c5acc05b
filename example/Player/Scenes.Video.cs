using System.IO;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/// <summary>
/// The VideoTest debug scene (VideoTest playing the placeholder video in the Player's Resources) and
/// the TestMono debug scene (TestMono with its VideoManager and AnimationManager, two players naming
/// the server's cafe.mp4 and hand.mp4, PlayAudio, status text, display and buttons), and the Game
/// scene's video players and animation manager beside the groups.
/// </summary>
public static partial class Scenes
{
	static partial void AddVideoTest()
	{
		EngineHost.RegisterScene("VideoTest", () =>
		{
			var test = new GameObject("VideoTest").AddComponent<VideoTest>();
			test.gameObject.AddComponent<VideoPlayer>().targetTexture = new RenderTexture(512, 512, 0);
			test.gameObject.AddComponent<AudioSource>();
			test.path = "file://" + Path.Combine(EngineHost.ResourcesFolder, "Hand - 15562.mp4");
		});
	}

	static partial void AddTestMono()
	{
		EngineHost.RegisterScene("TestMono", () =>
		{
			var canvas = Canvas();
			var test = Build.Node<TestMono>("TestMono", canvas);
			test.playAudio = Build.Node<PlayAudio>("PlayAudio", canvas);
			test.statusText = Build.Label("Status", canvas);
			test.display = Build.Node("Display", canvas, typeof(RawImage));

			// Inactive until TestMono has downloaded the videos its players name.
			var videos = Build.Node("Videos", canvas);
			videos.SetActive(false);
			test.videoManager = videos.AddComponent<VideoManager>();
			test.animationManager = videos.AddComponent<AnimationManager>();
			test.videoManager.displays.Add(test.display.GetComponent<RawImage>());
			test.videoManager.videoPlayers.Add(VideoPlayerNode("cafe.mp4", videos.transform));
			test.videoManager.videoPlayers.Add(VideoPlayerNode("hand.mp4", videos.transform));
			test.player = test.videoManager.videoPlayers[0].GetComponent<VideoPlayer>();
			test.videoName = "cafe.mp4";

			test.animationManager.animations.Add(Animation("cafe_start", "cafe.mp4", 0, 59, false, "cafe_loop"));
			test.animationManager.animations.Add(Animation("cafe_loop", "cafe.mp4", 60, 119, true, ""));
			test.animationManager.animations.Add(Animation("hand", "hand.mp4", 240, 400, false, ""));

			test.buttons = Build.Node("Buttons", canvas);
			foreach (var animation in test.animationManager.animations)
			{
				Build.Button(animation.id, test.buttons.transform, animation.id, test, "RunPlayer", test.animationIDs.Count);
				test.animationIDs.Add(animation.id);
			}
			Build.Button("Delete", test.buttons.transform, "Delete", test, "Delete");
			Build.Button("Restart", test.buttons.transform, "Restart", test, "Restart");
		});
	}

	/// <summary>
	/// One object under the group folder: VideoManager and AnimationManager, a display, and a player of
	/// story level 101's cafe.mp4. The folder starts inactive, so the player prepares once the level's
	/// downloads are in; in a level without that file it reports the error and counts as prepared.
	/// </summary>
	static partial void AddVideos(Transform groupFolder)
	{
		var videos = Build.Node("Videos", groupFolder, typeof(RawImage));
		var manager = videos.AddComponent<VideoManager>();
		manager.displays.Add(videos.GetComponent<RawImage>());
		manager.videoPlayers.Add(VideoPlayerNode("cafe.mp4", videos.transform));
		var animations = videos.AddComponent<AnimationManager>().animations;
		animations.Add(Animation("waiter_wave", "cafe.mp4", 0, 14, true, "waiter_idle"));
		animations.Add(Animation("waiter_nod", "cafe.mp4", 30, 59, false, "waiter_idle"));
		animations.Add(Animation("waiter_idle", "cafe.mp4", 150, 299, true, ""));
	}

	/// <summary>A player object: VideoPlayerController, then its VideoPlayer drawing into a RenderTexture.</summary>
	static VideoPlayerController VideoPlayerNode(string videoName, Transform parent)
	{
		var controller = Build.Node<VideoPlayerController>("Player " + videoName, parent);
		controller.gameObject.AddComponent<VideoPlayer>().targetTexture = new RenderTexture(512, 512, 0);
		controller.videoName = videoName;
		return controller;
	}

	static AnimationManager.AnimationPart Animation(string id, string videoName, int startFrame, int endFrame, bool loop, string next)
	{
		var settings = new VideoPartSettings { startFrame = startFrame, endFrame = endFrame, loop = loop, nextVideoPartID = next };
		return new AnimationManager.AnimationPart { id = id, videoName = videoName, settings = settings };
	}
}
