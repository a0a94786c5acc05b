/*
 * An override asset that inherits every prefab field from LayoutSettings and points to an origin
 * asset. Each overridden property returns the prefab set on this asset, otherwise the origin's
 * property of the same name, otherwise null, which makes Create throw for that element. Because
 * the origin's property is read rather than its field, an origin that is itself an override falls
 * back further in turn. sentencePrefab has no override here, so it comes only from this asset's
 * own field.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Layout Settings Override", menuName = "Custom UI/Layout Settings Override", order = 0)]
public class LayoutSettingsOverride : LayoutSettings
{
    [Header("Origin")]
    [SerializeField]
    protected LayoutSettings _layoutSettings;

    public override GameObject gridLayoutPrefab {
        get {
            // Example: with only _buttonAnswerPrefab set here, gridLayoutPrefab skips the null
            // field and returns the origin's gridLayoutPrefab. Unity's != on objects also treats
            // destroyed references as null.
            return _gridLayoutPrefab != null ? _gridLayoutPrefab : _layoutSettings != null ? _layoutSettings.gridLayoutPrefab : null;
        }
    }
    public override GameObject buttonAnswerPrefab {
        get {
            return _buttonAnswerPrefab != null ? _buttonAnswerPrefab : _layoutSettings != null ? _layoutSettings.buttonAnswerPrefab : null;
        }
    }
    public override GameObject buttonAudioPrefab
    {
        get
        {
            return _buttonAudioPrefab != null ? _buttonAudioPrefab : _layoutSettings != null ? _layoutSettings.buttonAudioPrefab : null;
        }
    }
    public override GameObject buttonMicrophonePrefab
    {
        get
        {
            return _buttonMicrophonePrefab != null ? _buttonMicrophonePrefab : _layoutSettings != null ? _layoutSettings.buttonMicrophonePrefab : null;
        }
    }
    public override GameObject buttonControlPrefab
    {
        get
        {
            return _buttonControlPrefab != null ? _buttonControlPrefab : _layoutSettings != null ? _layoutSettings.buttonControlPrefab : null;
        }
    }
    public override GameObject buttonMatchPrefab
    {
        get
        {
            return _buttonMatchPrefab != null ? _buttonMatchPrefab : _layoutSettings != null ? _layoutSettings.buttonMatchPrefab : null;
        }
    }
    public override GameObject labelPrefab {
        get {
            return _labelPrefab != null ? _labelPrefab : _layoutSettings != null ? _layoutSettings.labelPrefab : null;
        }
    }
    public override GameObject imagePrefab
    {
        get
        {
            return _imagePrefab != null ? _imagePrefab : _layoutSettings != null ? _layoutSettings.imagePrefab : null;
        }
    }
    public override GameObject gappedSentencePrefab
    {
        get
        {
            return _gappedSentencePrefab != null ? _gappedSentencePrefab : _layoutSettings != null ? _layoutSettings.gappedSentencePrefab : null;
        }
    }
    public override GameObject hiddenSentencePrefab
    {
        get
        {
            return _hiddenSentencePrefab != null ? _hiddenSentencePrefab : _layoutSettings != null ? _layoutSettings.hiddenSentencePrefab : null;
        }
    }
}
