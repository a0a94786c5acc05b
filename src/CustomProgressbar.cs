/*
 * Progress bar whose value is clamped into 0..1 and shown as the bar image's fill amount;
 * subclasses extend the virtual UpdateDisplay.
 */
using UnityEngine;
using UnityEngine.UI;

public class CustomProgressbar : MonoBehaviour
{
    [SerializeField]
    protected Image bar;
    [SerializeField, Range(0.0f, 1.0f)]
    float _value;
        
    public float value
    {
        get
        {
            return _value;
        }
        set
        {
            // For example, setting 1.3 stores and displays 1.
            _value = Mathf.Clamp01(value);
            UpdateDisplay();
        }
    }

    protected virtual void UpdateDisplay()
    {
        bar.fillAmount = value;
    }

    protected virtual void OnValidate()
    {
        UpdateDisplay();
    }
}
