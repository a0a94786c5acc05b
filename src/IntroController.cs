using System.Linq;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// First-run intro: downloads the onboarding level, plays its text and build parts in order, shows
/// tips during the first build exercise, then marks the intro as done and loads the next scene.
/// </summary>
public class IntroController : MonoBehaviour
{
    public float baseDelay = 1f;
    public GameObject restartBtn;
    // Scene to load when the presentation has finished
    [SerializeField]
    private string _nextLevelName;

    // Onboarding level to play
    private string _onboardingLevelId = "32";

    // Parsed onboarding level
    private LevelData _onboardingLevel;
    private int _currentLevelPart;

    [SerializeField]
    private RectTransform _canvas;

    [Header("Screen 3")]
    public Tween    screen3;
    public GameObject translationTip;
    public Tween controlTip;

    [Header("Screen 4")]
    public Tween screen4;

    // UI
    [Header("UI")]
    public LayoutSettings layoutSettings;
    public CustomVerticalLayoutGroup panel;

    private bool _translationTipDone;
    private bool _controlTipDone;

    private  BuildSentenceExerciseHandler_Intro _exerciseHandler;

    public void Restart()
    {
        SceneManager.LoadScene(SceneManager.GetActiveScene().name);
    }
    private void Awake()
    {
        screen3.gameObject.SetActive(false);
        screen4.gameObject.SetActive(false);

        // Download the narration level
        ServerManager.GetLevelById(_onboardingLevelId, OnLevelLoaded);
    }

    /// <summary>
    /// Server callback: data holds the response body on success and the error text on failure; if
    /// it fails, nothing is shown.
    /// </summary>
    private void OnLevelLoaded(bool success, string data)
    {
        if (!success)
        {
            Debug.LogError("Couldn't download onboarding level: " + data);
            return;
        }

        // Create a new parser instance
        ContentParser parser = new ContentParser();

        // Decode the response
        System.Collections.Hashtable json = JSON.JsonDecode(data) as System.Collections.Hashtable;

        // Parse onboarding level
        _onboardingLevel = parser.ParseLevelData(json);

        // Set the current index to zero
        _currentLevelPart = 0;

        // Start processing
        ProcessLevelPart();
    }

    /// <summary>
    /// Plays the part at _currentLevelPart and then moves the index on; unsupported types are
    /// skipped with a warning, and playback ends past the last part.
    /// </summary>
    private void ProcessLevelPart()
    {
        if (_currentLevelPart >= _onboardingLevel.levelParts.Length)
        {
            return;
        }

        LevelPartData part = _onboardingLevel.levelParts[_currentLevelPart];

        switch (part.type)
        {
            case AppContent.LevelPartType.Text:
                CreateText();
                break;

            case AppContent.LevelPartType.Build:
            case AppContent.LevelPartType.Build_Trivia:
                CreateExercise_Build();
                break;
            default:
                Debug.LogWarning(part.type + " type is not supported!");
                break;
        }

        // This runs right after a part is created, so the part's own callbacks cannot read
        // _currentLevelPart again to get themselves.
        _currentLevelPart++;
    }

    private void CreateText()
    {
        LevelPartData part = _onboardingLevel.levelParts[_currentLevelPart];
        CustomLabel label = layoutSettings.GetLabel(_canvas, part.contentParts[0].text, 32, null);
        TweenUtils.Animations.FadeInFromBottom(40, label.tween, 0, 1);
        label.Hide(true, true);
        // Once the label has faded in, it stays for baseDelay, then is removed and the next part
        // starts.
        label.tween.onFinished += () =>
        {
            ExecuteWithDelay(baseDelay, () =>
            {
               Destroy(label.gameObject);
               ProcessLevelPart();
            });
        };
        label.tween.PlayForward();
    }


    private void CreateExercise_Build()
    {
        LevelPartData part = _onboardingLevel.levelParts[_currentLevelPart];
        screen3.gameObject.SetActive(true);

        CreateExercise_BuildSentence(part);
    }
 
