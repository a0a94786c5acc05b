/*
 * Runs a pair-matching exercise over clicked buttons. OnAnswer collects two different buttons,
 * hands the pair to ValidateAnswer through the base OnAnswer, then clears both choices.
 * ValidateAnswer locks a correct pair and releases a wrong one. The exercise finishes once as many
 * correct pairs are matched as the constructor counted, and Reset unlocks every matched button.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Two buttons form a pair when their data.index values are equal. The total number of pairs is the
/// count of distinct indexes of 0 or above, whether a pair comes as one entry or as two.
/// </summary>
public class MatchPairExerciseHandler : ExerciseHandler
{
    private ContentButton _selectedButton;
    private ContentButton _matchButton;
    private int _totalPairs;
    private int _matchedPairs;
    
    /// <summary>
    /// Buttons locked in a correct pair; OnAnswer ignores clicks on them.
    /// </summary>
    private List<ContentButton> _usedButtons = new List<ContentButton>();

    public MatchPairExerciseHandler(ContentPartData[] content)
    {
        List<int> indexes = new List<int>();
        foreach (ContentPartData part in content)
        {
            // For indexes 0, 0, 1, 1 and -1, the list ends as {0, 1} and _totalPairs is 2.
            if (part.index >= 0 && !indexes.Contains(part.index))
            {
                indexes.Add(part.index);
                _totalPairs++;
            }
        }
    }

    public override void OnAnswer(ContentButton button)
    {
        if (_usedButtons.Contains(button)) return;
        if (_selectedButton == null) {
            _selectedButton = button;
            // A half-strength green tint marks the first button of a pair; clicking it again
            // leaves it selected.
            _selectedButton.UpdateSelectorColor(Color.green * 0.5f);
        } else {
            if (_selectedButton != button) {
                _matchButton = button;
                // The pair is judged only inside this call, because both fields are cleared right
                // after it.
                base.OnAnswer(button);
                _selectedButton = null;
                _matchButton = null;
            }
        }
    }

    public override void ValidateAnswer()
    {
        if (_isFinished) return;
        bool isCorrect = IsCorrect();
        Debug.Log(isCorrect ? "Correct!" : "INCORRECT");
        // Both buttons are locked before the outcome is known; a wrong pair undoes this below.
        _usedButtons.Add(_selectedButton);
        _usedButtons.Add(_matchButton);
        _selectedButton.button.interactable = false;
        _matchButton.button.interactable = false;
        if (isCorrect) {
            _selectedButton.UpdateSelectorColor(Color.green);
            _matchButton.UpdateSelectorColor(Color.green);
            _selectedButton.ResetSelectorColor(0.5f);
            _matchButton.ResetSelectorColor(0.5f);
            (_selectedButton as AnswerButton).Check(true);
            (_matchButton as AnswerButton).Check(true);
            // Two buttons with the same negative index also count as a correct pair and raise
            // _matchedPairs.
            _matchedPairs++;

            if (_matchedPairs >= _totalPairs)
            {
                Debug.Log("Finish");
                Finish(isCorrect);
            }
        } else {
            _selectedButton.UpdateSelectorColor(Color.red);
            _matchButton.UpdateSelectorColor(Color.red);
            _selectedButton.ResetSelectorColor(0.5f);
            _matchButton.ResetSelectorColor(0.5f);
            _selectedButton.button.interactable = true;
            _matchButton.button.interactable = true;
            _usedButtons.Remove(_selectedButton);
            _usedButtons.Remove(_matchButton);
        }
    }

    protected override void Reset()
    {
        // Check is called through an AnswerButton cast, so every used button is expected to be
        // one.
        foreach (ContentButton button in _usedButtons) {
            (button as AnswerButton).Check(false);
            button.ResetSelectorColor(0.5f);
            button.button.interactable = true;
        }
        _usedButtons.Clear();
        _matchedPairs = 0;
        base.Reset();
    }

    protected override bool IsCorrect()
    {
        return _selectedButton != null && _matchButton != null && _selectedButton.data.index == _matchButton.data.index;
    }
}
