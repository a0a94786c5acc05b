/*
 * Drives the menu flow through scenes: the loader choosing between intro and menu from a saved
 * flag, the story list with its speaking toggle, and the level menu with passed levels and its
 * fallbacks. State is shared through PlayerPrefs and GameManager's static fields, which each test
 * sets before loading the scene that reads them.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.Analytics;
using UnityEngine.UI;
using Xunit;

public class MenuTests : GameTest
{
	[Fact]
	public void LoaderGoesToIntroUntilItIsDone()
	{
		Load("Loader");
		Assert.Equal("Intro", EngineHost.ActiveScene);

		// Setting intro_done to 1 in PlayerPrefs sends the next Loader run to Menu instead of
		// Intro.
		PlayerPrefs.SetInt("intro_done", 1);
		Load("Loader");
		Assert.Equal("Menu", EngineHost.ActiveScene);
	}

	[Fact]
	public void MenuListsTheShownStoriesSwitchesSpeakingAndOpensTheChosenStory()
	{
		Load("Menu");

		Assert.Equal("enter_scene", AnalyticsEvent.recorded.Single().Key);
		var screen = EngineHost.ScreenLines();
		// The filter keeps bracketed button lines but drops the speaking toggle, ticks and any
		// line with a character above 0x2E80, which leaves only the story titles; Manga is listed
		// as disabled.
		Assert.Equal(new[] { "[Coffee Shop]", "[First Words]", "[Manga] (disabled)" }, screen.Where(l => l.StartsWith("[") && !l.Contains("Speaking") && !l.Contains("✓") && !l.Any(c => c > 0x2E80)));
		Assert.DoesNotContain(screen, l => l.Contains("Technical") || l.Contains("Demo Story"));
		// Manga has no thumb_manga image, so a warning is logged and its image stays black.
		Assert.Contains("Warning: No story image with name thumb_manga", Logs);
		Assert.Equal(Color.black, EngineHost.Find("Manga").transform.parent.GetComponentInChildren<Image>().color);

		Assert.True(GameManager.enableSpeakingExercises);
		// Turning speaking off clears the static flag and swaps which indicator child is active.
		Tap("Speaking off");
		Assert.False(GameManager.enableSpeakingExercises);
		Assert.True(EngineHost.Find("Speaking off").transform.parent.Find("Inactive").gameObject.activeSelf);
		Assert.False(EngineHost.Find("Speaking on").transform.parent.Find("Active").gameObject.activeSelf);

		Tap("Coffee Shop");
		Assert.Equal("4", GameManager.currentStory.id);
		Assert.Equal("LevelMenu", EngineHost.ActiveScene);
	}

	[Fact]
	public void LevelMenuShowsTheLevelsInOrderWithPassedOnesCheckedAndStartsTheTappedOne()
	{
		// The current story and the passed level are set before LevelMenu loads, because that
		// scene reads them.
		GameManager.currentStory = new StoryData { id = "4", title = "Coffee Shop" };
		GameManager.PassLevel("102");
		Load("LevelMenu");

		Assert.Equal(new[] { "[1]", "[2]", "[✓]" }, EngineHost.ScreenLines().Take(3));
		Tap("2");
		Assert.Equal("102", GameManager.currentLevel.id);
		Assert.Contains(AnalyticsEvent.recorded, e => e.Key == "level_started");
		Assert.Equal("Trivia", EngineHost.ActiveScene);

		// With no current story, LevelMenu sends the player back to Menu.
		GameManager.currentStory = null;
		Load("LevelMenu");
		Assert.Equal("Menu", EngineHost.ActiveScene);

		// A story without a map shows none and logs why.
		GameManager.currentStory = new StoryData { id = "1", title = "Technical" };
		Load("LevelMenu");
		Assert.Equal("[←]", Screen);
		Assert.Contains("Exception: ArgumentException: The Object you want to instantiate is null.", Logs);
	}
}
