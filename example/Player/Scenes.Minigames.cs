using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

/// <summary>
/// The Game scene's minigame groups: "burger" (order by speaking, or skip and build the sentence),
/// "food" (find the named items) and "swipe" (pull the lever twice, then swipe the door open).
/// </summary>
public static partial class Scenes
{
	static partial void AddMinigameGroups(Transform groupFolder)
	{
		var listLine = EngineHost.BuildAsset(() =>
		{
			var line = Build.Node<FoodMinigame_ListItem>("ListItem");
			Set(line, "_text", Build.Label("Text", line.transform));
			var check = Build.Label("Check", line.transform, "✓").gameObject;
			check.SetActive(false);
			Set(line, "_checkBox", check);
			return line.gameObject;
		});
		Burger(groupFolder, listLine);
		Food(groupFolder, listLine);
		Swipe(groupFolder);
	}

	static VerticalLayoutGroup List(Transform group)
	{
		var list = Build.Node<VerticalLayoutGroup>("List", group);
		list.enabled = false;
		return list;
	}

	/// <summary>A hand pointing at what to do, faded in by PlayForward.</summary>
	static Tween Hand(Transform group)
	{
		var hand = Layout.Fade(Build.Node<Tween>("Hand", group), 0.3f);
		hand.gameObject.AddComponent<Image>().color = new Color(1, 1, 1, 0);
		return hand;
	}

	static void Burger(Transform groupFolder, GameObject listLine)
	{
		var burger = Build.Node<BurgerMinigame_Group>("burger", groupFolder);
		burger.id = "burger";
		Set(burger, "_list", List(burger.transform));
		Set(burger, "_listItemLinePrefab", listLine);
		burger.hand = Hand(burger.transform);
		var extras = Build.Node("Extras", burger.transform);
		Set(burger, "_extras", extras);
		var bubble = Build.Node<Image>("Bubble", extras.transform);
		Set(burger, "_bubbleText", Object.Instantiate(Layout.Settings.sentencePrefab, bubble.transform).GetComponent<SentenceController>());
		var mic = Object.Instantiate(_gameLayout.buttonMicrophonePrefab, extras.transform);
		mic.name = "Microphone";
		Set(burger, "_mic", mic.GetComponent<MicrophoneButton>());
		Build.Button("Skip", extras.transform, "跳过", burger, "Skip");
	}

	static void Food(Transform groupFolder, GameObject listLine)
	{
		var food = Build.Node<FoodMinigame_Group>("food", groupFolder);
		food.id = "food";
		var names = new[] { "pic_coffee", "pic_cake", "pic_tea" };
		for (int i = 0; i < names.Length; i++)
		{
			var item = Build.Node<FoodMinigame_Item>(names[i], food.transform);
			item.gameObject.AddComponent<Image>();
			item.gameObject.AddComponent<Tween>();
			item.index = i;
			Set(item, "_group", food);
		}
		Set(food, "_totalItems", names.Length);
		Set(food, "_list", List(food.transform));
		Set(food, "_listItemLinePrefab", listLine);
		Set(food, "_handTween", Hand(food.transform));
		var next = Build.Label("Next", food.transform, "", 40);
		var nextTween = Layout.Fade(next.gameObject.AddComponent<Tween>(), 0.2f);
		nextTween.onEnableOption = Tween.OnEnableOption.PLAY_FORWARD;
		next.gameObject.SetActive(false);
		Set(food, "_nextText", next);
		Set(food, "_nextTextTween", nextTween);
		Set(food, "_feedbackCorrect", Feedback(food.transform, "对了！ Correct!"));

		food.previewGroup = Build.Node("Preview", food.transform).transform;
		food.previewGroup.gameObject.SetActive(false);
		food.previewGrid = Build.Node("Grid", food.previewGroup).transform;
		food.wordButtonPrefab = Layout.Settings.buttonAnswerPrefab;
		Build.Button("Start", food.previewGroup, "开始 Start", food, "HidePreview");
	}

	static GameObject Feedback(Transform group, string text)
	{
		var feedback = Build.Label("Feedback", group, text, 40).gameObject;
		feedback.SetActive(false);
		return feedback;
	}

	static void Swipe(Transform groupFolder)
	{
		var swipe = Build.Node<ScreenGroup_Interactive>("swipe", groupFolder);
		swipe.id = "swipe";
		// The group waits for the swipes: its enter animation (the waiter waiting) holds the part back
		// until the door group finishes and unlocks it.
		swipe.enterAnimationId = "waiter_idle";
		swipe.feedback = Feedback(swipe.transform, "门开了！ The door is open!");

		// Two pulls of the lever each turn the lock a step and let the handle spring back.
		var lever = Interactive(swipe, "Lever", InteractiveGroup.InteractionType.RESPONSIVE, InteractiveGroup.InteractionDirection.DOWN, "↓ 往下拉 Pull down");
		lever.cycles = 1;
		var handle = Build.Node<InteractiveObject>("Handle", lever.transform);
		handle.gameObject.AddComponent<Image>();
		handle.from = (RectTransform)Build.Node("Up", lever.transform).transform;
		handle.to = (RectTransform)Build.Node("Down", lever.transform).transform;
		handle.to.anchoredPosition = new Vector2(0, -100);
		var locker = Build.Node<InteractiveObject_SwitchAnimation>("Lock", lever.transform);
		locker.obj = handle;
		locker.anim = locker.gameObject.AddComponent<Animator>();
		lever.onCycleDone.AddPersistentListener(locker, "Switch");

		var door = Interactive(swipe, "Door", InteractiveGroup.InteractionType.ANIMATED, InteractiveGroup.InteractionDirection.RIGHT, "→ 向右滑 Swipe right");
		door.gameObject.AddComponent<Animator>();
		door.onFinished.AddPersistentListener(swipe, "UnlockAndContinue");
	}

	static InteractiveGroup Interactive(ScreenGroup_Interactive swipe, string name, InteractiveGroup.InteractionType type, InteractiveGroup.InteractionDirection direction, string hint)
	{
		var group = Build.Node<InteractiveGroup>(name, swipe.transform);
		group.interactionType = type;
		group.interactionDirection = direction;
		group.eventTrigger = group.gameObject.AddComponent<EventTrigger>();
		group.hint = Build.Label("Hint", group.transform, hint).gameObject.AddComponent<Tween>();
		swipe.groups.Add(group);
		return group;
	}
}
