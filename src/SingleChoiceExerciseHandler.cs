/*
 * Judges a single choice: the first content entry with a data.index of 0 or more is the right one,
 * and the picked button's data must equal it. The picked button turns green on success or flashes
 * red otherwise. Finish ends the exercise unless the pick is wrong while finishOnlyOnCorrect is
 * true.
 */
using UnityEngine;

public class SingleChoiceExerciseHandler : ExerciseHandler
{
    private ContentPartData _correctAnswer;
    private ContentButton _selectedButton;

    public SingleChoiceExerciseHandler(ContentPartData[] content)
    {
        foreach (ContentPartData part in content)
        {
            if (part.index >= 0)
            {
                _correctAnswer = part;
                break;
            }
        }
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
