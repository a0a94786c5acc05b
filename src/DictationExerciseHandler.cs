/*
 * Turns speech recognition results from a microphone button into exercise outcomes; the recognized
 * text itself is not used. Each result first reports its accuracy through onRecognized. One second
 * later it either finishes as correct, when accuracy reaches the button's accuracyThreshold, or
 * resets for another try. Errors are forwarded at once and also lead to a reset one second later.
 */
using System;
using System.Collections;
using UnityEngine;

/// <summary>
/// Listens to the microphone button's onRecognized and onError events.
/// </summary>
public class DictationExerciseHandler : ExerciseHandler
{
    private MicrophoneButton _microphoneButton;

    public DictationExerciseHandler(MicrophoneButton microphoneButton)
    {
        _microphoneButton = microphoneButton;
        _microphoneButton.onRecognized += OnAnswer;
        _microphoneButton.onError += OnError;
    }

    public event Action<float> onRecognized;
    public event Action<string> onError;

    private void OnAnswer(string text, float accuracy)
    {
        if (onRecognized != null) onRecognized(accuracy);
        if (accuracy >= _microphoneButton.accuracyThreshold)
        {
            // The handler is not a MonoBehaviour, so its delayed steps run as coroutines on the
            // microphone button.
            _microphoneButton.StartCoroutine(ExecuteWithDelay(Finish, 1f));
        } else {
            _microphoneButton.StartCoroutine(ExecuteWithDelay(Reset, 1f));
        }
    }

    private void OnError(string error)
    {
        _microphoneButton.StartCoroutine(ExecuteWithDelay(Reset, 1f));
        if (onError != null) onError(error);
    }

    IEnumerator ExecuteWithDelay(Action a, float delay)
    {
        yield return new WaitForSeconds(delay);
        a();
    }

    void Finish()
    {
        Finish(true);
    }

    protected override void Reset()
    {
        base.Reset();
        _microphoneButton.ResetASR();
    }
}