    /// <summary>
    /// Turns the given components on or off at the end of the current frame, then runs the action;
    /// the wait lets layout groups finish placing new children first.
    /// </summary>
    private void DisableComponents(bool disable, System.Action action, params MonoBehaviour[] components)
    {
        StartCoroutine(DisableComponentsAfterFrame(disable, action, components));
    }
    System.Collections.IEnumerator DisableComponentsAfterFrame(bool disable, System.Action action, params MonoBehaviour[] components)
    {
        yield return new WaitForEndOfFrame();
        foreach (MonoBehaviour item in components)
        {
            item.enabled = !disable;
        }
        if (action != null) action();
    }
    /// <summary>
    /// Shows the tap hint at a button position after half of baseDelay, and only then lets the
    /// exercise accept input.
    /// </summary>
    private System.Collections.IEnumerator ShowControlTip(Vector2 pos)
    {
        yield return new WaitForSeconds(baseDelay / 2);
        controlTip.rect.anchoredPosition = pos;
        TweenUtils.Animations.FadeInFromTop(controlTip, 0, 0.5f);
        controlTip.gameObject.SetActive(true);
        _exerciseHandler.interactive = true;
    }
    private void ExecuteWithDelay(float delay, System.Action action)
    {
        StartCoroutine(Process_ExecuteWithDelay(delay, action));
    }
    private System.Collections.IEnumerator Process_ExecuteWithDelay(float delay, System.Action action)
    {
        yield return new WaitForSeconds(delay);
        action();
    }

