/*
 * Runs a spoken quiz over the four phrases in _parts, with one checklist row per phrase. Start
 * builds the rows, and each Continue arms the microphone and speech bubble for the phrase at
 * _currentItem. When OnRecognized gets a score above successPercentage, it ticks that row, replays
 * the part through ProcessDialog and advances _currentItem; a low score only re-arms the
 * microphone. Skip replaces the spoken step with a word-ordering exercise built from the _partsAlt
 * entry at the same index. A correct finish there calls OnRecognized with a full score, so both
 * paths advance one shared counter. _processing, _shown and _done decide whether Continue hands
 * control back to the base screen group.
 */
using AppContent;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BurgerMinigame_Group : ScreenGroup
{
    [Header("Preview")]
    public GameObject       wordPreviewPrefab;          // The word prefab used for preview
    public Transform        previewGroup;               // All previews will be childs of this object
    /// <summary>
    /// Played forward once when the first spoken question opens, and played in reverse on Skip and
    /// after the last item is answered.
    /// </summary>
    public Tween            hand;

    [Header("UI")]
    [SerializeField]
    private MicrophoneButton          _mic;
    [SerializeField]
    private GameObject          _extras;
    [SerializeField]
    private SentenceController  _bubbleText;
    [SerializeField]
    private GameObject          _feedbackCorrect;

    /// <summary>
    /// One index shared by _parts, _partsAlt and _listItems, so all three must stay in the same
    /// order. It grows by one per accepted answer, and reaching _totalItems ends the game.
    /// </summary>
    private int                 _currentItem;
    [SerializeField]
    private GameObject          _listItemLinePrefab;
    [SerializeField]
    private UnityEngine.UI.VerticalLayoutGroup            _list;
    [SerializeField]
    private List<FoodMinigame_ListItem> _listItems;
    /// <summary>
    /// True while this group keeps Continue for itself instead of passing it to the base class. It
    /// is cleared once the last item has been answered.
    /// </summary>
    private bool                _processing;
    /// <summary>
    /// Makes the hand play forward only once per question run; Skip clears it so the hand shows
    /// again on the next Continue.
    /// </summary>
    private bool                _shown;
    private bool                _altQuestion;
    /// <summary>
    /// Once set, ProccessLevelPart can no longer switch question mode back on.
    /// </summary>
    private bool                _done;
    private List<GameObject>    _wordPreviews = new List<GameObject>();
    private int                 _currentPreview = -1;

    [Header("Game")]
    [SerializeField]
    private float successPercentage = 0.55f;
    [SerializeField]
    private int _totalItems = 5;
    //-------------------CHINESE TEST-------------------
    LevelPartData[] _parts = new LevelPartData[]
    {
        new LevelPartData()
        {
            // In each spoken part, answers[0].text is both the checklist label and the phrase the
            // microphone expects, and fullTranslation is what the bubble displays.
            picId = "avatar_lanlan",
            speakerId = "id1",
            soundId = "Level8/Chinese - 59",
            type = AppContent.LevelPartType.Microphone_build,
            fullTranslation =  new ContentPartData[]
            {
            
            new ContentPartData()
            {
                text = "两个大汉堡",
                translation = "2 large burgers",
                soundId = "Level8/Chinese - 59",
            }
            },
            answers = new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "Two large burgers",
                soundId = "Level8/Chinese - 59"
            }
            }
        },
        new LevelPartData()
        {
            picId = "avatar_lanlan",
            speakerId = "id1",
            soundId = "Level8/Chinese - 64",
            type = AppContent.LevelPartType.Microphone_build,
            fullTranslation =  new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "两个炸薯条",
                translation = "2 french fries",
                soundId = "Level8/Chinese - 64",
            }
            },
            answers = new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "Two french fries",
                soundId = "Level8/Chinese - 64",
            }
        }

        },
        new LevelPartData()
        {
            picId = "avatar_lanlan",
            speakerId = "id1",
            soundId = "Level8/Chinese - 66",
            type = AppContent.LevelPartType.Microphone_build,
            fullTranslation =  new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "两杯大可乐",
                translation = "2 large cokes",
                        soundId = "Level8/Chinese - 66",
            }
            },
            answers = new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "Two large cokes",
                soundId = "Level8/Chinese - 66",
            }
            }
        },
        new LevelPartData()
        {
            picId = "avatar_lanlan",
            speakerId = "id1",
            soundId = "Level8/Chinese - 67",
            type = AppContent.LevelPartType.Microphone_build,
            fullTranslation =  new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "一杯健怡可乐",
                translation = "1 diet coke",
                soundId = "Level8/Chinese - 67",
            }
            },
            answers = new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "One diet coke",
                soundId = "Level8/Chinese - 67",
            }
            }
        }
    };

    /// <summary>
    /// Word-ordering fallbacks used by Skip, at the same index as _parts. fullTranslation forms the
    /// top sentence. Answers with index 0 or more are the words to place, and their index is their
    /// slot in the finished sentence.
    /// </summary>
    LevelPartData[] _partsAlt = new LevelPartData[]
    {
        new LevelPartData()
        {
            type = AppContent.LevelPartType.Build,
            fullTranslation =  new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "两个",
                translation = "Two",
            }, 
            new ContentPartData()
            {
                text = "大",
                translation = "large",
            },
            new ContentPartData()
            {
                text = "汉堡",
                translation = "burgers",
            }
            },
            answers = new ContentPartData[] 
            {
            new ContentPartData()
            {
                // Index 0, 1 and 2 put these words into the first, second and third slots of the
                // built sentence.
                text = "Two",
                translation = "两个",
                index = 0
            },
             new ContentPartData()
            {
                text = "large",
                translation = "大",
                index = 1
            },
              new ContentPartData()
            {
                text = "burgers",
                translation = "汉堡",
                index = 2
            }
            }
        },
        new LevelPartData()
        {   type = AppContent.LevelPartType.Build,
            fullTranslation =  new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "两个",
                translation = "Two",
            },
            new ContentPartData()
            {
                text = "炸薯条",
                translation = "french fries",
            }
            },
            answers = new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "Two",
                translation = "两个",
                index = 0
            },
             new ContentPartData()
            {
                text = "french",
                translation = "炸",
                index = 1
            },
              new ContentPartData()
            {
                text = "fries",
                translation = "薯条",
                index = 2
            }
            }
        },
        new LevelPartData()
        {
            type = AppContent.LevelPartType.Build,
            fullTranslation =  new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "两 杯",
                translation = "Two",
            }, 
            new ContentPartData()
            {
                text = "大",
                translation = "large",
            },
            new ContentPartData()
            {
                text = "可乐",
                translation = "coke",
            }
            },
            answers = new ContentPartData[] 
            {
            new ContentPartData()
            {
                text = "Two",
                index = 0
            },
             new ContentPartData()
            {
                text = "large",
                index = 1
            },
              new ContentPartData()
            {
                text = "cokes",
                index = 2
            }
            }
        },
        new LevelPartData()
        {
            type = AppContent.LevelPartType.Build,
            fullTranslation =  new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "一杯",
                translation = "One",
            }, 
            new ContentPartData()
            {
                text = "健怡",
                translation = "diet",
            },
            new ContentPartData()
            {
                text = "可乐",
                translation = "coke",
            }
            },
            answers = new ContentPartData[]
            {
            new ContentPartData()
            {
                text = "One",
                index = 0
            },
             new ContentPartData()
            {
                text = "diet",
                index = 1
            },
              new ContentPartData()
            {
                text = "coke",
                index = 2
            }
            }
        }

    };


    // Use this for initialization
    protected override void Start () 
    {
        // Runs the base group setup before this group adds its own list and microphone wiring.
        base.Start();
        // Keeps the end-of-game check in OnRecognized matched to the real number of spoken parts
        // (four here).
        _totalItems = _parts.Length;
        _extras.SetActive(false);
        // create list of items
        foreach (LevelPartData part in _parts)
        {
            // Each row is parented under the list's layout group, one per spoken part.
            GameObject obj = Instantiate(_listItemLinePrefab, _list.transform);
            FoodMinigame_ListItem item = obj.GetComponent<FoodMinigame_ListItem>();
            // The row label is the expected English answer, not the translated phrase.
            item.Init(part.answers[0].text);
            _listItems.Add(item);
        }

        // Turns the layout group on only after the new rows exist, so it arranges them all at
        // once.
        StartCoroutine(AlignList());

        // Every recognition result from the microphone is routed to OnRecognized.
        _mic.onRecognized += OnRecognized;
    }
    IEnumerator AlignList()
    {
        // Waits until the frame has finished before enabling layout.
        yield return new WaitForEndOfFrame();
        _list.enabled = true;
    }


    // Called on speech recognized
    void OnRecognized(string str, float res)
    {
        // The comparison is strict, so a score equal to successPercentage is treated as a miss.
        if (res > successPercentage)
        {
            _extras.SetActive(false);
            _listItems[_currentItem].check = true;
            // The microphone is re-armed after a short delay on both success and failure.
            StartCoroutine(ResetMic());
            // Points the part's contentParts at its answers array, so ProcessDialog is given the
            // answer text as the content.
            _parts[_currentItem].contentParts = _parts[_currentItem].answers;
            ProcessDialog(_parts[_currentItem], true);
            // The index is advanced after the dialog call, so ProcessDialog still receives the
            // part that was just answered.
            _currentItem++;
            // After the fourth success _currentItem becomes 4, which equals _totalItems, so the
            // run ends here.
            if (_currentItem >= _totalItems)
            {
                // With _processing cleared, the next Continue goes to the base class instead of
                // asking another question.
                _processing = false;
                _done = true;
                hand.PlayReverse();
            }
        }
        else
        {
            StartCoroutine(ResetMic());
        }
    }
    IEnumerator ResetMic()
    { 
        // Waits half a second before the microphone listens again.
        yield return new WaitForSeconds(0.5f);
        _mic.ResetASR();
    }


    //--------------------------------------------------------------------------------------------------------
    //  Question part functionality
    //--------------------------------------------------------------------------------------------------------
    //
    public override void ProccessLevelPart(LevelPartData part)
    {
        // Equivalent to !_done, so level parts processed after the last answer do not restart
        // question mode.
        _processing = true && !_done;
        base.ProccessLevelPart(part);
    }

    /// <summary>
    /// While questions remain, each call re-arms the microphone and bubble for the current item
    /// instead of advancing the base group. This needs _currentItem to be within range of _parts.
    /// </summary>
    public override void Continue()
    {
        if (!_processing)
        {
            base.Continue();
        }
        else
        {
            // Show UI hand since this is the first item in the list
            if (!_shown)
            {
                _shown = true;
                hand.PlayForward();
            }
            
            // The microphone expects answers[0] of the current part and judges it against the same
            // threshold as OnRecognized.
            _mic.Init(_parts[_currentItem].answers[0], successPercentage);
            _bubbleText.Init(_parts[_currentItem].fullTranslation, 0, false, false);
            _extras.SetActive(true);
        }
    }

    /// <summary>
    /// Hides the spoken-question UI and builds the word-ordering version of the current item;
    /// clearing _shown lets the hand show again afterwards.
    /// </summary>
    public void Skip()
    {
        _altQuestion = true;
        _shown = false;
        hand.PlayReverse();
        _extras.SetActive(false);
        CreateAltQuestion(_partsAlt[_currentItem]);
    }

    //--------------------------------------------------------------------------------------------------------
    //  UI creation
    //--------------------------------------------------------------------------------------------------------

    /// <summary>
    /// Creates the UI needed for question.
    /// </summary>
    /// <param name="part">Part.</param>
    private void CreateAltQuestion(LevelPartData part)
    {
        // Stays set until the exit animation after a correct build finishes.
        _blocked = true;
        ContentPartData[] answers = part.answers;
        // Routes answer-button clicks, through OnAnswer, to the handler assigned below.
        ExerciseController controller = new ExerciseController();

        // Changing the default behaviours of the screen panel - Panel will be vertically aligned with parts of the excersise
        panel.verticalLayoutGroup.childControlWidth = true;
        // The panel's children are sized by their own content, and forced expansion is turned off.
        panel.verticalLayoutGroup.childControlHeight = true;
        panel.verticalLayoutGroup.childForceExpandWidth = false;
        panel.verticalLayoutGroup.childForceExpandHeight = false;

        Vector2 size = panel.rect.sizeDelta;
        // Fixes the panel height at 220 for this exercise.
        size.y = 220;
        panel.rect.sizeDelta = size;

        // Chinese sentence at the top of the "screen"
        SentenceController chineseSentence = layoutSettings.GetSentence(panel.rect, part.fullTranslation, 38, false, true, TextAnchor.MiddleLeft, false);
        chineseSentence.EnableShadow(true);
        // Built hidden so the fade-in below can reveal it.
        chineseSentence.Hide(true, true);

        // Getting all words that have the index set on the sentence
        IEnumerable<ContentPartData> words = answers.Where(a => a.index >= 0);

        // Instantiating the UI elements that will display the translation sentence
        HiddenSentenceController sentence = layoutSettings.GetHiddenSentence(panel.rect, words.ToArray(), false, TextAnchor.MiddleLeft, true);
        // The target sentence starts hidden, like the top sentence.
        sentence.Hide(true, true);

        // Creates the grid with a child that contains the answers for every gap
        CustomGridLayoutGroup grid = layoutSettings.GetGrid(panel.rect, new Vector2(132, 84), new Vector2(15, 0), UnityEngine.UI.GridLayoutGroup.Axis.Horizontal, UnityEngine.UI.GridLayoutGroup.Constraint.FixedRowCount, 1);

        // Stops the grid taking spare vertical space in the panel.
        grid.layoutElement.flexibleHeight = 0;

        // Creating instances of the AnswerButton class that will let us identify the answers
        foreach (ContentPartData item in answers)
        {
            // Every answer gets a button, both sentence words and extra choices.
            AnswerButton button = layoutSettings.GetAnswerButton(grid.rect, item);
            button.OnClickCallback(controller.OnAnswer);
            button.Hide(true, true);
        }

        // Shuffling the order of the buttons so that the answers are random every time
        grid.Shuffle();

        sentence.Hide(true, true);

        // Creating the build sentence exercise handles
        BuildSentenceExerciseHandler_Game handler = new BuildSentenceExerciseHandler_Game(words.ToArray(), sentence);

        controller.handler = handler;
        controller.handler.onFinish += (isCorrect,forceFinish) =>
        {
            // Only a correct finish does anything here; an incorrect result leaves the exercise on
            // screen.
            if (isCorrect)
            {
                // All three elements are moved by -200 with the same timing, so they leave
                // together.
                TweenUtils.Animations.VerticalMovement(-200, chineseSentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
                TweenUtils.Animations.VerticalMovement(-200, sentence.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
                TweenUtils.Animations.VerticalMovement(-200, grid.tween, 0.3f, 0.1f, Tween.LoopOption.NONE);
                // Cleanup hangs off the top sentence's tween only; because all three tweens share
                // timing, it runs when they all finish.
                chineseSentence.tween.onFinished += () =>
                {
                    _blocked = false;
                    // A score of 1 is above any successPercentage below 1, so this takes the
                    // success branch: it ticks the row and advances _currentItem.
                    OnRecognized("", 1);
                    ClearContentPanel();
                    DisableComponents(false, null, panel.verticalLayoutGroup);
                };
                chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION);
                sentence.tween.Play(Tween.TweenPropertyType.POSITION);
                grid.tween.Play(Tween.TweenPropertyType.POSITION);
            }
        };

        // The callback runs once DisableComponents has handled the panel and grid layout groups.
        // It sizes and places the top sentence, then fades everything in.
        DisableComponents(true, () =>
        {
            chineseSentence.SnapToContentSize();
            // Resets the top sentence to its anchor before the fade starts.
            chineseSentence.rect.anchoredPosition = Vector2.zero;
            TweenUtils.Animations.FadeInFromBottom(30f, chineseSentence.tween, 0f, 0.2f);
            TweenUtils.Animations.FadeInFromBottom(30f, sentence.tween, 0.1f, 0.2f);
            chineseSentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            sentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            AnswerButton[] buttons = grid.GetChildren<AnswerButton>();
            // Buttons fade in one after another: with three buttons, they start at 0.2, 0.3 and
            // 0.4 seconds.
            float delay = 0.2f;
            for (int i = 0; i < buttons.Length; i++)
            {
                TweenUtils.Animations.FadeInFromBottom(30f, buttons[i].tween, delay, 0.2f);
                buttons[i].tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
                delay += 0.1f;
            }
        }, panel.verticalLayoutGroup, grid.gridLayoutGroup);

    }

}
