/*
 * Judges one pick against the answer given to the constructor, comparing it with the button's data
 * by ==. A correct pick stays green. A wrong one turns red and then resets, and it ends the
 * exercise only when finishOnlyOnCorrect is false.
 */
using UnityEngine;

public class MemorizeExerciseHandler : ExerciseHandler
{
    private ContentPartData _correctAnswer;
    private ContentButton _selectedButton;

    public MemorizeExerciseHandler(ContentPartData correctAnswer)
    {
        _correctAnswer = correctAnswer;
    }
    
    public override void OnAnswer(ContentButton button)
    {
        _selectedButton = button;
        base.OnAnswer(button);
    }

    public override void ValidateAnswer()
    {
        if (_isFinished) return;
        bool isCorrect = IsCorrect();
        Debug.Log(isCorrect ? "Correct!" : "INCORRECT");
        if (isCorrect) {
            _selectedButton.UpdateBodyColor(Color.green);
        } else {
            _selectedButton.UpdateBodyColor(Color.red);
            _selectedButton.ResetBodyColor(0.5f);
        }
        Finish(isCorrect);
    }

    protected override bool IsCorrect()
    {
        return _correctAnswer == _selectedButton.data;
    }
}
