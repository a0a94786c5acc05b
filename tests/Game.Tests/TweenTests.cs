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
}
