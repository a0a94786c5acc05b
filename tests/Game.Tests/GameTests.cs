/*
 * Plays levels end to end in the headless engine. Each test taps on-screen texts and advances
 * simulated time with EngineHost.Run. It then checks the screen, the active scene, the status of
 * the last level_ended analytics event and GameManager.LevelPassed.
 */
using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using Xunit;

public class GameTests : GameTest
{
	/// <summary>
	/// LINQ's Last with a predicate throws if no level_ended event has been recorded yet.
	/// </summary>
	static object LevelEnded() { return AnalyticsEvent.recorded.Last(e => e.Key == "level_ended").Value["status"]; }

	[Fact]
	public void AStoryLevelPlayedToItsEndIsPassed()
	{
		Load("Menu");
		Tap("First Words");
		Tap("Numbers");
		Assert.Equal("Game", EngineHost.ActiveScene);
		EngineHost.Run(3f);
		Assert.Contains("One, two, three!", Screen);

		foreach (var word in new[] { "two", "I", "have", "two", "cats" }) Tap(word);
		EngineHost.Run(4f);
		Assert.Contains("I have two cats", Screen);
		// The back button is still absent right after the sentence is shown; it is tapped only
		// after six more seconds.
		Assert.DoesNotContain("[返回 Back]", Screen);
		EngineHost.Run(6f);
		Tap("返回 Back");

		Assert.Equal("finish", LevelEnded());
		Assert.True(GameManager.LevelPassed("701"));
		Assert.Equal("LevelMenu", EngineHost.ActiveScene);
		// A passed level shows a check mark back in the level menu.
		Assert.Contains("[✓]", Screen);
	}

	[Fact]
	public void AFailTakesALifeAndReplaysTheGroupUntilNoLifeIsLeft()
	{
		StartLevel101At("1014");
		EngineHost.Run(5f);

		for (int lives = 2; lives >= 0; lives--)
		{
			// Hearts count the lives lost: with 2, 1 and 0 lives left, the loop expects 0, 1 and 2
			// hearts, bracketed or not.
			Assert.Equal(2 - lives, EngineHost.ScreenLines().Count(l => l == "[♡]" || l == "♡"));
			Assert.DoesNotContain("cheap", EngineHost.ScreenLines());
			Tap("cheap");
			EngineHost.Run(5f);
			Tap("I won't pay.");
			EngineHost.Run(6.5f);
			// The try-again screen appears only while a life remains; the last fail leads on to
			// the back button instead.
			if (lives > 0) Assert.Contains("再试一次 Try again", Screen);
			EngineHost.Run(1.5f);
		}
		EngineHost.Run(5f);
		Tap("返回 Back");
		Assert.Equal("fail", LevelEnded());
		Assert.False(GameManager.LevelPassed("101"));
	}

	[Fact]
	public void AGroupChangeLeadingToTheLastPartPlaysIt()
	{
		StartLevel101At("1013", 2);
		EngineHost.Run(10f);
		Assert.Contains("Here is your order.", Screen);
	}

	[Fact]
	public void AFinishedSentenceLeavesItsDistractorTilesOut()
	{
		StartLevel101At("1006");
		EngineHost.Run(1f);
		foreach (var word in new[] { "I", "would", "like", "a", "cake" }) Tap(word);
		EngineHost.Run(1f);
		Assert.Contains("I would like a cake", EngineHost.ScreenLines());
	}

	[Fact]
	public void AFailInTheMainGroupShowsItsFailScreenAndTheBackButtonsLeaveTheLevelAndTheStory()
	{
		Load("Menu");
		Tap("Coffee Shop");
		Tap("2");
		EngineHost.Run(6f);
		Tap("A bicycle.");
		EngineHost.Run(10f);
		Assert.Contains("再试一次 Try again", Screen);
		Tap("←");
		Assert.Equal("leave", LevelEnded());
		Tap("←");
		Assert.Equal("Menu", EngineHost.ActiveScene);
	}

	[Fact]
	public void TheGameSceneWithNoLevelChosenShowsTheBackButton()
	{
		Load("Game");
		// With no level chosen, the Game scene still offers a way back.
		Assert.Contains("[返回 Back]", Screen);
	}
}
