/*
 * Plays the onboarding Intro scene in simulated time and checks the screen as it goes. The tests
 * cover the first launch through Loader, when and in what order word taps count, an added
 * distractor word, and a content server that is down. They also check how the sentence prefab
 * wraps long text into rows.
 */
using System;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class IntroTests : GameTest
{
	/// <summary>The gapped sentence as the player reads it, "___" for an empty gap.</summary>
	static string Gaps()
	{
		var gaps = EngineHost.SceneObjects().Select(go => go.GetComponent<GapController>()).Where(g => g != null);
		return string.Join(" ", gaps.Select(g => g.isFilled ? g.currentValue.Trim() : "___"));
	}

	static Color Body(string word)
	{
		return EngineHost.Find(word).GetComponentInParent<AnswerButton>().transform.Find("Body").GetComponent<Image>().color;
	}

	[Fact]
	public void FirstLaunchPlaysTheOnboardingAndGoesToTheMenuFromThenOn()
	{
		Load("Loader");
		Assert.Equal("Intro", EngineHost.ActiveScene);
		EngineHost.Run(1.5f);
		Assert.Contains("欢迎！", Screen);
		EngineHost.Run(2f);
		Assert.Contains("点击中文词语，看看它的英文意思。", Screen);
		Assert.DoesNotContain("欢迎！", Screen);
		EngineHost.Run(2f);
		Assert.Contains("然后按顺序点击英文单词，组成句子。", Screen);
		EngineHost.Run(1f);
		// After the instructions, the first three screen lines are the sentence's Chinese words.
		Assert.Equal(new[] { "我", "喜欢", "咖啡" }, EngineHost.ScreenLines().Take(3));
		Assert.DoesNotContain("点一下中文词语", Screen);
		EngineHost.Run(2f);
		Assert.All(new[] { "[I]", "[like]", "[coffee]", "点一下中文词语 Tap a Chinese word" }, line => Assert.Contains(line, EngineHost.ScreenLines()));

		Tap("我");
		EngineHost.Run(0.6f);
		// Tapping 我 shows its English, I, in its place; three seconds later it reads 我 again.
		Assert.Equal(new[] { "I", "喜欢", "咖啡" }, EngineHost.ScreenLines().Take(3));
		Assert.DoesNotContain("点一下中文词语", Screen);
		Assert.Contains("点这里 Tap here", Screen);
		EngineHost.Run(3f);
		Assert.Equal("我", EngineHost.ScreenLines()[0]);

		Tap("I");
		Tap("like");
		Tap("coffee");
		Assert.Equal("I like coffee", Gaps());
		EngineHost.Run(2f);
		Assert.Contains("太棒了！ Well done!", Screen);
		EngineHost.Run(2f);
		Assert.Equal("Menu", EngineHost.ActiveScene);
		// Finishing stores intro_done, so the next Loader goes straight to Menu.
		Assert.Equal(1, PlayerPrefs.GetInt("intro_done"));
		Load("Loader");
		Assert.Equal("Menu", EngineHost.ActiveScene);
	}

	[Fact]
	public void WordTapsCountOnlyWhenInteractiveAndInOrderAndAClearedGapTakesItsWordBack()
	{
		Load("Intro");
		EngineHost.Run(8f);
		Tap("I");
		Assert.Equal("___ ___ ___", Gaps());
		Assert.Equal(Color.white, Body("I"));

		Tap("我");
		EngineHost.Run(3.5f);
		// like is out of order, so nothing fills and its body flashes red.
		Tap("like");
		Assert.Equal("___ ___ ___", Gaps());
		Assert.True(Body("like").g < 0.5f);
		Tap("I");
		Assert.Equal("I ___ ___", Gaps());

		// Tapping a placed word takes it back, and its button [I] shows again.
		Tap("I");
		Assert.Equal("___ ___ ___", Gaps());
		Assert.Contains("[I]", Screen);
		Tap("like");
		Assert.Equal("___ ___ ___", Gaps());
		Tap("I");
		Tap("like");
		Assert.Equal("I like ___", Gaps());

		// Taking back the first word leaves the later words where they are.
		Tap("I");
		Assert.Equal("___ like ___", Gaps());
		Tap("I");
		Tap("coffee");
		Assert.Equal("I like coffee", Gaps());
	}

	[Fact]
	public void AnOnboardingDistractorIsAWrongPickAndTheSentenceStillFinishes()
	{
		var data = ContentServer.DataFolder;
		// Serves a temporary copy of levels.json with a 茶/tea answer added after 咖啡. The scene is
		// loaded and run before DataFolder is restored in finally.
		ContentServer.DataFolder = Directory.CreateTempSubdirectory().FullName;
		File.WriteAllText(Path.Combine(ContentServer.DataFolder, "levels.json"), File.ReadAllText(Path.Combine(data, "levels.json"))
			.Replace("\"咖啡\", \"index\": 3 }", "\"咖啡\", \"index\": 3 }, { \"text\": \"tea\", \"translation\": \"茶\" }"));
		try
		{
			Load("Intro");
			EngineHost.Run(8f);
		}
		finally { ContentServer.DataFolder = data; }
		Tap("我");
		EngineHost.Run(3.5f);
		// The added tea is a wrong pick and fills nothing; the right words still complete the
		// sentence.
		Tap("tea");
		Assert.Equal("___ ___ ___", Gaps());
		Tap("I");
		Tap("like");
		Tap("coffee");
		Assert.Equal("I like coffee", Gaps());
		EngineHost.Run(4f);
		Assert.Equal("Menu", EngineHost.ActiveScene);
	}

	[Fact]
	public void WithoutTheOnboardingLevelTheErrorIsLoggedAndNothingPlays()
	{
		// The port is kept so that the finally block can start a server on it again for later
		// tests.
		var port = new Uri(Server.ApiUrl).Port;
		Server.Stop();
		try
		{
			Load("Intro");
			EngineHost.Run(10f);
		}
		finally { Server = ContentServer.Start(port); }
		Assert.Contains(Logs, l => l.StartsWith("Error: Couldn't download onboarding level"));
		// Nothing plays, and only a restart button is left.
		Assert.Equal(new[] { "[重新开始 Restart]" }, EngineHost.ScreenLines());
	}

	[Fact]
	public void TheSentencePrefabSplitsLongEnglishAtSpacesAndLongChineseEvery14Characters()
	{
		// A 1080×1920 canvas built by hand, so no scene is loaded.
		var canvas = Build.Node("Canvas", null, typeof(Canvas));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1080, 1920);
		Func<string, string[]> rows = text => Layout.Settings
			.GetSentence((RectTransform)canvas.transform, new[] { new ContentPartData { text = text }, new ContentPartData { text = "Yes." } }, false, TextAnchor.UpperLeft)
			.GetComponentsInChildren<Text>().Select(t => t.text).ToArray();

		// Each part gets its own rows, so "Yes." starts a new row after the wrapped first part.
		Assert.Equal(new[] { "Would you like a cup of coffee", "with milk and sugar this", "morning?", "Yes." },
			rows("Would you like a cup of coffee with milk and sugar this morning?"));
		// The 25 Chinese characters, which contain no spaces, split into 14 and then 11.
		Assert.Equal(new[] { "我每天早上都会去楼下的咖啡店", "买一杯热咖啡和一个面包", "Yes." },
			rows("我每天早上都会去楼下的咖啡店买一杯热咖啡和一个面包"));
	}
}
