/*
 * Push-to-talk button that records speech, sends it to the recognizer and scores the result
 * against the expected text. Pressing starts recording from IDLE; releasing or reaching
 * _recordTime moves to PROCESSING; the recognizer's callbacks move to SUCCESS or ERROR. Every
 * state change refreshes the graphics, and on success the result bar counts up to the score before
 * onRecognized fires. Recording again needs ResetASR, since StartASR acts only in IDLE.
 */
using UnityEngine;
using UnityEngine.EventSystems;
using System.Collections;
using System;
using System.Text.RegularExpressions;

public class MicrophoneButton : ContentButton
{
    enum State { IDLE, RECORDING, PROCESSING, SUCCESS, ERROR}
    /// <summary>
    /// Upper bound of the inspector range for _recordTime, in seconds.
    /// </summary>
    const float maxRecordTime = 60;
    State _state;
    /// <summary>
    /// Holds the recording start time while RECORDING and the processing start time while
    /// PROCESSING.
    /// </summary>
    float _startTime;
    float _accuracyThreshold;
    /// <summary>
    /// Seconds; a release before this much time has passed discards the recording.
    /// </summary>
    float _minRecordTime = 0.5f;
    [SerializeField, Range(1, maxRecordTime)]
    float _recordTime = 10;
    [SerializeField]
    float _timeout = 20;
    [SerializeField]
    float _progressAnimationSpeed = 3;
    [SerializeField]
    UIElement _icon;
    [SerializeField]
    CustomProgressbar _resultBar;
    [SerializeField]
    GameObject _processingPreloader;
    [SerializeField]
    GameObject _recordingAnimation;
    [SerializeField]
    Transform _thresholdArrow;

    public event Action<string> onRecognizedPartial;
    public event Action<string, float> onRecognized;
    public event Action<string> onError;
    public event Action onReset;

    State state
    {
        get
        {
            return _state;
        }
        set
        {
            _state = value;
            UpdateGraphics();
        }
    }

    public float accuracyThreshold
    {
        get
        {
            return _accuracyThreshold;
        }
    }

    public void Init(ContentPartData data, float accuracyThreshold)
    {
        _accuracyThreshold = accuracyThreshold;
        // The threshold is stored first; the base SetData keeps the data, whose text GetAccuracy
        // later reads as the expected answer.
        SetData(data);
    }

    protected override void Start()
    {
        base.Start();
        // Callbacks are registered before initializing and removed in OnDestroy, so a destroyed
        // button no longer receives results.
        BaiduASR.RegisterCallbackOnRecognized(OnRecognized);
        BaiduASR.RegisterCallbackOnError(OnError);
        BaiduASR.Initialize(BaiduASR.Language.English, 1, 6, 0, 0, "dnn");
        state = State.IDLE;
    }

    protected override void OnDestroy()
    {
        base.OnDestroy();
        BaiduASR.UnregisterCallbackOnRecognized(OnRecognized);
        BaiduASR.UnregisterCallbackOnError(OnError);
    }

    void Update()
    {
        if(state == State.RECORDING)
        {
            // Example: with _recordTime 10 and a press at 3 seconds, recording stops on the first
            // frame after 13 seconds.
            if(Time.time - _startTime > _recordTime)
            {
                StopASR();
            }
        }
        else if (state == State.PROCESSING)
        {
            if(_timeout > 0)
            {
                if(Time.time - _startTime > _timeout)
                {
                    // OnError sets ERROR, but CancelASR then sets IDLE, so a timed-out button can
                    // record again without a reset.
                    OnError("Timeout!");
                    CancelASR();
                }
            }
        }
    }

    public void ResetASR()
    {
        CancelASR();

        if(onReset != null)
        {
            onReset();
        }
    }

    void OnRecognizedPartial(string text)
    {
        Debug.Log("OnRecognizedPartial: " + text);

        if(onRecognizedPartial != null)
        {
            onRecognizedPartial(text);
        }
    }

