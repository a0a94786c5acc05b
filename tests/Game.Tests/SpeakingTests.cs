using System.Collections;
using System.Linq;
using UnityEngine;
using Xunit;

public class SpeakingTests : GameTest
{
	/// <summary>The story level "101", started at its Microphone_build part 1009.</summary>
	static void StartAtSpeakingPart()
	{
		StartLevel101At("1009");
		EngineHost.Run(2);
	}

	static GameObject Microphone { get { return EngineHost.Find("Microphone(Clone)"); } }

	/// <summary>
	/// Holds the microphone for the given seconds, one by default, then runs half a second more so
	/// the result can show.
	/// </summary>
	static void Say(string text, float seconds = 1f)
	{
		EngineHost.Hold(Microphone, seconds, () => SpeechPluginStandIn.Hear(text));
		EngineHost.Run(0.5f);
	}

	[Fact]
	public void SayingTheAnswerShowsItsScoreAndGoesOnAtTheThreshold()
	{
		StartAtSpeakingPart();
		Assert.Equal(new[] { "请给我账单", "[Microphone(Clone)]", "跳过", "[←]" }, EngineHost.ScreenLines());

		// A third of the words scores 34% and the microphone comes back after 1.5 s; the full
		// sentence scores 100% and the level goes on.
		Say("bill");
		Assert.Contains("[34%]", EngineHost.ScreenLines());
		EngineHost.Run(1.5f);
		Assert.Contains("[Microphone(Clone)]", EngineHost.ScreenLines());

		Say("the bill please");
		Assert.Contains("[100%]", EngineHost.ScreenLines());
		EngineHost.Run(6);
		Assert.Contains("The bill please", EngineHost.ScreenLines());
		Assert.Contains("Now order for your friends.", EngineHost.ScreenLines());
	}

	[Theory]
	[InlineData("the bill please", "the bill please", 1f)] // every word: each third full, the sum clamped at 1
	[InlineData("the bill please", "bill", 0.34f)] // a third of the words, matched and found
	[InlineData("the bill please", "the bill please the bill please", 0.67f)] // twice the words: count 0, matches clamped at 1
	[InlineData("cat", "a", 0.67f)] // same count; no word matches, but "a" is found inside "cat"
	public void ScoreWeighsWordCountMatchesAndSubstrings(string origin, string heard, float score)
	{
		// Compared to two decimals, so 0.34 and 0.67 stand for rounded thirds.
		Assert.Equal(score, BaiduASR.CompareRecognizedString(origin, heard), 2);
	}

	[Fact]
	public void ShortReleaseCancelsAnErrorResetsTheButtonAndSkipGoesOn()
	{
		StartAtSpeakingPart();
		// A 0.2 s hold logs no recognition and puts the microphone button back.
		Say("the bill please", 0.2f);
		Assert.Contains("[Microphone(Clone)]", EngineHost.ScreenLines());
		Assert.DoesNotContain(Logs, l => l.StartsWith("Log: OnRecognized"));

		// With the internet unreachable an error is logged; once it is reachable again, speaking
		// scores as usual.
		EngineHost.InternetReachable = false;
		Say("the bill please");
		Assert.Contains("Error: No internet connection", Logs);
		EngineHost.Run(1);
		EngineHost.InternetReachable = true;
		Say("bill");
		Assert.Contains("[34%]", EngineHost.ScreenLines());

		// Skipping moves the level on without showing the answer line.
		Tap("跳过");
		EngineHost.Run(5);
		Assert.Contains("Now order for your friends.", EngineHost.ScreenLines());
		Assert.DoesNotContain("The bill please", EngineHost.ScreenLines());

		// With speaking turned off, the part is passed over and no microphone is created.
		GameManager.enableSpeakingExercises = false;
		StartAtSpeakingPart();
		Assert.Null(Microphone);
		Assert.Contains("Now order for your friends.", EngineHost.ScreenLines());
	}
}
