/*
 * Drives exercise handlers directly on a bare canvas. Play hooks a handler to an
 * ExerciseController, records each onFinish call, and routes every built button's click through
 * the controller's OnAnswer. The helpers turn short strings into ContentPartData and read results
 * back off the scene as strings or colours, so each test compares a series of taps with expected
 * text. Reflection reaches a private Reset method and the private game layout.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Reflection;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The exercise handlers no level part uses yet, driven as the game drives its own: answer buttons
/// from the layout settings, their taps forwarded by an ExerciseController.
/// </summary>
public class HandlerTests : GameTest
{
	readonly RectTransform _canvas;
	readonly ExerciseController _exercise = new ExerciseController();
	/// <summary>
	/// Each finish is recorded as "correct forced", for example "True False" for a right answer
	/// that was not forced.
	/// </summary>
	readonly List<string> _finishes = new List<string>();

	/// <summary>
	/// xUnit creates a new instance for each test, so every test gets its own canvas, controller
	/// and finish list.
	/// </summary>
	public HandlerTests()
	{
		_canvas = (RectTransform)Scenes.Canvas();
	}

	/// <summary>Parts from "text index" entries, e.g. "coffee 0"; without an index it is -1.</summary>
	static ContentPartData[] Parts(string parts)
	{
		// For example, "tea, coffee 0" gives tea with index -1 and coffee with index 0; an index
		// that is not a number makes int.Parse throw.
		return parts.Split(',').Select(p => p.Trim().Split(' ')).Select(p => new ContentPartData { text = p[0], index = p.Length > 1 ? int.Parse(p[1]) : -1 }).ToArray();
	}

	/// <summary>The handler gets the taps of answer buttons (or of other buttons that build gives).</summary>
	void Play(ExerciseHandler handler, ContentPartData[] answers, Func<ContentPartData, AnswerButton> build = null)
	{
		_exercise.handler = handler;
		handler.onFinish += (correct, forced) => _finishes.Add(correct + " " + forced);
		// Without a build function, each answer gets a standard answer button from
		// Layout.Settings; each click goes through _exercise.OnAnswer, as in the game.
		foreach (var answer in answers) (build ?? (a => Layout.Settings.GetAnswerButton(_canvas, a)))(answer).OnClickCallback(_exercise.OnAnswer);
	}

	static void Taps(string words)
	{
		// Empty entries are dropped, so an empty string taps nothing.
		foreach (var word in words.Split(' ', StringSplitOptions.RemoveEmptyEntries)) Tap(word);
	}

	static Color Body(string word)
	{
		// Goes from the text up to its AnswerButton and then down to that button's child named
		// Body.
		return EngineHost.Find(word).GetComponentInParent<AnswerButton>().transform.Find("Body").GetComponent<Image>().color;
	}

	/// <summary>The gapped sentence as the player reads it, "___" for an empty gap.</summary>
	static string Gaps()
	{
		var gaps = EngineHost.SceneObjects().Select(go => go.GetComponent<GapController>()).Where(g => g != null);
		return string.Join(" ", gaps.Select(g => g.isFilled ? g.currentValue.Trim() : "___"));
	}

	/// <summary>The buttons' shown texts, "+" after a checked one, "-" after a locked one.</summary>
	static string Marks()
	{
		var buttons = EngineHost.SceneObjects().Select(go => go.GetComponent<AnswerButton>()).Where(b => b != null);
		// Single expects exactly one active text per button, so a match button with one text
		// hidden reads as the other one.
		return string.Join(" ", buttons.Select(b => b.GetComponentsInChildren<Text>().Single(t => t.gameObject.activeSelf).text
			+ (b.transform.Find("Checkmark").gameObject.activeSelf ? "+" : "") + (b.button.interactable ? "" : "-")));
	}

	[Theory]
	[InlineData(false, true, "True False")]
	[InlineData(false, false, "False True")]
	[InlineData(true, true, "True False")]
	[InlineData(true, false, "False True")]
	public void ARightPickFinishesGreenAndAWrongOneFlashesRedThenLetsThePlayerTryAgainOrFinishes(bool memorize, bool finishOnlyOnCorrect, string finishes)
	{
		var answers = Parts("tea, coffee 0, cake");
		Play(memorize ? new MemorizeExerciseHandler(answers[1]) : new SingleChoiceExerciseHandler(answers), answers);
		_exercise.handler.finishOnlyOnCorrect = finishOnlyOnCorrect;

		Tap("tea");
		// A wrong pick turns the body red at once (green below 0.5), and it is white again after
		// half a second.
		Assert.True(Body("tea").g < 0.5f);
		EngineHost.Run(0.5f);
		Assert.Equal(Color.white, Body("tea"));
		Tap("coffee");
		// With finishOnlyOnCorrect off, the wrong tea pick already finishes as "False True", and
		// the coffee tap adds nothing and stays white. With it on, only coffee finishes, as "True
		// False", and turns green.
		Assert.Equal(finishes, string.Join(", ", _finishes));
		Assert.Equal(finishOnlyOnCorrect ? Color.green : Color.white, Body("coffee"));
	}

	[Theory]
	[InlineData(false)]
	[InlineData(true)]
	public void MatchPairsPairByIndexAWrongPairUnlocksAllPairsFinishAndResetUnchecks(bool entryPerButton)
	{
		// A pair is one part: one match button shows its translation, another its word. The
		// handler may get one entry a pair, or the buttons' own two.
		var pairs = new[] { new ContentPartData { text = "cat", translation = "猫", index = 0 }, new ContentPartData { text = "dog", translation = "狗", index = 1 } };
		// With entryPerButton, the handler gets each pair twice, one entry for each of the four
		// buttons.
		var handler = new MatchPairExerciseHandler(entryPerButton ? pairs.Concat(pairs).ToArray() : pairs);
		int built = 0;
		Play(handler, pairs.Concat(pairs).ToArray(), pair =>
		{
			var button = Layout.Settings.GetMatchButton(_canvas, pair);
			// The first two buttons show only the translation and the last two only the word, so
			// Marks reads "猫 狗 cat dog".
			if (built++ < pairs.Length) button.HideMainText(); else button.HideTranslation();
			return button;
		});

		Taps("cat 狗");
		// cat (index 0) with 狗 (index 1) is a wrong pair, so nothing stays checked.
		Assert.Equal("猫 狗 cat dog", Marks());
		Taps("cat cat 猫");
		// A matched pair is checked and locked.
		Assert.Equal("猫+- 狗 cat+- dog", Marks());
		Taps("cat dog 狗");
		Assert.Equal("猫+- 狗+- cat+- dog+-", Marks());
		// Finishing happens once, after the last pair, as correct.
		Assert.Equal("True False", string.Join(", ", _finishes));

		// Reset is not public, so it is called by reflection; afterwards every button is unchecked
		// and unlocked again.
		typeof(MatchPairExerciseHandler).GetMethod("Reset", BindingFlags.Instance | BindingFlags.NonPublic).Invoke(handler, null);
		Assert.Equal("猫 狗 cat dog", Marks());
		Taps("dog 狗");
		Assert.Equal("猫 狗+- cat dog+-", Marks());
	}

	[Theory]
	[InlineData("spelling", "<gap>, <gap>, <gap>", "c 0, a 1, t 2, x", "a c x a", "c a ___", "")]
	[InlineData("spelling", "<gap>, <gap>, <gap>", "c 0, a 1, t 2, x", "c a t", "c a t", "True False")]
	[InlineData("fill", "I, like, <gap>", "tea, coffee 0", "tea", "___", "")]
	[InlineData("fill", "I, like, <gap>", "tea, coffee 0", "tea coffee", "coffee", "True False")]
	[InlineData("build", "<gap>, <gap>, <gap>", "I 0, like 1, coffee 2", "like I like like coffee", "I ___ ___", "")]
	[InlineData("build", "<gap>, <gap>, <gap>", "I 0, like 1, coffee 2", "I like like like coffee", "I like coffee", "True False")]
	[InlineData("build", "<gap>, <gap>, <gap>", "I 0, like 1, coffee 2", "I like I I coffee", "I like coffee", "True False")]
	public void GapExercisesFillTheGappedSentence(string kind, string sentence, string answers, string taps, string gaps, string finishes)
	{
		var gapped = Layout.Settings.GetGappedSentence(_canvas, Parts(sentence), false, TextAnchor.MiddleCenter);
		var data = Parts(answers);
		// The cast gives the nested conditional a single type, ExerciseHandler.
		Play(kind == "spelling" ? new SpellingExerciseHandler(data, gapped) : kind == "fill" ? new FillGapExerciseHandler(data, gapped) : (ExerciseHandler)new BuildSentenceExerciseHandler(data, gapped), data);

		Taps(taps);
		Assert.Equal(gaps, Gaps());
		Assert.Equal(finishes, string.Join(", ", _finishes));
	}

	[Fact]
	public void AHiddenSentenceWordTakenBackIsHiddenAndTheNextToPick()
	{
		var data = Parts("I 0, like 1, coffee 2");
		// The game's layout is a private static field of Scenes, read by reflection with a null
		// target.
		var layout = (LayoutSettings)typeof(Scenes).GetField("_gameLayout", BindingFlags.Static | BindingFlags.NonPublic).GetValue(null);
		var handler = new BuildSentenceExerciseHandler_Game(data, layout.GetHiddenSentence(_canvas, data, false, TextAnchor.MiddleCenter));
		Play(handler, data);

		Taps("I like");
		handler.OnGapCleared(data[0]);
		Assert.Equal(new[] { "like", "[I]", "[coffee]" }, EngineHost.ScreenLines());
		Taps("I coffee");
		Assert.Equal(new[] { "I", "like", "coffee" }, EngineHost.ScreenLines());
		Assert.Equal("True False", string.Join(", ", _finishes));
	}
}
