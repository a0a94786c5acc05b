/*
 * Base button that holds optional body and selector images and a main Text, recoloring the images
 * through AnimateColor and showing the text only when it has content. Its pointer and selection
 * handlers are empty virtual methods for subclasses to override.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.EventSystems;

[RequireComponent(typeof(Button))]
[ExecuteInEditMode]
public class CustomButton : UIElement, ISelectHandler, IDeselectHandler, IPointerClickHandler, IPointerDownHandler, IPointerUpHandler
{
    [SerializeField]
    Image _body;
    [SerializeField]
    Image _selector;
    [SerializeField]
    protected Color _defaultBodyColor = Color.white;
    [SerializeField]
    protected Color _defaultSelectorColor = new Color(1, 1, 1, 0);
    [SerializeField]
    protected Text _text;
    Button _button;

    public Button button
    {
        get
        {
            if(_button == null)
            {
                _button = GetComponent<Button>();
            }

            return _button;
        }
    }

    public void UpdateBodyColor(Color color, float fadeOutTime = 0.0f)
    {
        UpdateColor(_body, color, fadeOutTime);
    }

    public void UpdateSelectorColor(Color color, float fadeOutTime = 0.0f)
    {
        UpdateColor(_selector, color, fadeOutTime);
    }

    /// <summary>
    /// A missing image is skipped, so buttons without a body or selector can still call the color
    /// methods.
    /// </summary>
    void UpdateColor(Image image, Color color, float fadeOutTime)
    {
        if (image == null)
        {
            return;
        }

        AnimateColor(image, color, fadeOutTime);
    }

    public void ResetBodyColor(float fadeOutTime = 0.0f)
    {
        UpdateColor(_body, _defaultBodyColor, fadeOutTime);
    }

    public void ResetSelectorColor(float fadeOutTime = 0.0f)
    {
        UpdateColor(_selector, _defaultSelectorColor, fadeOutTime);
    }

    public void UpdateText(string str)
    {
        UpdateText(_text, str);
    }

    /// <summary>
    /// Hides the Text object for a null or empty string and leaves its old content in place;
    /// returns whether the text is shown, which callers use to toggle related objects.
    /// </summary>
    protected bool UpdateText(Text text, string str)
    {
        if (text == null)
        {
            return false;
        }

        var nonempty = !string.IsNullOrEmpty(str);

        text.gameObject.SetActive(nonempty);

        if (nonempty)
        {
            text.text = str;
        }

        return nonempty;
    }

    public virtual void OnPointerClick(PointerEventData e)
    {
    }

    public virtual void OnSelect(BaseEventData e)
    {
    }

    public virtual void OnDeselect(BaseEventData e)
    {
    }

    public virtual void OnPointerDown(PointerEventData e)
    {
    }

    public virtual void OnPointerUp(PointerEventData e)
    {
    }
}
