/*
 * Word preview card that shows a word, its translation and an image, all set in one Init call.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodMinigame_WordPreview : MonoBehaviour
{
    public Text     text;
    public Text     translation;
    public Image    image;

    public void Init(string str, string strTranslation, Sprite img)
    {
        text.text        = str;
        translation.text = strTranslation;
        image.sprite     = img;
    }
}