    private void CreateExercise_BuildSentence(LevelPartData levelPart)
    {
        // We've set a Vertical layout group component in the panel object that contains the buttons and the chinese sentence,
        // we can format this elements however necesary in the inspector, but we may want to change the panel's behaviour when 
        // creating specific ui elements at runtime, for example in this case we want to sentences and the group of buttons to fit 
        // the panel, so we tell it to disable its expand properties and to enable the child control properties.

        // Get the parts of the complete, translated sentence and save them into an array
        ContentPartData[] translation = levelPart.fullTranslation;

        // Get the parts of the correctly built sentence
        ContentPartData[] answers = levelPart.answers;

        ExerciseController controller = new ExerciseController();

        // Changing the default behaviours of the screen panel - Panel will be vertically aligned with parts of the excersise
        panel.verticalLayoutGroup.childControlWidth = true;
        panel.verticalLayoutGroup.childControlHeight = true;
        panel.verticalLayoutGroup.childForceExpandWidth = false;
        panel.verticalLayoutGroup.childForceExpandHeight = false;
        panel.verticalLayoutGroup.spacing = 70;

        // Getting all words that have the index set on the sentence
        var words = answers.Where(a => a.index >= 0);

        // Creating every word placeholder for the sentence according to the number of words in the complete sentence
        ContentPartData[] hiddenWords = new ContentPartData[words.Count()];

        for (int i = 0; i < hiddenWords.Length; i++)
        {
            hiddenWords[i] = new ContentPartData()
            {
                text = "<gap>",
                index = -1,
            };
        }

        // Instantiating the UI elements that will display the translation sentence
        GappedSentenceController sentence = layoutSettings.GetGappedSentence(panel.rect, hiddenWords, 52, false, false, TextAnchor.MiddleCenter, 80);
        SentenceController traslationSentence = layoutSettings.GetSentence(panel.rect, translation, 42, false, false, TextAnchor.MiddleCenter, false);

        // Creates the grid with a child that contains the answers for every gap
        CustomGridLayoutGroup grid = layoutSettings.GetGrid(panel.rect, new Vector2(200, 100), new Vector2(30, 20), UnityEngine.UI.GridLayoutGroup.Axis.Horizontal, UnityEngine.UI.GridLayoutGroup.Constraint.FixedRowCount, 1);
        grid.layoutElement.flexibleHeight = 0;

        // Creating instances of the AnswerButton class that will let us identify the answers
        UIElement[] buttonRects = new UIElement[words.Count()];

        int currentButton = 0;
        foreach (ContentPartData item in answers)
        {
            AnswerButton button = layoutSettings.GetAnswerButton(grid.rect, item);
            button.OnClickCallback(controller.OnAnswer);
            // The buttons of the sentence's words are stored by answer index; distractors (negative
            // index) are left out.
            if (item.index >= 0)
                buttonRects[item.index] = button;

        }

        // Shuffling the order of the buttons so that the answers are random every time
        grid.Shuffle();

        // The first tap on a translated word hides the translation tip and points the control tip
        // at the button for the first word.
        traslationSentence.onWordSelected += () =>
        {
            if (!_translationTipDone)
            {
                _translationTipDone = true;
                translationTip.SetActive(false);
                StartCoroutine(ShowControlTip(buttonRects[currentButton].canvasPosition));
            }
        };
        // Creating the build sentence exercise handles
        _exerciseHandler = new BuildSentenceExerciseHandler_Intro(words.ToArray(), sentence);
        _exerciseHandler.onAnswerSelected += () =>
        {
            controlTip.gameObject.SetActive(false);
            // The control tip moves to the next button in index order; after the last one the tips
            // are finished.
            currentButton++;
            if (currentButton < buttonRects.Length)
            {
                StartCoroutine(ShowControlTip(buttonRects[currentButton].canvasPosition));
            }
            else
            {
                _controlTipDone = true;
            }
        };
        controller.handler = _exerciseHandler;
        controller.handler.onFinish += (isCorrect,forceFinish) =>
        {
            TweenUtils.Animations.FadeOutToTop(sentence.tween, 0.1f, 0.2f);
            TweenUtils.Animations.FadeOutToTop(traslationSentence.tween, 0.1f, 0.2f);

            // The handler is added before reversing screen3, so the fade-out's end shows screen4
            // after 1 s and goes to the menu 2 s later.
            screen3.onFinished += () =>
            {
                controlTip.gameObject.SetActive(false);
                ExecuteWithDelay(1f, () =>
                {
                    screen4.gameObject.SetActive(true);
                    ExecuteWithDelay(2f, () =>
                        {
                            GoToMenu();
                        }
                    );
                });
            };
            screen3.PlayReverse();

            sentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            traslationSentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            AnswerButton[] buttons = grid.GetChildren<AnswerButton>();
            float delay = 0.2f;
            for (int i = 0; i < buttons.Length; i++)
            {
                TweenUtils.Animations.FadeInFromBottom(30, buttons[i].tween, delay, 0.2f);
                buttons[i].tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
                delay += 0.1f;
            }
        };

        DisableComponents(true, () =>
        {
            TweenUtils.Animations.FadeInFromBottom(30, sentence.tween, 0.1f, 0.2f);
            TweenUtils.Animations.FadeInFromBottom(30, traslationSentence.tween, 0.1f, 0.2f);
            sentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            traslationSentence.tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            AnswerButton[] buttons = grid.GetChildren<AnswerButton>();
            float delay = 0.2f;
            for (int i = 0; i < buttons.Length; i++)
            {
                TweenUtils.Animations.FadeInFromBottom(30, buttons[i].tween, delay, 0.2f);
                buttons[i].tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
                delay += 0.1f;
            }
        }, panel.verticalLayoutGroup, grid.gridLayoutGroup);

        // The translation tip appears 1.5 s after setup, after the fade-in that starts at the end
        // of the frame.
        ExecuteWithDelay(1.5f, () =>
        {
            translationTip.SetActive(true);
        });
    }

    public void GoToMenu()
    {
        // This flag makes the loader send the player to the menu instead of the intro from now on.
        PlayerPrefs.SetInt("intro_done", 1);
        SceneLoader.LoadScene(_nextLevelName);
    }
}
