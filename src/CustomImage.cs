/*
 * Looks up the required Image on first use, caches it, and lets Init assign its sprite.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(Image))]
public class CustomImage : UIElement
{
    Image _image;

    public Image image
    {
        get
        {
            if (_image == null)
            {
                _image = GetComponent<Image>();
            }

            return _image;
        }
    }

    public void Init(Sprite sprite)
    {
        image.sprite = sprite;
    }
}
