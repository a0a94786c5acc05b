/*
 * Judges a single pick for one gap: the first content part with a data.index of 0 or more is the
 * correct answer. A correct pick turns green and fills the gap with that part; a wrong one flashes
 * red.
 */
using UnityEngine;

public class FillGapExerciseHandler : ExerciseHandler
{
    private GappedSentenceController _gappedSentence;
    private ContentPartData _correctAnswer;
    private ContentButton _selectedButton;

    public FillGapExerciseHandler(ContentPartData[] content, GappedSentenceController gappedSentence)
    {
        _gappedSentence = gappedSentence;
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
            _gappedSentence.FillGap(_correctAnswer);
        } else {
            _selectedButton.UpdateBodyColor(Color.red);
            _selectedButton.ResetBodyColor(0.5f);
        }
        // While finishOnlyOnCorrect is true, a wrong pick leaves the exercise open for another
        // try; otherwise it ends the exercise.
        Finish(isCorrect);
    }

    protected override bool IsCorrect()
    {
        return _correctAnswer == _selectedButton.data;
    }
}
