/*
 * Runs the sentence-building exercise in an introductory mode: picks are ignored until interactive
 * is set to true. Each accepted pick raises onAnswerSelected before it is judged.
 * onFirstAnswerSelected is raised once, on the first accepted pick whose data.index is 0. Judging,
 * gap filling and the undo through the gapped sentence's onGapCleared event follow the in-order
 * rule of IsCorrect.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BuildSentenceExerciseHandler_Intro : ExerciseHandler
{
    private GappedSentenceController _gappedSentence;
    private ContentButton _selectedButton;

    public event Action onAnswerSelected;
    public event Action onFirstAnswerSelected;

    private int _totalWordCount;
    private int _wordCount;
    
    private List<ContentButton> _selectedButtons = new List<ContentButton>();

    /// <summary>
    /// Defaults to false, so OnAnswer returns at once until a caller enables it.
    /// </summary>
    public bool interactive;
    /// <summary>
    /// Latches after the first index-0 pick, so onFirstAnswerSelected cannot fire again, even if
    /// that word's gap is cleared and the word is picked a second time.
    /// </summary>
    private bool wasSelected = false;

    public BuildSentenceExerciseHandler_Intro(ContentPartData[] content, GappedSentenceController gappedSentence)
    {
        _totalWordCount = content.Length;
        _gappedSentence = gappedSentence;
        _gappedSentence.onGapCleared += OnGapCleared;
        _wordCount = 0;
    }

    public override void OnAnswer(ContentButton button)
    {
        if (!interactive) return;
        if (!wasSelected) {
            if (button.data.index == 0) {
                wasSelected = true;
                if (onFirstAnswerSelected != null) onFirstAnswerSelected();
            }
        }
        if (onAnswerSelected != null) onAnswerSelected();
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
        // A button passes when the count of placed words with a lower index equals its own index.
        // With {0, 1} placed, index 2 passes and index 3 fails.
        return _selectedButtons.FindAll(b => b.data.index < _selectedButton.data.index).Count == _selectedButton.data.index;
    }

    /// <summary>
    /// Shows the cleared word's button again and lowers the word count; that word is the next correct pick.
    /// </summary>
    public void OnGapCleared(ContentPartData data)
    {
        for (int i = 0; i < _selectedButtons.Count; i++) {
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
