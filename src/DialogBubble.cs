/*
 * Builds one speech bubble for a dialog line. It colours the bubble per speaker, shows or hides
 * the avatar, renders the content either as a single joined Text or through a SentenceController,
 * then starts its tweens. Move later shifts the bubble by a given delta and can also destroy it.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;

/// <summary>
/// Serializable so Unity can show and save these typed events in the inspector.
/// </summary>
[Serializable]
public class UnityStringEvent : UnityEvent<string>
{
}
[Serializable]
public class UnityBoolEvent : UnityEvent<bool>
{
}

[Serializable]
public class BubbleSettings{
    public string speakerId;
    public Color bubbleColor = Color.yellow;
}

public class DialogBubble : UIElement
{
    [SerializeField]
    private Image _avatar;
    [SerializeField]
    private Image _avatarOutline;
    [SerializeField]
    private Text _solidText;
    [SerializeField]
    private SentenceController _sentenceController;
    [SerializeField]
    private Image _bubble;
    [SerializeField]
    private BubbleSettings[] _bubbleSettings;

    public bool useSolidText = true;
    [SerializeField]
    public int fontSize = 28;

    private BubbleSettings GetSettingsById(string speakerId){
        foreach(BubbleSettings item in _bubbleSettings)
            if(item.speakerId == speakerId)
                return item;
        // Unknown speakers fall back to the first entry, so at least one settings entry must be
        // configured.
        return _bubbleSettings[0];
    }

    public void Init(ContentPartData[] content, string speakerId, Sprite avatarSprite, bool ignoreTranslation){

        //set color
        BubbleSettings settings = GetSettingsById(speakerId);
        _bubble.color = settings.bubbleColor; 

        //set avatar
        if(avatarSprite != null){
            _avatar.sprite = avatarSprite;
            _avatarOutline.sprite = avatarSprite;
        } else {
            _avatar.gameObject.SetActive(false);
            _avatarOutline.gameObject.SetActive(false);
        }

        // Exactly one of the two renderers is active, chosen by useSolidText.
        _solidText.gameObject.SetActive(useSolidText);
        _sentenceController.gameObject.SetActive(!useSolidText);

        if(useSolidText){
            string[] s = new string[content.Length];
            for(int j = 0; j < s.Length; j++)
                s[j] = content[j].text;
            // Parts are joined with single spaces, and the font is picked from the joined text as
            // a whole.
            string text = string.Join(" ", s);
            _solidText.text = text;
            _solidText.font = CommonResources.Instance.GetFontForString(text);
        } else {
            _sentenceController.Init(content, fontSize, false, ignoreTranslation);
        }
        
        rect.anchoredPosition = Vector2.zero;;
        tween.tweenPosition.from = rect.anchoredPosition;
        // The position tween runs between zero and half the bubble's height above it. Both tweens
        // are started with PlayReverse, and the colour tween is limited to alpha.
        tween.tweenPosition.to = rect.anchoredPosition + Vector2.up * rect.sizeDelta.y / 2f;

        tween.tweenColor.alphaOnly = true;

        tween.PlayReverse(Tween.TweenPropertyType.COLOR, Tween.TweenPropertyType.POSITION);
    }

    public void Move(Vector2 delta, bool destroy){
        tween.tweenPosition.from = rect.anchoredPosition;
        tween.tweenPosition.to = rect.anchoredPosition + delta;

        if(destroy){
            tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
            // Destruction is scheduled after the colour tween's duration, so the object stays
            // until that time has passed.
            Destroy(gameObject, tween.tweenColor.duration);
        }
        else
            tween.Play(Tween.TweenPropertyType.POSITION);
    }
}
