/*
 * Runs a spelling exercise in which pieces are placed into a gapped sentence strictly in index
 * order. The constructor counts the entries with a data.index of 0 or more. Each correct pick
 * hides its button, fills its gap and advances the expected index.
 */
using UnityEngine;

public class SpellingExerciseHandler : ExerciseHandler
{
    private GappedSentenceController _gappedSentence;
    private ContentButton _selectedButton;

    private int _answerCount;
    private int _currentAnswer;

    public SpellingExerciseHandler(ContentPartData[] content, GappedSentenceController gappedSentence)
    {
        _answerCount = 0;
        _currentAnswer = 0;
        _gappedSentence = gappedSentence;
        foreach (ContentPartData part in content)
        {
            if (part.index >= 0)
            {
                _answerCount++;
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
            _selectedButton.Hide(true, false);
            _gappedSentence.FillGap(_selectedButton.data);
            _currentAnswer++;
            // With indexes 0, 1, 2 and -1, _answerCount is 3, so the third correct pick makes
            // _currentAnswer 3 and finishes; a negative index never matches.
            if (_currentAnswer == _answerCount) Finish(true);
        } else {
            _selectedButton.UpdateBodyColor(Color.red);
            _selectedButton.ResetBodyColor(0.5f);
        }
    }

    protected override bool IsCorrect()
    {
        return _selectedButton.data.index == _currentAnswer;
    }
}
