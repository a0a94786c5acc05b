/*
 * Progress bar with round caps: each cap's pivot lies _radius below it, so rotating the end cap
 * about that pivot moves it along the fill circle.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomRoundedProgressbar : CustomProgressbar
{
    [SerializeField]
    protected Image start;
    [SerializeField]
    protected Image end;
    [SerializeField]
    float _radius = 100.0f;

    [ContextMenu("Init")]
    void Start()
    {
        SetPivot(start.rectTransform);
        SetPivot(end.rectTransform);
    }

    void SetPivot(RectTransform rect)
    {
        var height = rect.sizeDelta.y;
        var x = _radius / height;

        // Example: a height of 20 and a radius of 100 give pivot y -5, a point 100 units below the
        // cap's bottom edge.
        rect.pivot = new Vector2(0.5f, -x);
        rect.anchoredPosition = Vector2.zero;
    }

    protected override void UpdateDisplay()
    {
        base.UpdateDisplay();

        AdjustEnds();
    }

    void AdjustEnds()
    {
        // The angle is negative for clockwise fill; for example, value 0.25 with clockwise fill
        // rotates the end cap to -90 degrees.
        end.rectTransform.eulerAngles = Vector3.forward * 360 * value * (bar.fillClockwise ? -1 : 1);
    }

    protected override void OnValidate()
    {
        base.OnValidate();
        SetPivot(start.rectTransform);
        SetPivot(end.rectTransform);
    }
}