    void OnRecognized(string text)
    {
        var accuracy = GetAccuracy(text);
        Debug.Log("OnRecognized: " + text + " - " + (int)(accuracy * 100.0f) + "%");

        // Set whatever the current state is, because the callback does not check it.
        state = State.SUCCESS;

        StartCoroutine(AnimateProgressDisplay(accuracy, () => {
            if (onRecognized != null)
            {
                onRecognized(text, accuracy);
            }
        }));
    }

    float GetAccuracy(string text)
    {
        if(string.IsNullOrEmpty(text))
        {
            return 0;
        }

        if(string.IsNullOrEmpty(data.text))
        {
            return 0;
        }

        // Example: the expected text "Hello, World!" becomes "hello world"; only letters, digits,
        // spaces and underscores remain.
        var key = Regex.Replace(data.text.ToLower(), @"[^A-Za-z0-9 _]", string.Empty).ToLower();

        var accuracy = BaiduASR.CompareRecognizedString(key, text.ToLower());

        return accuracy;
    }

    IEnumerator AnimateProgressDisplay(float accuracy, Action onFinished)
    {
        var p = 0.0f;
        Action<float> updateDisplay = (acc =>
        {
            _resultBar.value = acc;
            _text.text = (int)(acc * 100.0f) + "%";
        });

        // Example: at speed 3 and 60 frames per second p rises by 0.05 each frame and reaches 0.9
        // in 18 frames; the final call snaps the display to the exact score because p may
        // overshoot. An accuracy of 0 skips the loop.
        while (p < accuracy)
        {
            p = p + Time.deltaTime * _progressAnimationSpeed;
            updateDisplay(p);
            yield return null;
        }

        updateDisplay(accuracy);

        if (onFinished != null)
        {
            onFinished();
        }
    }

    void OnError(string text)
    {
        state = State.ERROR;
        Debug.LogError(text);

        if (onError != null)
        {
            onError(text);
        }
    }

    public void StartASR()
    {
        if(state == State.IDLE)
        {
            _startTime = Time.time;
            state = State.RECORDING;
            BaiduASR.Start();
        }
    }

    public void StopASR()
    {
        if(state == State.RECORDING)
        {
            state = State.PROCESSING;
            _startTime = Time.time;
            BaiduASR.Stop();
        }
    }

    void CancelASR()
    {
        state = State.IDLE;
        BaiduASR.Cancel();
    }

    void UpdateGraphics()
    {
        _processingPreloader.SetActive(state == State.PROCESSING);
        _recordingAnimation.SetActive(state == State.RECORDING);
        _icon.gameObject.SetActive(state != State.SUCCESS);
        _text.gameObject.SetActive(state == State.SUCCESS);
        _resultBar.gameObject.SetActive(state == State.SUCCESS);
        _thresholdArrow.gameObject.SetActive(state == State.SUCCESS);

        // The icon tween plays only while recording; on SUCCESS the icon is hidden and its tween
        // is left as it is.
        if (state == State.RECORDING)
        {
            _icon.tween.Play();
        }
        else if(state != State.SUCCESS)
        {
            _icon.tween.Stop(Tween.StopOption.RESET_TO_BEGINNING);
        }

        switch (state)
        {
            case State.IDLE:
                break;

            case State.RECORDING:
                break;

            case State.PROCESSING:
                break;

            case State.SUCCESS:
                // Rotates clockwise by the threshold's fraction of a full turn; a threshold of 0.7
                // gives -252 degrees about z.
                _thresholdArrow.eulerAngles = Vector3.back * _accuracyThreshold * 360;
                break;

            case State.ERROR:
                break;
        }
    }

    public override void OnPointerDown(PointerEventData e)
    {
        StartASR();
    }

    public override void OnPointerUp(PointerEventData e)
    {
        // Only a short recording is cancelled; any other release falls through to StopASR, which
        // does nothing unless recording, so a recording already stopped is still recognized.
        if (state == State.RECORDING && Time.time - _startTime < _minRecordTime)
        {
            ResetASR();
        }
        else
        {
            StopASR();
        }
    }
}
