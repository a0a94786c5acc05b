/*
 * Rounded progress bar that tints the bar and both end caps with the gradient color at the current
 * value, after the base update.
 */
using UnityEngine;

public class CustomRoundedColoredProgressbar : CustomRoundedProgressbar
{
    [SerializeField]
    Gradient gradient;

    protected override void UpdateDisplay()
    {
        base.UpdateDisplay();

        UpdateBarColor();
    }

    void UpdateBarColor()
    {
        var color = gradient.Evaluate(value);
        bar.color = color;
        start.color = color;
        end.color = color;
    }
}
