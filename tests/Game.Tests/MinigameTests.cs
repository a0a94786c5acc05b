using System.Collections;
using System.IO;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

public class MinigameTests : GameTest
{
	static void Say(string text)
	{
		EngineHost.Hold(EngineHost.Find("Microphone"), 1f, () => SpeechPluginStandIn.Hear(text));
		EngineHost.Run(1f);
	}

	/// <summary>
	/// Counts screen lines that are exactly a tick mark, one for each finished order or found item.
	/// </summary>
	static int Ticks { get { return EngineHost.ScreenLines().Count(l => l == "✓"); } }

	static string Playing { get { return EngineHost.SceneObjects().Select(go => go.GetComponent<LevelController>()).First(c => c != null).GetComponent<AudioSource>().clip.name; } }

	/// <summary>A swipe hint is shown while its group is active (it blinks, so its alpha is not asked).</summary>
	static bool Hint(string text) { return EngineHost.SceneObjects().Any(go => go.activeInHierarchy && go.GetComponent<Text>()?.text == text); }

	static Animator Animator(string name) { return EngineHost.Find(name).GetComponent<Animator>(); }

	[Fact]
	public void TheBurgerOrdersAreSpokenOrBuiltAndTickedOffThenTheLevelGoesOn()
	{
		StartLevel101At("1010");
		EngineHost.Run(7f);
		Assert.Contains("两个大汉堡", Screen);
		// A wrong phrase adds no tick; the right one adds a tick and shows the phrase twice on
		// screen.
		Say("I want a pizza");
		Assert.Equal(0, Ticks);
		Say("Two large burgers");
		Assert.Equal(1, Ticks);
		Assert.Equal(2, EngineHost.ScreenLines().Count(l => l == "Two large burgers"));
		Assert.Equal("Chinese - 59", Playing);

		EngineHost.Run(3f);
		Assert.Contains("两个炸薯条", Screen);
		// Skipping removes the microphone, and the order is then built by tapping its three words
		// in turn.
		Tap("跳过");
		EngineHost.Run(1f);
		Assert.Null(EngineHost.Find("Microphone"));
		foreach (var word in new[] { "Two", "french", "fries" }) Tap(word);
		EngineHost.Run(1f);
		Assert.Equal(2, Ticks);
		Assert.Equal("Chinese - 64", Playing);

		EngineHost.Run(3f);
		Say("Two large cokes");
		EngineHost.Run(3f);
		// After the one spoken and one built order, two more spoken orders bring the ticks to
		// four, and the next part's start button appears.
		Say("One diet coke");
		Assert.Equal(4, Ticks);
		EngineHost.Run(3f);
		Assert.Contains("[开始 Start]", Screen);
	}

	[Fact]
	public void TheFoodItemsAreFoundInTheOrderAskedThenTheLevelGoesOn()
	{
		StartLevel101At("1011");
		EngineHost.Run(3f);
		Assert.All(new[] { "[coffee]", "[咖啡]", "[cake]", "[蛋糕]", "[tea]", "[茶]" }, line => Assert.Contains(line, EngineHost.ScreenLines()));
		Assert.Contains(EngineHost.SceneObjects(), go => go.activeInHierarchy && go.GetComponent<Image>()?.sprite?.name == "pic_tea");

		Tap("开始 Start");
		Assert.Contains("找下一个: / \"coffee\"", Screen);
		EngineHost.Run(2.5f);
		// Tapping an item out of order adds no tick; the item asked for ticks and plays its word
		// clip.
		Tap("pic_cake");
		Assert.Equal(0, Ticks);
		Tap("pic_coffee");
		Assert.Equal(1, Ticks);
		Assert.Equal("word_coffee", Playing);
		EngineHost.Run(2f);
		Assert.Contains("找下一个: / \"cake\"", Screen);

		EngineHost.Run(2.5f);
		Tap("pic_cake");
		EngineHost.Run(4f);
		Tap("pic_tea");
		Assert.Equal(3, Ticks);
		EngineHost.Run(3f);
		// Once the third item is found, the next part's pull-down hint is shown.
		Assert.True(Hint("↓ 往下拉 Pull down"));
	}

	[Fact]
	public void TheSwipeGroupsWaitForTheirSwipesInTheirDirectionThenTheLevelGoesOn()
	{
		StartLevel101At("1012");
		EngineHost.Run(12f);
		Assert.True(Hint("↓ 往下拉 Pull down"));
		var handle = (RectTransform)EngineHost.Find("Handle").transform;

		// Dragging the handle up leaves it in place with the lock state at 0. Dragging down moves
		// it past -50 and steps the state to 1, and a second pull steps it to 2, which shows the
		// swipe-right hint.
		EngineHost.Drag(handle.gameObject, new Vector2(0, 150));
		Assert.Equal(Vector2.zero, handle.anchoredPosition);
		Assert.Equal(0, Animator("Lock").GetInteger("state"));
		EngineHost.Drag(handle.gameObject, new Vector2(0, -150));
		Assert.True(handle.anchoredPosition.y < -50);
		Assert.Equal(1, Animator("Lock").GetInteger("state"));
		EngineHost.Run(1f);
		Assert.False(Hint("→ 向右滑 Swipe right"));
		EngineHost.Drag(handle.gameObject, new Vector2(0, -150));
		Assert.Equal(2, Animator("Lock").GetInteger("state"));
		Assert.True(Hint("→ 向右滑 Swipe right"));

		// Swiping the door right fires its action trigger and shows the open text; five seconds
		// later the level's next line appears.
		EngineHost.Drag(EngineHost.Find("Door"), new Vector2(200, 0));
		Assert.Contains("action", Animator("Door").triggers);
		Assert.Contains("门开了！ The door is open!", Screen);
		EngineHost.Run(5f);
		Assert.Contains("Here is your order. Ten yuan, please.", Screen);
	}
}
