/*
 * Runs a sentence-building exercise on a hidden sentence: each correct pick reveals the word at
 * the button's data.index and hides the button. IsCorrect accepts a button only when the number of
 * placed words with a lower index equals its own index, so words must come in order and a removed
 * word is the next one expected. The constructor subscribes to nothing, so OnGapCleared runs only
 * where other code calls it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BuildSentenceExerciseHandler_Game : ExerciseHandler
{
    private HiddenSentenceController _sentence;
    private ContentButton _selectedButton;

    private int _totalWordCount;
    private int _wordCount;

    private List<ContentButton> _selectedButtons = new List<ContentButton>();

    public BuildSentenceExerciseHandler_Game(ContentPartData[] content, HiddenSentenceController sentence)
    {
        // The exercise finishes once as many picks have succeeded as content has entries.
        _totalWordCount = content.Length;
        _sentence = sentence;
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
            _sentence.ShowWord(_selectedButton.data.index);
            _wordCount++;
            if (_wordCount >= _totalWordCount)
            {
                Finish(isCorrect);
            }
        } else {
            _selectedButton.UpdateBodyColor(Color.red);
            // A wrong pick only flashes the button red; it does not call Finish.
            _selectedButton.ResetBodyColor(0.5f);
        }
    }

    protected override bool IsCorrect()
    {
        return _selectedButtons.FindAll(b => b.data.index < _selectedButton.data.index).Count == _selectedButton.data.index;
    }

    /// <summary>
    /// Only the first matching button is restored and its word hidden again. Data with no match leaves
    /// the count unchanged.
    /// </summary>
    public void OnGapCleared(ContentPartData data)
    {
        for (int i = 0; i < _selectedButtons.Count; i++)
        {
            if (_selectedButtons[i].data == data)
            {
                _selectedButtons[i].Hide(false, false);
                _sentence.ShowWord(data.index, false);
                _wordCount--;
                _selectedButtons.RemoveAt(i);
                break;
            }
        }
    }
}
