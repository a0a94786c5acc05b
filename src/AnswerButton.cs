/*
 * Answer option button that can show a sprite, a main and a secondary text with a splitter between
 * them, and a checkmark, and can play a sound when clicked. SetData loads the clip named by the
 * data's soundId onto a PlayAudio component, and OnPointerClickEvent plays it after the base has
 * raised onClick. Init resets every visible part at once, and the content layout's spacing follows
 * the button's height.
 */
using UnityEngine;
using UnityEngine.UI;

public class AnswerButton : ContentButton
{
    [SerializeField]
    VerticalLayoutGroup _content;
    [SerializeField]
    Image _image;
    [SerializeField]
    Text _secondaryText;
    [SerializeField]
    GameObject _splitter;
    [SerializeField]
    GameObject _checkmark;
    /// <summary>
    /// Vertical spacing as a fraction of the button's height, applied in
    /// OnRectTransformDimensionsChange.
    /// </summary>
    const float _vSpacingRatio = 0.03f;
    PlayAudio _audio;
    /// <summary>
    /// Kept so the clip can be cleared when new data has no sound; _audio stays null until data
    /// with a sound arrives.
    /// </summary>
    AudioClip _clip;

    /// <summary>
    /// Stores the data without calling the base; adds a PlayAudio only when a sound id is present,
    /// reusing an existing one, and clears its clip when not.
    /// </summary>
    public override ContentButton SetData(ContentPartData data)
    {
        _data = data;

        if (!string.IsNullOrEmpty(data.soundId))
        {
            _audio = GetComponent<PlayAudio>();

            if (_audio == null)
            {
                _audio = gameObject.AddComponent<PlayAudio>();
            }

            _clip = ResourceManager.LoadAsset<AudioClip>(data.soundId, true);
            _audio.clip = _clip;
        }
        else if (_audio != null)
        {
            _audio.clip = _clip = null;
        }

        return this;
    }

    public void Init(Sprite sprite, string mainStr, string secondaryStr)
    {
        // Unchecked first so a reused button does not keep an earlier selection mark.
        Check(false);

        UpdateImage(sprite);
        UpdateText(mainStr);
        UpdateSecondaryText(secondaryStr);
        ResetSelectorColor();
    }

    public void UpdateImage(Sprite sprite)
    {
        if(_image == null)
        {
            return;
        }

        var value = sprite != null;
        _image.gameObject.SetActive(value);

        if (value)
        {
            _image.sprite = sprite;
        }
    }

    public void UpdateSecondaryText(string str)
    {
        if (_splitter == null)
        {
            return;
        }

        // The splitter is shown only when the secondary text is non-empty; with no splitter
        // assigned, the secondary text is left untouched too.
        _splitter.SetActive(UpdateText(_secondaryText, str));
    }

    public void HideMainText()
    {
        _image.gameObject.SetActive(false);
        _text.gameObject.SetActive(false);
        _splitter.SetActive(false);
    }

    public void HideTranslation()
    {
        _image.gameObject.SetActive(false);
        _secondaryText.gameObject.SetActive(false);
        _splitter.SetActive(false);
    }

    public void Check(bool check)
    {
        if (_checkmark == null)
        {
            return;
        }

        _checkmark.gameObject.SetActive(check);
    }

    protected override void OnRectTransformDimensionsChange()
    {
        if (_content != null)
        {
            // For example, a sizeDelta.y of 200 gives a spacing of 200 * 0.03 = 6.
            _content.spacing = rect.sizeDelta.y * _vSpacingRatio;
        }
    }

    protected override void OnPointerClickEvent()
    {
        base.OnPointerClickEvent();

        if (_audio != null)
        {
            _audio.Play();
        }
    }
}
