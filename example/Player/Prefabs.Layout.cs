using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Stands in for the Layout Settings asset and the prefabs it builds elements from (label, image, sentence,
/// gapped sentence, grid, answer, match, audio and control buttons), with only the objects and fields
/// their scripts read. The intro holds it in a serialized field; later scenes take it as the origin of
/// their override asset.
/// </summary>
public static partial class Layout
{
	/// <summary>The asset built by the last Build (each Scenes.Register builds it anew).</summary>
	public static LayoutSettings Settings { get; private set; }

	/// <summary>The word of the sentence prefabs (the asset's own getters give the other prefabs).</summary>
	public static GameObject WordPrefab { get; private set; }

	public static LayoutSettings Build()
	{
		var settings = ScriptableObject.CreateInstance<LayoutSettings>();
		settings.name = "Layout Settings";
		EngineHost.BuildAsset(() =>
		{
			var label = global::Build.Node<CustomLabel>("Label");
			label.gameObject.AddComponent<Tween>();
			label.gameObject.AddComponent<LayoutElement>();
			Scenes.Set(settings, "_labelPrefab", label.gameObject);

			var word = global::Build.Node<WordController>("Word");
			var translated = word.gameObject.AddComponent<TranslatedText>();
			var frame = global::Build.Node("Frame", word.transform, typeof(Image), typeof(CustomTextFrame));
			var text = global::Build.Label("Text", word.transform, "", 40);
			// Swapping in the translation plays this reverse and forward again.
			Fade(text.gameObject.AddComponent<Tween>(), 0.2f);
			Scenes.Set(word, "_translatedText", translated);
			Scenes.Set(translated, "_valueText", text);
			Scenes.Set(translated, "_textFrame", frame);
			WordPrefab = word.gameObject;

			Scenes.Set(settings, "_sentencePrefab", Sentence<SentenceController>("Sentence").gameObject);

			var gap = global::Build.Node<GapController>("Gap");
			var value = global::Build.Label("Text", gap.transform, "", 40);
			value.gameObject.AddComponent<ContentSizeFitter>();
			Scenes.Set(gap, "_valueText", value);

			var gapped = Sentence<GappedSentenceController>("GappedSentence");
			Scenes.Set(gapped, "_gapPrefab", gap.gameObject);
			Scenes.Set(settings, "_gappedSentencePrefab", gapped.gameObject);

			var grid = global::Build.Node<CustomGridLayoutGroup>("Grid");
			grid.gameObject.AddComponent<LayoutElement>();
			grid.gameObject.AddComponent<Tween>();
			Scenes.Set(settings, "_gridLayoutPrefab", grid.gameObject);

			var button = global::Build.Node<AnswerButton>("AnswerButton");
			button.gameObject.AddComponent<Tween>();
			Scenes.Set(button, "_body", global::Build.Node<Image>("Body", button.transform));
			Scenes.Set(button, "_selector", global::Build.Node<Image>("Selector", button.transform));
			Scenes.Set(button, "_image", global::Build.Node<Image>("Image", button.transform));
			Scenes.Set(button, "_text", global::Build.Label("Text", button.transform, "", 40));
			Scenes.Set(button, "_splitter", global::Build.Node("Splitter", button.transform, typeof(Image)));
			Scenes.Set(button, "_secondaryText", global::Build.Label("SecondaryText", button.transform, "", 28));
			Scenes.Set(button, "_checkmark", global::Build.Node("Checkmark", button.transform, typeof(Image)));
			Scenes.Set(settings, "_buttonAnswerPrefab", button.gameObject);
			// Match buttons are answer buttons of their own prefab.
			var match = Object.Instantiate(button.gameObject);
			match.name = "MatchButton";
			Scenes.Set(settings, "_buttonMatchPrefab", match);

			var audio = global::Build.Node<AudioButton>("AudioButton");
			Scenes.Set(audio, "_body", global::Build.Node<Image>("Body", audio.transform));
			Scenes.Set(settings, "_buttonAudioPrefab", audio.gameObject);

			var control = global::Build.Node<ControlButton>("ControlButton");
			Scenes.Set(control, "_body", global::Build.Node<Image>("Body", control.transform));
			Scenes.Set(control, "_text", global::Build.Label("Text", control.transform));
			Scenes.Set(settings, "_buttonControlPrefab", control.gameObject);

			Scenes.Set(settings, "_imagePrefab", global::Build.Node<CustomImage>("Image").gameObject);
			return 0;
		});
		return Settings = settings;
	}

	/// <summary>A sentence prefab: its grid, the word prefab and a Tween.</summary>
	public static T Sentence<T>(string name) where T : SentenceController
	{
		var sentence = global::Build.Node<T>(name);
		Scenes.Set(sentence, "_grid", sentence.gameObject.AddComponent<CustomGrid>());
		Scenes.Set(sentence, "_wordPrefab", WordPrefab);
		sentence.gameObject.AddComponent<Tween>();
		return sentence;
	}

	/// <summary>A tween that fades its graphics' alpha in over the duration (out when reversed).</summary>
	public static Tween Fade(Tween tween, float duration)
	{
		tween.tweenColor.isActive = true;
		tween.tweenColor.alphaOnly = true;
		tween.tweenColor.from.a = 0f;
		tween.tweenColor.to.a = 1f;
		tween.tweenColor.duration = duration;
		return tween;
	}
}
