/*
 * When the object wakes, builds one child UI Image for each sprite in icons, named icon0, icon1
 * and so on in array order.
 */
using UnityEngine;
using UnityEngine.UI;

public class IconPreview : MonoBehaviour
{
    public Sprite[] icons;
    GameObject icon;
    void Awake()
    {

        for (int a = 0; a < icons.Length; a++)
        {
            // The icon field keeps only the most recently created object, so after the loop it
            // refers to the last child.
            icon = new GameObject("icon" + a);
            icon.transform.SetParent(gameObject.transform);
            icon.AddComponent<RectTransform>();
            icon.AddComponent<Image>();
            icon.GetComponent<Image>().sprite = icons[a];
        }
    }



    void Update()
    {

    }
}
