/*
 * Text label that picks its font for the string it shows and raises onClick on pointer clicks
 * while interactive is true.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

[RequireComponent(typeof(Text))]
public class CustomLabel : UIElement, IPointerClickHandler
{
    public event Action onClick;
    Text _text;
    public bool interactive = true;

    public Text text
    {
        get
        {
            if (_text == null)
            {
                _text = GetComponent<Text>();
            }

            return _text;
        }
    }

    public void Init(string str, int fontSize, Font font)
    {
        // The font is chosen from the string first; a non-null font argument then replaces it,
        // though a later UpdateText picks again from the string.
        UpdateText(str);
        text.fontSize = fontSize;

        if(font != null)
        {
            text.font = font;
        }
    }

    public void UpdateText(string str)
    {
        text.text = str;
        text.font = CommonResources.Instance.GetFontForString(str);
    }

    public void OnPointerClick(PointerEventData e)
    {
        if(!interactive)
        {
            return;
        }

        if (onClick != null)
        {
            onClick();
        }
    }
}
