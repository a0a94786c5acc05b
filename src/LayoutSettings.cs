/*
 * Holds the prefab references for the exercise UI as a ScriptableObject asset and builds UI
 * elements from them. Each Get method instantiates its prefab under the given parent through
 * Create, fetches the component of the expected type and initializes it with the call's data. The
 * prefabs are read through virtual properties rather than the fields, so a subclass such as
 * LayoutSettingsOverride can supply them from elsewhere without changing the Get methods. A
 * missing prefab makes Create throw before anything is instantiated.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

[CreateAssetMenu(fileName = "Layout Settings", menuName = "Custom UI/Layout Settings", order = 0)]
public class LayoutSettings : ScriptableObject
{
    [Header("Layout")]
    [SerializeField] protected GameObject _gridLayoutPrefab;

    [Header("Buttons")]
    [SerializeField] protected GameObject _buttonAnswerPrefab;
    [SerializeField] protected GameObject _buttonAudioPrefab;
    [SerializeField] protected GameObject _buttonMicrophonePrefab;
    [SerializeField] protected GameObject _buttonControlPrefab;
    [SerializeField] protected GameObject _buttonMatchPrefab;

    [Header("Content")]
    [SerializeField] protected GameObject _labelPrefab;
    [SerializeField] protected GameObject _imagePrefab;
    [SerializeField] protected GameObject _sentencePrefab;

    [Header("Exercises")]
    [SerializeField] protected GameObject _gappedSentencePrefab;
    [SerializeField] protected GameObject _hiddenSentencePrefab;

    /// <summary>
    /// Each property here returns its own serialized field; overrides may replace it.
    /// </summary>
    public virtual GameObject gridLayoutPrefab {
        get { return _gridLayoutPrefab; }
    }

    public virtual GameObject buttonAnswerPrefab {
        get { return _buttonAnswerPrefab; }
    }
    
    public virtual GameObject buttonAudioPrefab {
        get { return _buttonAudioPrefab; }
    }
    
    public virtual GameObject buttonMicrophonePrefab {
        get { return _buttonMicrophonePrefab; }
    }
    
    public virtual GameObject buttonControlPrefab {
        get { return _buttonControlPrefab; }
    }
    
    public virtual GameObject buttonMatchPrefab
    {
        get { return _buttonMatchPrefab; }
    }
    
    public virtual GameObject labelPrefab {
        get { return _labelPrefab; }
    }
    
    public virtual GameObject imagePrefab {
        get { return _imagePrefab; }
    }

    public virtual GameObject sentencePrefab {
        get { return _sentencePrefab; }
    }

    public virtual GameObject gappedSentencePrefab
    {
        get { return _gappedSentencePrefab; }
    }

    public virtual GameObject hiddenSentencePrefab
    {
        get { return _hiddenSentencePrefab; }
    }

    /// <summary>
    /// The prefab must carry a T component on its root object: GetComponent returns null otherwise,
    /// and the callers' Init calls then fail.
    /// </summary>
    protected T Create<T>(RectTransform parent, GameObject prefab) where T : UIElement
    {
        if (prefab == null) throw new Exception("No prefab for " + typeof(T));
        GameObject item = Instantiate(prefab, parent);
        T comp = item.GetComponent<T>();
        return comp;
    }

    public CustomGridLayoutGroup GetGrid(RectTransform parent, Vector2 cellSize, Vector2 spacing, GridLayoutGroup.Axis startAxis, GridLayoutGroup.Constraint constraint, int constraintCount = 1)
    {
        // Uses the gridLayoutPrefab property, so an override asset falls back to its origin for
        // this prefab.
        CustomGridLayoutGroup grid = Create<CustomGridLayoutGroup>(parent, gridLayoutPrefab);
        // grid.Init receives the layout values unchanged; constraintCount defaults to 1.
        grid.Init(cellSize, spacing, startAxis, constraint, constraintCount);
        return grid;
    }

    public AnswerButton GetAnswerButton(RectTransform parent, ContentPartData data)
    {
        return GetAnswerButton(buttonAnswerPrefab, parent, data);
    }

    public AnswerButton GetAnswerButton(RectTransform parent, Sprite image, string mainText, string secondaryText)
    {
        return GetAnswerButton(buttonAnswerPrefab, parent, image, mainText, secondaryText);
    }
    /// <summary>
    /// Public overload for building an answer-style button from any prefab with an explicit image
    /// and texts.
    /// </summary>
    public AnswerButton GetAnswerButton(GameObject prefab, RectTransform parent, Sprite image, string mainText, string secondaryText)
    {
        AnswerButton button = Create<AnswerButton>(parent, prefab);
        button.Init(image, mainText, secondaryText);
        return button;
    }

    /// <summary>
    /// The sprite is loaded only when data.picId is non-empty, so an entry without a picture gets a
    /// null image. SetData's result is cast with as, which yields null if it is not an
    /// AnswerButton.
    /// </summary>
    protected AnswerButton GetAnswerButton(GameObject prefab, RectTransform parent, ContentPartData data)
    {
        Sprite image = null;
        if (!string.IsNullOrEmpty(data.picId)) {
            image = ResourceManager.LoadAsset<Sprite>(data.picId, true);
        }
        return GetAnswerButton(prefab, parent, image, data.text, data.translation).SetData(data) as AnswerButton;
    }

    /// <summary>
    /// Match buttons use their own prefab but the same setup as answer buttons, so that prefab must
    /// hold an AnswerButton.
    /// </summary>
    public AnswerButton GetMatchButton(RectTransform parent, ContentPartData data)
    {
        return GetAnswerButton(buttonMatchPrefab, parent, data);
    }

    /// <summary>
    /// As with pictures, an empty soundId leaves the clip null; data is attached after Init.
    /// </summary>
    public AudioButton GetAudioButton(RectTransform parent, ContentPartData data)
    {
        AudioClip clip = null;
        if (!string.IsNullOrEmpty(data.soundId)) {
            clip = ResourceManager.LoadAsset<AudioClip>(data.soundId, true);
        }
        AudioButton button = Create<AudioButton>(parent, buttonAudioPrefab);
        button.Init(clip);
        button.SetData(data);
        return button;
    }

    /// <summary>
    /// The accuracy threshold is handed to the button's Init together with data.
    /// </summary>
    public MicrophoneButton GetMicrophoneButton(RectTransform parent, ContentPartData data, float accuracyThreshold)
    {
        MicrophoneButton button = Create<MicrophoneButton>(parent, buttonMicrophonePrefab);
        button.Init(data, accuracyThreshold);
        return button;
    }

    /// <summary>
    /// The control, label and image builders follow the same create-then-Init pattern with no data
    /// attached.
    /// </summary>
    public ControlButton GetControlButton(RectTransform parent, string text)
    {
        ControlButton button = Create<ControlButton>(parent, buttonControlPrefab);
        button.Init(text);
        return button;
    }

    public CustomLabel GetLabel(RectTransform parent, string str, int fontSize, Font font)
    {
        CustomLabel label = Create<CustomLabel>(parent, labelPrefab);
        label.Init(str, fontSize, font);
        return label;
    }
    
    public CustomImage GetImage(RectTransform parent, Sprite sprite)
    {
        CustomImage image = Create<CustomImage>(parent, imagePrefab);
        image.Init(sprite);
        return image;
    }

    /// <summary>
    /// Short form that passes a font size of 0 and invertText false to the full overload.
    /// </summary>
    public SentenceController GetSentence(RectTransform parent, ContentPartData[] contentParts, bool fitContentSize, TextAnchor textAnchor, bool ignoreTranslation = false) 
    {
        
        return GetSentence(parent, contentParts, 0, false, fitContentSize, textAnchor, ignoreTranslation);
    }
    public SentenceController GetSentence(RectTransform parent, ContentPartData[] contentParts, int fontSize, bool invertText, bool fitContentSize, TextAnchor textAnchor, bool ignoreTranslation = false) {
        SentenceController sentence = Create<SentenceController>(parent, sentencePrefab);
        // fitContentSize and textAnchor are assigned before Init, so any use of them inside Init
        // sees the caller's values.
        sentence.fitContentSize = fitContentSize;
        sentence.textAnchor = textAnchor;
        sentence.Init(contentParts, fontSize, invertText, ignoreTranslation);
        return sentence;
    }

    /// <summary>
    /// Short form with a font size of 0 and ignoreTranslations false; defaultGapWidth defaults to
    /// 80 in both overloads.
    /// </summary>
    public GappedSentenceController GetGappedSentence(RectTransform parent, ContentPartData[] contentParts, bool fitContentSize, TextAnchor textAnchor, float defaultGapWidth = 80) {
        return GetGappedSentence(parent, contentParts, 0, false, fitContentSize, textAnchor, defaultGapWidth);
    }
    public GappedSentenceController GetGappedSentence(RectTransform parent, ContentPartData[] contentParts, int fontSize, bool ignoreTranslations, bool fitContentSize, TextAnchor textAnchor, float defaultGapWidth = 80) {
        GappedSentenceController sentence = Create<GappedSentenceController>(parent, gappedSentencePrefab);
        sentence.fitContentSize = fitContentSize;
        sentence.textAnchor = textAnchor;
        // The third Init argument is always false here, unlike GetSentence, where that position
        // carries invertText.
        sentence.Init(contentParts, fontSize, false, ignoreTranslations, defaultGapWidth);
        return sentence;
    }

    /// <summary>
    /// Unlike the other sentence builders, this one passes no font size to Init.
    /// </summary>
    public HiddenSentenceController GetHiddenSentence(RectTransform parent, ContentPartData[] contentParts, bool fitContentSize, TextAnchor textAnchor, bool ignoreTranslation = false)
    {
        HiddenSentenceController sentence = Create<HiddenSentenceController>(parent, hiddenSentencePrefab);
        sentence.fitContentSize = fitContentSize;
        sentence.textAnchor = textAnchor;
        sentence.Init(contentParts, ignoreTranslation);
        return sentence;
    }
}
