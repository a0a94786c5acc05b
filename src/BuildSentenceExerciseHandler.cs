/*
 * Runs a sentence-building exercise in which word buttons are placed one by one into a gapped
 * sentence. Each pick reaches ValidateAnswer through the base OnAnswer and is judged against the
 * buttons already in _selectedButtons. A correct pick fills a gap and is remembered there. The
 * gapped sentence's onGapCleared event, subscribed in the constructor, undoes a placement by
 * showing the button again and lowering the count.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Words must be picked in order. A button is correct only when its data.index equals the number of
/// placed words with a lower index, so the word of an emptied gap is the next to pick.
/// </summary>
public class BuildSentenceExerciseHandler : ExerciseHandler
{
    private GappedSentenceController _gappedSentence;
    private ContentButton _selectedButton;

    private int _totalWordCount;
    private int _wordCount;

    private List<ContentButton> _selectedButtons = new List<ContentButton>();

    public BuildSentenceExerciseHandler(ContentPartData[] content, GappedSentenceController gappedSentence)
    {
        // Every entry of content counts as a word to place, including any entry with a negative
        // index.
        _totalWordCount = content.Length;
        _gappedSentence = gappedSentence;
        _gappedSentence.onGapCleared += OnGapCleared;
        _wordCount = 0;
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
        if (isCorrect) {
            _selectedButton.Hide(true, false);
            _selectedButtons.Add(_selectedButton);
            _gappedSentence.FillGap(_selectedButton.data);
            _wordCount++;
            if (_wordCount >= _totalWordCount)
            {
                Finish(isCorrect);
            }
        } else {
            _selectedButton.UpdateBodyColor(Color.red);
            _selectedButton.ResetBodyColor(0.5f);
        }
    }

    protected override bool IsCorrect()
    {
        // With words 0 to 3 placed and the gap of word 1 cleared, the placed set is {0, 2}.
        // Picking 1 finds one lower index and passes; picking 3 finds two and fails.
        return _selectedButtons.FindAll(b => b.data.index < _selectedButton.data.index).Count == _selectedButton.data.index;
    }

    public void OnGapCleared(ContentPartData data)
    {
        for (int i = 0; i < _selectedButtons.Count; i++)
        {
            if (_selectedButtons[i].data == data)
            {
                _selectedButtons[i].Hide(false, false);
                _wordCount--;
                _selectedButtons.RemoveAt(i);
                break;
            }
        }
    }
}
