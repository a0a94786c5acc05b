/*
 * Base of the exercise handlers: OnAnswer validates at once while autoValidate is true, and
 * ValidateAnswer ends the exercise through Finish. Once finished, ValidateAnswer does nothing
 * until Reset clears the flag.
 */
using System;
using UnityEngine;

public class ExerciseHandler
{
    protected bool _isFinished = false;
    public event Action onReset;
    public bool autoValidate = true;
    public bool finishOnlyOnCorrect = true;
    

    public event Action<bool, bool> onFinish;

    public virtual void OnAnswer(ContentButton button)
    {
        if (autoValidate)
        {
            ValidateAnswer();
        }
    }
    
    public virtual void ValidateAnswer()
    {
        if (_isFinished) return;
        bool isCorrect = IsCorrect();
        Debug.Log(isCorrect ? "Correct!" : "INCORRECT");
        Finish(isCorrect);
    }

    protected void Finish(bool isCorrect)
    {
        if (isCorrect || !finishOnlyOnCorrect)
        {
            // The second argument is true when wrong answers may also finish; onFinish runs before
            // _isFinished is set.
            if (onFinish != null) onFinish(isCorrect, !finishOnlyOnCorrect);
            _isFinished = true;
        }
    }

    protected virtual void Reset()
    {
        _isFinished = false;
        if (onReset != null) onReset();
    }

    protected virtual bool IsCorrect()
    {
        return false;
    }
}
