using UnityEngine;
using UnityEngine.UI;

/// <summary>The speaking exercise: the microphone button prefab of the game's layout override and the BaiduSettings asset.</summary>
public static partial class Scenes
{
	static partial void AddGamePrefabs(GameLayoutSettingsOverride layout)
	{
		var settings = ScriptableObject.CreateInstance<BaiduSettings>();
		settings.name = "BaiduSettings";
		EngineHost.RegisterAsset("BaiduSettings", settings);

		var button = Build.Node<MicrophoneButton>("Microphone");
		button.gameObject.AddComponent<LayoutElement>();
		var icon = Build.Node<UIElement>("Icon", button.transform);
		icon.gameObject.AddComponent<Image>();
		// Pulses while recording.
		var pulse = icon.gameObject.AddComponent<Tween>();
		pulse.loopOption = Tween.LoopOption.PING_PONG;
		pulse.tweenScale.isActive = true;
		pulse.tweenScale.from = Vector3.one;
		pulse.tweenScale.to = Vector3.one * 1.2f;
		pulse.tweenScale.duration = 0.5f;
		var bar = Build.Node<CustomProgressbar>("ResultBar", button.transform);
		Set(bar, "bar", Build.Node<Image>("Bar", bar.transform));
		Set(button, "_icon", icon);
		Set(button, "_resultBar", bar);
		Set(button, "_processingPreloader", Build.Node("Processing", button.transform, typeof(Image)));
		Set(button, "_recordingAnimation", Build.Node("Recording", button.transform, typeof(Image)));
		Set(button, "_thresholdArrow", Build.Node("ThresholdArrow", button.transform, typeof(Image)).transform);
		Set(button, "_text", Build.Label("Text", button.transform, "", 40));
		Set(layout, "_buttonMicrophonePrefab", button.gameObject);
	}
}
