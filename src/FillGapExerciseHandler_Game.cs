/*
 * Checks one choice for a gapped sentence, taking as the answer the first entry of content whose
 * data.index is not negative. Success paints the button green and puts that answer into the gap;
 * failure shows red briefly.
 */
using UnityEngine;

public class FillGapExerciseHandler_Game : ExerciseHandler
{
    private GappedSentenceController _gappedSentence;
    private ContentPartData _correctAnswer;
    private ContentButton _selectedButton;

    public FillGapExerciseHandler_Game(ContentPartData[] content, GappedSentenceController gappedSentence)
    {
        _gappedSentence = gappedSentence;
        foreach (ContentPartData part in content)
        {
            if (part.index >= 0)
            {
                // If no entry qualifies, _correctAnswer keeps its default value.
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
        // Finish ignores a wrong pick unless finishOnlyOnCorrect is false, in which case that pick
        // closes the exercise as incorrect.
        Finish(isCorrect);
    }

    protected override bool IsCorrect()
    {
        return _correctAnswer == _selectedButton.data;
    }
}
