/*
 * Exercises layout and UI helpers with the engine host: a grid that wraps and centres rows, hiding
 * by alpha, a dialog bubble that eases into place, and word and answer buttons whose sound follows
 * their latest data. Each test builds its nodes with Build or loads a scene, moves time on through
 * EngineHost, then checks positions, colours or audio state.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class LayoutTests : GameTest
{
	[Fact]
	public void GridBreaksRowsAtTheUsedWidthAndCentresEachRow()
	{
		var canvas = Build.Node("Canvas", null, typeof(Canvas));
		((RectTransform)canvas.transform).sizeDelta = new Vector2(1000, 1000);
		var grid = Build.Node<CustomGrid>("Grid", canvas.transform);
		var elements = Enumerable.Range(0, 5).Select(i => Build.Node<UIElement>("Word" + i, canvas.transform)).ToArray();
		foreach (var e in elements) e.size = new Vector2(300, 50);

		grid.Align(elements);

		// 0.8 of 1000 holds two 300-wide words a row; each row is shifted left by half its width.
		Assert.Equal(new[] { -300f, 0f, -300f, 0f, -150f }, elements.Select(e => e.rect.anchoredPosition.x));
		// Rows step down by the words' 50 height to y 0, -50 and -100, so the grid's size is the
		// widest row, 600, by three rows, 150.
		Assert.Equal(new[] { 0f, 0f, -50f, -50f, -100f }, elements.Select(e => e.rect.anchoredPosition.y));
		// The elements were built under the canvas, so Align must move each of them under the
		// grid.
		Assert.All(elements, e => Assert.Same(grid.transform, e.transform.parent));
		Assert.Equal(new Vector2(600, 150), grid.size);
	}

	[Fact]
	public void HidingByAlphaHidesTheGraphicsAndShowingBringsThemBack()
	{
		var element = Build.Node<UIElement>("Button", Build.Node("Canvas").transform);
		var image = element.gameObject.AddComponent<Image>();

		// With both arguments true the Image's alpha drops to 0, and Hide(false, true) brings it
		// back to 1.
		element.Hide(true, true);
		Assert.Equal(0f, image.color.a);
		element.Hide(false, true);
		Assert.Equal(1f, image.color.a);
	}

	[Fact]
	public void SentenceTestsBubbleEasesDownToItsPlace()
	{
		Load("SentenceTest");
		var bubble = EngineHost.Find("Hi,").GetComponentInParent<DialogBubble>();
		// Right after loading, the bubble sits above its place; after one second of engine time it
		// has eased to the origin.
		Assert.True(bubble.rect.anchoredPosition.y > 0);
		EngineHost.Run(1f);
		Assert.Equal(Vector2.zero, bubble.rect.anchoredPosition);
	}

	static ContentPartData Tea(string soundId) { return new ContentPartData { text = "tea", translation = "茶", soundId = soundId }; }

	[Fact]
	public void AWordOrAnswerButtonGivenNewDataWithoutASoundPlaysNone()
	{
		Load("SentenceTest");
		var word = EngineHost.Find("I'm").GetComponentInParent<WordController>();
		var sentence = word.GetComponentInParent<SentenceController>();
		// The word and the button first get data that has a sound id, so each tap must start its
		// AudioSource; two seconds of run time pass between the taps.
		word.Init(sentence, Tea("word_tea"), false);
		var button = Layout.Settings.GetAnswerButton(sentence.rect, Tea("word_tea"));
		foreach (var tapped in new Component[] { word, button })
		{
			EngineHost.Tap(tapped.gameObject);
			Assert.True(tapped.GetComponent<AudioSource>().isPlaying);
			EngineHost.Run(2f);
		}

		// Giving the same word and button new data with a null sound id means a later tap plays
		// nothing, so the sound from the first data is not kept.
		word.Init(sentence, Tea(null), false);
		button.SetData(Tea(null));
		foreach (var tapped in new Component[] { word, button })
		{
			EngineHost.Tap(tapped.gameObject);
			Assert.False(tapped.GetComponent<AudioSource>().isPlaying);
		}
	}
}
