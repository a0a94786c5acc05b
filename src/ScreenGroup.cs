/*
 * Runs one group of a level's screens. LevelController hands it level parts through
 * ProccessLevelPart, which plays the enter animation and then builds a dialog line, option
 * buttons, or a sentence, gap or microphone exercise in the shared panel. The _blocked flag makes
 * Continue return early while an animation, exercise or exit is running. _processCurrentPart makes
 * the next Continue process the part LevelController now points at, instead of advancing past it.
 * A replayable group keeps its first part and a life count, and after a fail it restarts from that
 * part. Two subclasses follow: one steps through InteractiveGroups, and a food minigame asks the
 * player to find listed words in order.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using AppContent;
using static TweenUtils.Animations;
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.UI;

public partial class ScreenGroup : UIElement
{
	/// <summary>
	/// OnValidate copies this into the GameObject's name while editing.
	/// </summary>
	public string id;

	/// <summary>
	/// Played at most once: the first path that plays it sets it to null.
	/// </summary>
	public string enterAnimationId;

	public bool blockOnEnterAnimation = true;

	public AnimationManager animationManager;

	public DialogContainer dialogContainer;

	/// <summary>
	/// Together with exitAutomatically, this makes ProccessLevelPart ignore parts and makes
	/// Activate call Continue right away.
	/// </summary>
	public bool isPassive;

	public bool exitAutomatically;

	public float exitDelay;

	public string exitAnimationId;

	public string nextGroupId;

	/// <summary>
	/// Seconds ProcessDialog waits when a part has no sound id or its clip did not load; one more
	/// second is always added.
	/// </summary>
	private float nextPartDelay = 3f;

	public LevelController levelController;

	public CustomVerticalLayoutGroup panel;

	private GameLayoutSettingsOverride _layoutSettings;

	public bool replayable;

	public int lives = 4;

	public LivesDisplay livesDisplay;

	public float replayDelay = 1f;

	public int _livesLeft;

	[HideInInspector]
	public GameObject failScreen;

	/// <summary>
	/// While true, Continue returns before advancing. Set by enter animations, exercises, exits and
	/// the minigame; cleared by UnlockAndContinue, answers and finished exits.
	/// </summary>
	protected bool _blocked;

	/// <summary>
	/// Set when a part was held back by a blocking enter animation, or when an option switched the
	/// level part, so Continue builds the current part rather than moving to the next one.
	/// </summary>
	private bool _processCurrentPart;

	/// <summary>
	/// The first part a replayable group receives; ReplayWithDelay switches the level back to it.
	/// </summary>
	private LevelPartData _initialPart;

	private bool _inited;

	private float __currentNextPartDelay;

	public string replayFromGroup;

	private bool _fail;

	private Coroutine _exitCoroutine;

	/// <summary>
	/// Read by Continue, which fails the level when this part's nextLevelPartId is "fail".
	/// </summary>
	private LevelPartData _currentPart;

	/// <summary>
	/// The pending delayed Continue; Continue stops it, so an early call does not produce a second
	/// advance later.
	/// </summary>
	private Coroutine _continueCoroutine;

	public GameLayoutSettingsOverride layoutSettings => _layoutSettings;

	/// <summary>
	/// Stores the value clamped at zero and passes the assigned value to livesDisplay when one is
	/// set.
	/// </summary>
	public int livesLeft
	{
		get
		{
			return _livesLeft;
		}
		set
		{
			_livesLeft = Mathf.Max(0, value);
			if (livesDisplay != null)
			{
				livesDisplay.SetValue(value);
			}
		}
	}

	/// <summary>
	/// Seconds ProcessDialog waits before calling Continue; every assignment is logged.
	/// </summary>
	private float _currentNextPartDelay
	{
		get
		{
			return __currentNextPartDelay;
		}
		set
		{
			__currentNextPartDelay = value;
			Debug.Log("current delay is " + value);
		}
	}

	/// <summary>
	/// Must run before the group handles parts, because every builder uses the panel, the
	/// dialogContainer and the layoutSettings taken here. Without an assigned AnimationManager, the
	/// first one found among the parent's children is used.
	/// </summary>
	public void Init(LevelController levelController)
	{
		this.levelController = levelController;
		_layoutSettings = levelController.layoutSettings;
		if (animationManager == null)
		{
			animationManager = transform.parent.gameObject.GetComponentInChildren<AnimationManager>();
		}
		dialogContainer = levelController.dialogContainer;
		panel = levelController.panel;
	}

	/// <summary>
	/// A passive group that exits automatically drives itself. With a blocking enter animation it
	/// stays blocked, so the Continue at the end returns until UnlockAndContinue is called.
	/// </summary>
	public void Activate(bool active)
	{
		gameObject.SetActive(active);
		if (active)
		{
			if (isPassive && exitAutomatically && !string.IsNullOrEmpty(enterAnimationId))
			{
				PlayAnimation(enterAnimationId, -1f);
				enterAnimationId = null;
				if (blockOnEnterAnimation)
				{
					_blocked = true;
					_processCurrentPart = true;
				}
			}
			if (isPassive && exitAutomatically)
			{
				Continue();
			}
		}
	}

	/// <summary>
	/// Clears the current part, so the fail check in Continue cannot fire again during the replay.
	/// </summary>
	public void OnFail()
	{
		fail = false;
		_currentPart = null;
		dialogContainer.Clear();
		failScreen.SetActive(true);
		Replay();
	}

	public void Replay()
	{
		StartCoroutine(ReplayWithDelay());
	}

	/// <summary>
	/// After replayDelay, and only for a replayable group: empties the panel and dialog, rewinds to
	/// the first part, takes a life, optionally reactivates replayFromGroup, and then builds that
	/// part again. A group that is not replayable keeps showing the fail screen.
	/// </summary>
	private IEnumerator ReplayWithDelay()
	{
		yield return new WaitForSeconds(replayDelay);
		if (replayable)
		{
			ClearContentPanel();
			dialogContainer.Clear();
			levelController.SwitchLevelPartTo(_initialPart);
			livesLeft--;
			livesDisplay.SetValue(livesLeft);
			failScreen.SetActive(false);
			if (!string.IsNullOrEmpty(replayFromGroup))
			{
				levelController.ActivateGroupById(replayFromGroup);
			}
			levelController.ProccessCurrentLevelPart();
		}
	}

	/// <summary>
	/// False only for a replayable group that has no lives left.
	/// </summary>
	public bool canContinue
	{
		get
		{
			if (replayable)
			{
				return livesLeft > 0;
			}
			return true;
		}
	}

	private bool fail
	{
		get
		{
			return _fail;
		}
		set
		{
			_fail = value;
		}
	}

	/// <summary>
	/// The fail check comes before the _blocked check, so a part leading to "fail" ends the level
	/// even while the group is blocked.
	/// </summary>
	public virtual void Continue()
	{
		if (_currentPart != null && _currentPart.nextLevelPartId == "fail")
		{
			fail = false;
			levelController.Fail();
			return;
		}
		Debug.Log("ENTER Continue");
		if (_blocked)
		{
			return;
		}
		if (_continueCoroutine != null)
		{
			StopCoroutine(_continueCoroutine);
			_continueCoroutine = null;
		}
		if (_processCurrentPart)
		{
			_processCurrentPart = false;
			levelController.ProccessCurrentLevelPart();
		}
		else
		{
			levelController.Continue();
		}
	}

	/// <summary>
	/// Restarting stops the earlier exit first, so only the latest onExited callback runs.
	/// </summary>
	public void Exit(Action onExited)
	{
		if (_exitCoroutine != null)
		{
			StopCoroutine(_exitCoroutine);
			_exitCoroutine = null;
		}
		_exitCoroutine = StartCoroutine(ExitWithDelay(onExited));
	}

	/// <summary>
	/// Keeps the group blocked for exitDelay seconds while the exit animation plays, then unblocks
	/// and reports back.
	/// </summary>
	private IEnumerator ExitWithDelay(Action onExited)
	{
		_blocked = true;
		if (!string.IsNullOrEmpty(exitAnimationId))
		{
			animationManager.PlayById(exitAnimationId, -1f);
		}
		yield return new WaitForSeconds(exitDelay);
		_blocked = false;
		onExited?.Invoke();
	}

	private void PlayAnimation(string id, float preferredDuration)
	{
		if (animationManager != null)
		{
			animationManager.PlayById(id, preferredDuration);
		}
	}

	public void ClearAll()
	{
		Debug.Log("ScreenGroup.ClearAll is accesible only in DEV_BUILD mode!");
	}

	public void SkipCurrentPart()
	{
		Debug.Log("ScreenGroup.ClearAll is accesible only in DEV_BUILD mode!");
	}

	/// <summary>
	/// A blocking enter animation defers the whole part: only the animation starts, and the part is
	/// built once UnlockAndContinue leads to ProccessCurrentLevelPart. Spelling and Build both use
	/// the sentence-building UI.
	/// </summary>
	public virtual void ProccessLevelPart(LevelPartData part)
	{
		if (isPassive && exitAutomatically)
		{
			return;
		}
		_currentPart = part;
		// The lives count is reset only on the first part, so parts that come after a replay do
		// not refill lives.
		if (replayable && _initialPart == null)
		{
			_initialPart = part;
			livesLeft = lives;
			livesDisplay.Init(lives);
		}
		if (!string.IsNullOrEmpty(enterAnimationId) && blockOnEnterAnimation)
		{
			if (blockOnEnterAnimation)
			{
				PlayAnimation(enterAnimationId, -1f);
				enterAnimationId = null;
				_blocked = true;
				_processCurrentPart = true;
			}
		}
		else
		{
			if (!string.IsNullOrEmpty(enterAnimationId) && !blockOnEnterAnimation)
			{
				PlayAnimation(enterAnimationId, -1f);
				enterAnimationId = null;
			}
			switch (part.type)
			{
			case LevelPartType.Text:
				ProcessDialog(part);
				break;
			case LevelPartType.Options:
				CreateOptionsUI(part);
				break;
			case LevelPartType.Spelling:
			case LevelPartType.Build:
				CreateBuildSentenceUI(part);
				break;
			case LevelPartType.Gap_Selection:
				CreateGapSelectionUI(part);
				break;
			case LevelPartType.Microphone_build:
				CreateMicrophoneUI(part);
				break;
			default:
				Debug.LogError("No handler for type " + part.type);
				break;
			}
		}
		_inited = true;
	}

	/// <summary>
	/// Keeps the coroutine so that Continue can cancel the wait.
	/// </summary>
	public void ContinueWithDelay()
	{
		_continueCoroutine = StartCoroutine(Process_ContinueWithDelay());
	}

	private IEnumerator Process_ContinueWithDelay()
	{
		yield return new WaitForSeconds(_currentNextPartDelay);
		_continueCoroutine = null;
		Continue();
	}

	/// <summary>
	/// The wait is the clip's length when the clip loads, otherwise nextPartDelay, plus one second.
	/// For example, a 2.5 s line passes 2.5 to the animation, so a looping talk part moves on when
	/// the voice ends, and Continue runs after 3.5 s. With no sound, Continue runs after 4 s.
	/// </summary>
	protected void ProcessDialog(LevelPartData part, bool ignoreTranslations = false)
	{
		if (part.contentParts != null && part.contentParts.Length > 0)
		{
			dialogContainer.AddLine(part.contentParts, part.speakerId, part.picId, ignoreTranslations);
		}
		_currentNextPartDelay = nextPartDelay;
		if (!string.IsNullOrEmpty(part.soundId))
		{
			AudioClip audioClip = levelController.PlayAudio(part.soundId);
			if (audioClip != null)
			{
				_currentNextPartDelay = audioClip.GetDuration();
			}
		}
		if (!string.IsNullOrEmpty(part.animationId))
		{
			PlayAnimation(part.animationId, _currentNextPartDelay);
		}
		_currentNextPartDelay += 1f;
		ContinueWithDelay();
	}

	public void UnlockAndContinue()
	{
		_blocked = false;
		Continue();
	}

	/// <summary>
	/// Only the option's text is shown on its button. On a click, the chosen text becomes a dialog
	/// line with that option's sound, and the level switches to the option's next part. Then
	/// commonAction sets _processCurrentPart, so the delayed Continue from ProcessDialog builds
	/// that switched-to part instead of skipping it.
	/// </summary>
	protected void CreateOptionsUI(LevelPartData part)
	{
		_blocked = true;
		panel.verticalLayoutGroup.childControlWidth = true;
		panel.verticalLayoutGroup.childControlHeight = true;
		panel.verticalLayoutGroup.childForceExpandWidth = false;
		panel.verticalLayoutGroup.childForceExpandHeight = false;
		Action commonAction = delegate
		{
			_blocked = false;
			_processCurrentPart = true;
			ClearContentPanel();
		};
		foreach (ContentPartData cp in part.answers)
		{
			ContentPartData opts = new ContentPartData
			{
				text = cp.text
			};
			layoutSettings.GetOptionButton(panel.rect, opts).OnClickCallback(delegate
			{
				_currentNextPartDelay = nextPartDelay;
				// These assignments change the shared LevelPartData itself, not a copy.
				part.soundId = cp.soundId;
				part.contentParts = new ContentPartData[1] { opts };
				ProcessDialog(part);
				levelController.SwitchLevelPartById(cp.nextLevelPartId);
				if (!string.IsNullOrEmpty(cp.soundId))
				{
					ResourceManager.LoadAsset<AudioClip>(cp.soundId);
				}
				commonAction();
			});
		}
	}

	protected void CreateBuildSentenceUI(LevelPartData part)
	{
		_blocked = true;
		ContentPartData[] answersContent = part.answers;
		ExerciseController exerciseController = new ExerciseController();
		panel.verticalLayoutGroup.childControlWidth = true;
		panel.verticalLayoutGroup.childControlHeight = true;
		panel.verticalLayoutGroup.childForceExpandWidth = false;
		panel.verticalLayoutGroup.childForceExpandHeight = false;
		// The buttons get 97.5% of the canvas width, 15 spacing, at most 6 per row, and a 132×84
		// base size. The button height never changes, so 8 answers give 2 rows and a panel 220 +
		// 99 = 319 high.
		GetAnswerButtonSize(canvasRect.sizeDelta.x * 0.975f, 15f, 6, new Vector2(132f, 84f), answersContent, out var buttonSize, out var rows, out var spacing);
		Vector2 sizeDelta = panel.rect.sizeDelta;
		sizeDelta.y = 220f + (rows - 1) * (buttonSize.y + spacing.y);
		panel.rect.sizeDelta = sizeDelta;
		SentenceController chineseSentence = layoutSettings.GetSentence(panel.rect, part.fullTranslation, 38, false, true, TextAnchor.MiddleLeft, false);
		chineseSentence.EnableShadow(enable: true);
		chineseSentence.Hide(true, true);
		// Entries with a negative index are distractors; the rest are the words of the sentence.
		ContentPartData[] gapSentence = answersContent.Where((ContentPartData a) => a.index >= 0).ToArray();
		HiddenSentenceController sentence = layoutSettings.GetHiddenSentence(panel.rect, gapSentence, false, TextAnchor.MiddleLeft, true);
		CustomGridLayoutGroup grid = layoutSettings.GetGrid(panel.rect, buttonSize, spacing, GridLayoutGroup.Axis.Horizontal, GridLayoutGroup.Constraint.FixedRowCount, rows);
		foreach (ContentPartData answer in answersContent)
		{
			AnswerButton answerButton = layoutSettings.GetAnswerButton(grid.rect, answer);
			answerButton.OnClickCallback(exerciseController.OnAnswer).SetData(answer);
			answerButton.Hide(true, true);
		}
		// Shuffled so the button order does not give away the sentence.
		grid.Shuffle();
		sentence.Hide(true, true);
		exerciseController.handler = new BuildSentenceExerciseHandler_Game(gapSentence, sentence);
		// Only a correct finish is handled here. Everything slides down, and when the
		// translation's tween ends, the words in index order become a dialog line without
		// translations. The panel is then emptied and its layout group enabled again.
		exerciseController.handler.onFinish += delegate(bool isCorrect, bool forceFinish)
		{
			if (isCorrect)
			{
				VerticalMovement(-200f, chineseSentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				VerticalMovement(-200f, sentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				VerticalMovement(-200f, grid.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				chineseSentence.tween.onFinished += delegate
				{
					_blocked = false;
					part.contentParts = gapSentence.OrderBy((ContentPartData a) => a.index).ToArray();
					ProcessDialog(part, ignoreTranslations: true);
					ClearContentPanel();
					DisableComponents(disable: false, null, panel.verticalLayoutGroup);
				};
				chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION);
				sentence.tween.Play(Tween.TweenPropertyType.POSITION);
				grid.tween.Play(Tween.TweenPropertyType.POSITION);
			}
		};
		// After the frame ends, both layout groups are disabled, so the positions they computed
		// stay fixed while the tweens move the elements. The buttons then fade in one after
		// another, starting at 0.2 s and 0.1 s apart: four buttons start at 0.2, 0.3, 0.4 and 0.5
		// s.
		DisableComponents(disable: true, delegate
		{
			chineseSentence.SnapToContentSize();
			chineseSentence.rect.anchoredPosition = Vector2.zero;
			FadeInFromBottom(30f, chineseSentence.tween, 0f, 0.2f);
			FadeInFromBottom(30f, sentence.tween, 0.1f, 0.2f);
			chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
			sentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
			AnswerButton[] children = grid.GetChildren<AnswerButton>();
			float delay = 0.2f;
			for (int i = 0; i < children.Length; i++)
			{
				FadeInFromBottom(30f, children[i].tween, delay, 0.2f);
				children[i].tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
				delay += 0.1f;
			}
		}, panel.verticalLayoutGroup, grid.gridLayoutGroup);
	}

	/// <summary>
	/// Works like CreateBuildSentenceUI, except the sentence is contentParts with "&lt;gap&gt;"
	/// blanks (font 28, gaps 80 wide) that the answers fill.
	/// </summary>
	protected void CreateGapSelectionUI(LevelPartData part)
	{
		_blocked = true;
		ContentPartData[] contentParts = part.contentParts;
		ContentPartData[] answersContent = part.answers;
		ExerciseController exerciseController = new ExerciseController();
		panel.verticalLayoutGroup.childControlWidth = true;
		panel.verticalLayoutGroup.childControlHeight = true;
		panel.verticalLayoutGroup.childForceExpandWidth = false;
		panel.verticalLayoutGroup.childForceExpandHeight = false;
		GetAnswerButtonSize(canvasRect.sizeDelta.x * 0.975f, 15f, 6, new Vector2(132f, 84f), answersContent, out var buttonSize, out var rows, out var spacing);
		Vector2 sizeDelta = panel.rect.sizeDelta;
		sizeDelta.y = 220f + (rows - 1) * (buttonSize.y + spacing.y);
		panel.rect.sizeDelta = sizeDelta;
		SentenceController chineseSentence = layoutSettings.GetSentence(panel.rect, part.fullTranslation, 38, false, true, TextAnchor.MiddleLeft, false);
		chineseSentence.EnableShadow(enable: true);
		chineseSentence.Hide(true, true);
		ContentPartData[] gapSentence = answersContent.Where((ContentPartData a) => a.index >= 0).ToArray();
		GappedSentenceController sentence = layoutSettings.GetGappedSentence(panel.rect, contentParts, 28, true, false, TextAnchor.MiddleLeft, 80f);
		CustomGridLayoutGroup grid = layoutSettings.GetGrid(panel.rect, buttonSize, spacing, GridLayoutGroup.Axis.Horizontal, GridLayoutGroup.Constraint.FixedRowCount, rows);
		grid.layoutElement.flexibleHeight = 0f;
		foreach (ContentPartData answer in answersContent)
		{
			AnswerButton answerButton = layoutSettings.GetAnswerButton(grid.rect, answer);
			answerButton.OnClickCallback(exerciseController.OnAnswer);
			answerButton.Hide(true, true);
		}
		grid.Shuffle();
		sentence.Hide(true, true);
		exerciseController.handler = new FillGapExerciseHandler_Game(gapSentence, sentence);
		exerciseController.handler.onFinish += delegate(bool isCorrect, bool forceFinish)
		{
			if (isCorrect)
			{
				VerticalMovement(-200f, chineseSentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				VerticalMovement(-200f, sentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				VerticalMovement(-200f, grid.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
				chineseSentence.tween.onFinished += delegate
				{
					_blocked = false;
					// The answer is put into a copy, so a replay builds the part again with its gap.
					part.contentParts = (ContentPartData[])contentParts.Clone();
					// Every gap is replaced by the first answer with a non-negative index. The
					// clone holds the same entries, but replacing entries leaves contentParts
					// itself untouched.
					for (int i = 0; i < part.contentParts.Length; i++)
					{
						if (part.contentParts[i].text.Contains("<gap>"))
						{
							foreach (ContentPartData answer in answersContent)
							{
								if (answer.index >= 0)
								{
									part.contentParts[i] = answer;
									break;
								}
							}
						}
					}
					ProcessDialog(part, ignoreTranslations: true);
					// Restored right after the dialog line is made, so a replay builds the part
					// again with its gap.
					part.contentParts = contentParts;
					ClearContentPanel();
					DisableComponents(disable: false, null, panel.verticalLayoutGroup);
				};
				chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION);
				sentence.tween.Play(Tween.TweenPropertyType.POSITION);
				grid.tween.Play(Tween.TweenPropertyType.POSITION);
			}
		};
		DisableComponents(disable: true, delegate
		{
			chineseSentence.SnapToContentSize();
			chineseSentence.rect.anchoredPosition = Vector2.zero;
			FadeInFromBottom(30f, chineseSentence.tween, 0f, 0.2f);
			FadeInFromBottom(30f, sentence.tween, 0.1f, 0.2f);
			chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
			sentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
			AnswerButton[] children = grid.GetChildren<AnswerButton>();
			float delay = 0.2f;
			for (int i = 0; i < children.Length; i++)
			{
				FadeInFromBottom(30f, children[i].tween, delay, 0.2f);
				children[i].tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
				delay += 0.1f;
			}
		}, panel.verticalLayoutGroup, grid.gridLayoutGroup);
	}

	/// <summary>
	/// The shared action jumps to the first answer's next part, lowers _partsProcessed by one and
	/// builds that part. It runs directly when speaking exercises are off, and after the label
	/// below is tapped.
	/// </summary>
	protected void CreateMicrophoneUI(LevelPartData part)
	{
		Action action = delegate
		{
			levelController.SwitchLevelPartById(part.answers[0].nextLevelPartId);
			levelController._partsProcessed--;
			levelController.ProccessCurrentLevelPart();
		};
		if (!GameManager.enableSpeakingExercises)
		{
			action();
			return;
		}
		_blocked = true;
		ContentPartData answerParts = part.answers[0];
		ExerciseController exerciseController = new ExerciseController();
		panel.verticalLayoutGroup.childControlWidth = true;
		panel.verticalLayoutGroup.childControlHeight = true;
		panel.verticalLayoutGroup.childForceExpandWidth = false;
		panel.verticalLayoutGroup.childForceExpandHeight = false;
		panel.rect.sizeDelta = new Vector2(panel.rect.sizeDelta.x, 370f);
		layoutSettings.GetTextBubble(panel.rect, part.fullTranslation);
		MicrophoneButton microphoneButton = layoutSettings.GetMicrophoneButton(panel.rect, answerParts, part.successPercentage);
		CustomLabel label = layoutSettings.GetLabel(panel.rect, "跳过", 28, null);
		microphoneButton.layoutElement.preferredHeight = 120f;
		// A wrong answer that is not forced keeps the exercise open. A correct one shows the
		// answers as a dialog line, whose delayed Continue then advances the level. A forced
		// finish only unblocks and empties the panel.
		Action<bool, bool> onFinish = delegate(bool isCorrect, bool forceFinish)
		{
			if (isCorrect)
			{
				_blocked = false;
				part.contentParts = part.answers;
				ProcessDialog(part, ignoreTranslations: true);
				ClearContentPanel();
			}
			else if (forceFinish)
			{
				_blocked = false;
				ClearContentPanel();
			}
		};
		// Tapping the label forces a finish and then jumps the way the disabled case does.
		label.onClick += delegate
		{
			onFinish(false, true);
			action();
		};
		label.layoutElement.preferredHeight = 60f;
		label.layoutElement.preferredWidth = 100f;
		DictationExerciseHandler dictationExerciseHandler = new DictationExerciseHandler(microphoneButton);
		exerciseController.handler = dictationExerciseHandler;
		dictationExerciseHandler.onFinish += onFinish;
	}

	/// <summary>
	/// The child count is read first and children are addressed by index. This works because
	/// Destroy only removes objects at the end of the frame, so the children remain in place while
	/// the loop runs.
	/// </summary>
	protected void ClearContentPanel()
	{
		int childCount = panel.transform.childCount;
		for (int i = 0; i < childCount; i++)
		{
			Destroy(panel.transform.GetChild(i).gameObject);
		}
	}

	protected void DisableComponents(bool disable, Action action, params MonoBehaviour[] components)
	{
		StartCoroutine(DisableComponentsAfterFrame(disable, action, components));
	}

	/// <summary>
	/// Waits for the end of the frame, so layout built this frame is already applied before the
	/// components are switched and the action runs.
	/// </summary>
	private IEnumerator DisableComponentsAfterFrame(bool disable, Action action, params MonoBehaviour[] components)
	{
		yield return new WaitForEndOfFrame();
		foreach (MonoBehaviour monoBehaviour in components)
		{
			monoBehaviour.enabled = !disable;
		}
		action?.Invoke();
	}

	private void OnValidate()
	{
		gameObject.name = id;
	}
}
public class ScreenGroup_Interactive : ScreenGroup
{
	public float continueDelay = 0.5f;

	public GameObject feedback;

	public List<InteractiveGroup> groups = new List<InteractiveGroup>();

	private int _currentInteractiveGroup;

	/// <summary>
	/// Needs at least one group. Every group is initialized and hidden, and then only the first one
	/// is shown.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		foreach (InteractiveGroup group in groups)
		{
			group.onFinished.AddListener(SwitchInteractiveGroup);
			group.Init();
			group.Activate(active: false);
		}
		groups[0].Activate(active: true);
		if (feedback != null)
		{
			feedback.SetActive(false);
		}
	}

	/// <summary>
	/// Called by each group's onFinished. After the last group, feedback is shown and Continue runs
	/// continueDelay seconds later; like any Continue, it does nothing while the group is blocked.
	/// </summary>
	private void SwitchInteractiveGroup()
	{
		groups[_currentInteractiveGroup].Activate(active: false);
		_currentInteractiveGroup++;
		if (_currentInteractiveGroup >= groups.Count)
		{
			if (feedback != null)
			{
				feedback.SetActive(true);
			}
			StartCoroutine(ExecuteWithDelay(Continue, continueDelay));
		}
		else
		{
			groups[_currentInteractiveGroup].Activate(active: true);
		}
	}

	private IEnumerator ExecuteWithDelay(Action a, float delay)
	{
		yield return new WaitForSeconds(delay);
		a();
	}
}
public class FoodMinigame_Group : ScreenGroup
{
	[Header("Preview")]
	public GameObject wordPreviewPrefab;

	public GameObject wordButtonPrefab;

	public Transform previewGroup;

	public Transform previewGrid;

	private List<GameObject> _wordPreviews = new List<GameObject>();

	[Header("Game")]
	[SerializeField]
	private Tween _handTween;

	[SerializeField]
	private GameObject _feedbackCorrect;

	private int _currentItem;

	private int _currentPreview = -1;

	[SerializeField]
	private List<FoodMinigame_ListItem> _listItems;

	[SerializeField]
	private Text _nextText;

	[SerializeField]
	private Tween _nextTextTween;

	[SerializeField]
	private GameObject _listItemLinePrefab;

	[SerializeField]
	private VerticalLayoutGroup _list;

	[SerializeField]
	private int _totalItems = 5;

	public ContentPartData[] wordParts;

	/// <summary>
	/// Starts blocked, so taps are ignored until ShowNext has shown the first prompt.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		_blocked = true;
	}

	/// <summary>
	/// This override does not call the base, so there are no enter animations, lives or type
	/// dispatch. Each answer's index is used as its slot in wordParts, so the indexes must lie in
	/// 0..answers-1. The list layout stays off until AlignList turns it on after the frame ends.
	/// </summary>
	public override void ProccessLevelPart(LevelPartData part)
	{
		_currentPreview = -1;
		wordParts = new ContentPartData[part.answers.Length];
		_list.enabled = false;
		nextGroupId = part.nextGroupId;
		foreach (ContentPartData answer in part.answers)
		{
			GameObject wordButtonObject = Instantiate(wordButtonPrefab, previewGrid);
			AnswerButton wordButton = wordButtonObject.GetComponent<AnswerButton>();
			Sprite icon = ResourceManager.LoadAsset<Sprite>(answer.picId);
			wordButton.Init(icon, answer.text, answer.translation);
			wordButton.SetData(answer);
			wordParts[answer.index] = answer;
			GameObject listItemLine = Instantiate(_listItemLinePrefab, _list.transform);
			FoodMinigame_ListItem listItem = listItemLine.GetComponent<FoodMinigame_ListItem>();
			listItem.Init(answer.text);
			_listItems.Add(listItem);
		}
		StartCoroutine(AlignList());
		previewGroup.gameObject.SetActive(true);
	}

	/// <summary>
	/// Closing the preview starts the first prompt.
	/// </summary>
	public void HidePreview()
	{
		previewGroup.gameObject.SetActive(false);
		StartCoroutine(ShowNext());
	}

	private IEnumerator AlignList()
	{
		yield return new WaitForEndOfFrame();
		_list.enabled = true;
	}

	/// <summary>
	/// Blocks taps, shows the correct-answer feedback, plays the found word's sound and moves to
	/// the next item. After 0.8 s the feedback hides, and after another 0.8 s the next prompt
	/// starts.
	/// </summary>
	private IEnumerator WaitForFeedback()
	{
		_blocked = true;
		_feedbackCorrect.SetActive(true);
		levelController.PlayAudio(wordParts[_currentItem].soundId);
		_currentItem++;
		yield return new WaitForSeconds(0.8f);
		_feedbackCorrect.SetActive(false);
		yield return new WaitForSeconds(0.8f);
		StartCoroutine(ShowNext());
	}

	/// <summary>
	/// While items remain, shows the next word's prompt for 2 s with the hand tween, then hides it
	/// and unblocks. Once _totalItems are found, it calls levelController.Continue directly after
	/// 0.5 s, bypassing ScreenGroup.Continue.
	/// </summary>
	private IEnumerator ShowNext()
	{
		_blocked = true;
		if (_currentItem < _totalItems)
		{
			_nextText.text = "找下一个:\n\"" + wordParts[_currentItem].text + "\"";
			_nextTextTween.gameObject.SetActive(true);
			_handTween.PlayReverse();
			yield return new WaitForSeconds(2f);
			_handTween.PlayForward();
			_nextTextTween.PlayReverse();
			yield return new WaitForSeconds(0.2f);
			_nextTextTween.gameObject.SetActive(false);
			_blocked = false;
		}
		else
		{
			yield return new WaitForSeconds(0.5f);
			levelController.Continue();
		}
	}

	/// <summary>
	/// Accepted only while unblocked and only for the item whose index is the current one, so items
	/// must be found in order.
	/// </summary>
	public void OnSelectItem(FoodMinigame_Item item)
	{
		if (!_blocked && item.index == _currentItem)
		{
			item.Done();
			_listItems[_currentItem].check = true;
			StartCoroutine(WaitForFeedback());
		}
	}
}
