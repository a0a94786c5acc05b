using UnityEngine;
using UnityEngine.UI;

/// <summary>The Game and Trivia scenes (the same objects), the game's layout override and the dialog bubble.</summary>
public static partial class Scenes
{
	static GameLayoutSettingsOverride _gameLayout;

	static partial void AddGame()
	{
		_gameLayout = ScriptableObject.CreateInstance<GameLayoutSettingsOverride>();
		_gameLayout.name = "Game Layout Settings Override";
		Set(_gameLayout, "_layoutSettings", Layout.Settings);
		// The override falls back to its origin for most slots, but not for this one.
		Set(_gameLayout, "_sentencePrefab", Layout.Settings.sentencePrefab);
		EngineHost.BuildAsset(() =>
		{
			Set(_gameLayout, "_textBubblePrefab", Layout.Sentence<SentenceController>("TextBubble").gameObject);
			Set(_gameLayout, "_hiddenSentencePrefab", Layout.Sentence<HiddenSentenceController>("HiddenSentence").gameObject);
			var option = Object.Instantiate(Layout.Settings.buttonAnswerPrefab);
			option.name = "OptionButton";
			Set(_gameLayout, "_optionButtonPrefab", option);
			Common.dialogBubblePrefab = DialogBubble();
			AddGamePrefabs(_gameLayout);
			return 0;
		});
		EngineHost.RegisterScene("Game", BuildGame);
		EngineHost.RegisterScene("Trivia", BuildGame);
	}

	/// <summary>Prefabs of later steps (the microphone button) added to the game's layout override.</summary>
	static partial void AddGamePrefabs(GameLayoutSettingsOverride layout);
	/// <summary>The minigame groups, after the plain and replayable ones.</summary>
	static partial void AddMinigameGroups(Transform groupFolder);
	/// <summary>The video players and the animation manager beside the groups.</summary>
	static partial void AddVideos(Transform groupFolder);

	static GameObject DialogBubble()
	{
		var bubble = Build.Node<DialogBubble>("DialogBubble");
		bubble.rect.sizeDelta = new Vector2(900, 120);
		var tween = bubble.gameObject.AddComponent<Tween>();
		tween.tweenColor.from.a = 1f;
		tween.tweenColor.to.a = 0f;
		tween.tweenColor.duration = tween.tweenPosition.duration = 0.3f;
		Set(bubble, "_bubble", Build.Node<Image>("Bubble", bubble.transform));
		Set(bubble, "_avatarOutline", Build.Node<Image>("AvatarOutline", bubble.transform));
		Set(bubble, "_avatar", Build.Node<Image>("Avatar", bubble.transform));
		Set(bubble, "_solidText", Build.Label("Text", bubble.transform));
		var sentence = Object.Instantiate(Layout.Settings.sentencePrefab, bubble.transform);
		Set(bubble, "_sentenceController", sentence.GetComponent<SentenceController>());
		Set(bubble, "_bubbleSettings", new[]
		{
			new BubbleSettings { speakerId = "id1", bubbleColor = new Color(1f, 0.9f, 0.4f) },
			new BubbleSettings { speakerId = "id2", bubbleColor = new Color(0.6f, 0.85f, 1f) },
			new BubbleSettings { speakerId = "id3", bubbleColor = new Color(0.8f, 1f, 0.6f) },
		});
		return bubble.gameObject;
	}

	static void BuildGame()
	{
		var canvas = Canvas();
		var level = Build.Node<LevelController>("Level", canvas);
		level.gameObject.AddComponent<PlayAudio>();
		level.levelMenuSceneName = "LevelMenu";
		level.layoutSettings = _gameLayout;
		level.dc = level.dialogContainer = Build.Node<DialogContainer>("Dialog", level.transform);
		level.panel = Build.Node<CustomVerticalLayoutGroup>("Panel", level.transform);

		level.groupFolder = Build.Node("Groups", level.transform);
		level.groupFolder.SetActive(false);
		Build.Node<ScreenGroup>("main", level.groupFolder.transform).id = "main";
		var replay = Build.Node<ScreenGroup>("replay", level.groupFolder.transform);
		replay.id = "replay";
		replay.replayable = true;
		replay.lives = 2;
		replay.livesDisplay = Build.Node<LivesDisplay>("Lives", replay.transform);
		replay.livesDisplay.folder = (RectTransform)replay.livesDisplay.transform;
		replay.livesDisplay.lifePrefab = EngineHost.BuildAsset(() =>
		{
			var life = Build.Node<Life>("Life");
			life.activeSkin = Build.Label("Active", life.transform, "♥").gameObject;
			life.inactiveSkin = Build.Label("Inactive", life.transform, "♡").gameObject;
			return life.gameObject;
		});
		AddMinigameGroups(level.groupFolder.transform);
		foreach (var group in level.groupFolder.GetComponentsInChildren<ScreenGroup>(true))
		{
			group.failScreen = Build.Label("FailScreen", group.transform, "再试一次 Try again", 40).gameObject;
			group.failScreen.SetActive(false);
		}
		AddVideos(level.groupFolder.transform);

		level.achievement = Layout.Fade(Build.Node<Tween>("Achievement", level.transform), 0.5f);
		var achievementText = Build.Label("Text", level.achievement.transform, "太棒了！ Achievement!", 40);
		achievementText.color = new Color(1, 1, 1, 0);

		level.loadingScreen = Build.Node("Loading", canvas);
		level.loadingProgressbar = Build.Node<Image>("Progress", level.loadingScreen.transform);
		Build.Label("Text", level.loadingScreen.transform, "加载中 Loading");
		level.restartBtn = Build.Button("Restart", canvas, "返回 Back", level, "LoadNextScene").gameObject;
		level.restartBtn.SetActive(false);
		// Always shown: leaves the level at any time, reported as it stands ("leave" mid-level).
		Build.Button("Back", canvas, "←", level, "LoadNextScene");
	}
}
