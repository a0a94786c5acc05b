/*
 * Checks Tween playback with TweenUtils presets: a fade-in that rises to its place and reports
 * onFinished once, and a fade-in to the top that jumps to its end state when disabled midway. Both
 * build a 100 by 200 label with an Image so its position and alpha can be read.
 */
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class TweenTests : GameTest
{
	[Fact]
	public void FadeInFromBottomRunsToItsEndAndReportsFinishedOnce()
	{
		var tween = Build.Node<Tween>("Label", Build.Node("Canvas").transform);
		var image = tween.gameObject.AddComponent<Image>();
		tween.rect.sizeDelta = new Vector2(100, 200);
		int finished = 0;
		tween.onFinished += () => finished++;
		// Nothing is active yet: the play ends at once and does not block the next one.
		tween.PlayForward();
		EngineHost.Run(0.1f);

		// After 0.6 s the label is still below zero with alpha under half; two more seconds leave
		// it at the origin and fully opaque.
		TweenUtils.Animations.FadeInFromBottom(tween, 0.5f, 1f);
		tween.PlayForward();
		EngineHost.Run(0.6f);
		Assert.True(tween.rect.anchoredPosition.y < 0 && image.color.a < 0.5f);
		EngineHost.Run(2f);

		Assert.Equal(Vector2.zero, tween.rect.anchoredPosition);
		Assert.Equal(1f, image.color.a);
		Assert.Equal(1, finished);
		Assert.False(tween.isPlaying);
	}

	[Fact]
	public void FadeInToTopMovesAndADisableMidwayResetsItToItsEnd()
	{
		var tween = Build.Node<Tween>("Label", Build.Node("Canvas").transform);
		var image = tween.gameObject.AddComponent<Image>();
		tween.rect.sizeDelta = new Vector2(100, 200);
		// With RESET_TO_END, disabling the object mid-play sets its end state at once: y 100 for
		// the 200-high label, full alpha, and the tween no longer playing.
		tween.onDisableOption = Tween.StopOption.RESET_TO_END;

		TweenUtils.Animations.FadeInToTop(tween, 0.5f, 1f);
		tween.PlayForward();
		EngineHost.Run(1f);
		Assert.InRange(tween.rect.anchoredPosition.y, 1f, 99f);
		tween.gameObject.SetActive(false);

		Assert.Equal(new Vector2(0, 100), tween.rect.anchoredPosition);
		Assert.Equal(1f, image.color.a);
		Assert.False(tween.isPlaying);
	}
}
