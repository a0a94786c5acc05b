using UnityEngine;

/// <summary>The Intro scene (the first-run onboarding) and the LayoutSettings asset it builds from.</summary>
public static partial class Scenes
{
	static partial void AddIntro()
	{
		Layout.Build();
		EngineHost.RegisterScene("Intro", BuildIntro);
	}

	static void BuildIntro()
	{
		var canvas = Canvas();
		var intro = Build.Node<IntroController>("Intro", canvas);
		Set(intro, "_canvas", canvas);
		Set(intro, "_nextLevelName", "Menu");
		intro.layoutSettings = Layout.Settings;

		intro.screen3 = Screen("Screen3", canvas);
		intro.panel = Build.Node<CustomVerticalLayoutGroup>("Panel", intro.screen3.transform);
		intro.translationTip = Build.Label("TranslationTip", intro.screen3.transform, "点一下中文词语 Tap a Chinese word", 28).gameObject;
		intro.translationTip.SetActive(false);
		// IntroController sets its fade-in and places it; enabling it plays it.
		intro.controlTip = Build.Node<Tween>("ControlTip", intro.screen3.transform);
		intro.controlTip.onEnableOption = Tween.OnEnableOption.PLAY_FORWARD;
		Build.Label("Text", intro.controlTip.transform, "点这里 Tap here", 28);
		intro.controlTip.gameObject.SetActive(false);

		intro.screen4 = Screen("Screen4", canvas);
		Build.Label("Text", intro.screen4.transform, "太棒了！ Well done!", 48);

		intro.restartBtn = Build.Button("Restart", canvas, "重新开始 Restart", intro, "Restart").gameObject;
	}

	/// <summary>A screen that fades in when shown; played in reverse it fades out and reports finished.</summary>
	static Tween Screen(string name, Transform parent)
	{
		var screen = Layout.Fade(Build.Node<Tween>(name, parent), 0.5f);
		screen.onEnableOption = Tween.OnEnableOption.PLAY_FORWARD;
		return screen;
	}
}
