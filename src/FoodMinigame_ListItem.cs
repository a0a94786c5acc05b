/*
 * A single checklist row: Init sets the label text, and check shows, hides or reads a checkbox
 * object that marks the row as done.
 */
using UnityEngine;
using UnityEngine.UI;

public class FoodMinigame_ListItem : MonoBehaviour 
{
    [SerializeField]
    private Text           _text;
    [SerializeField]
    private GameObject     _checkBox;


    public void Init(string text)
    {
        _text.text = text;
    }

    public bool check
    {
        get
        {
            return _checkBox.activeSelf;
        }
        set
        {
            _checkBox.SetActive(value);
        }
    }

}
