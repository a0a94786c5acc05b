/*
 * Stacks dialog bubbles with the newest at index 0. Each new bubble pushes the older ones up by
 * its height plus _verticalIndent, and bubbles past _dialogBuffer are destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class DialogContainer : UIElement
{
    [SerializeField]
    private int _dialogBuffer = 3;
    private List<DialogBubble> _dialogBubbles = new List<DialogBubble>();
    [SerializeField]
    private GameObject _dialogBubblePrefab;

    [SerializeField]
    private float _verticalIndent = 25f;

    public void AddLine(ContentPartData[] content, string speakerId, string avatar, bool ignoreTranslation){
        GameObject g = Instantiate(CommonResources.Instance.dialogBubblePrefab, rect) as GameObject;
        DialogBubble bubble = g.GetComponent<DialogBubble>();

        Sprite sprite = null;
        if(!string.IsNullOrEmpty(avatar))
            sprite = ResourceManager.LoadAsset<Sprite>(avatar, true);

        bubble.Init(content, speakerId, sprite, ignoreTranslation);


        // Destroyed bubbles compare equal to null under Unity's == operator, so this drops entries
        // already gone.
        _dialogBubbles.RemoveAll(item => item == null);

        //move up all bubbles
        for(int j = 0; j < _dialogBubbles.Count; j++){
            float h = bubble.size.y;
            // Indices count from the newest, so with _dialogBuffer 3 the fourth-newest existing
            // bubble and any older one are moved and scheduled for destruction.
            _dialogBubbles[j].Move(Vector2.up * (h + _verticalIndent), j >= _dialogBuffer);
        }
        _dialogBubbles.Insert(0, bubble);
    }

    public void Clear(){
        foreach(DialogBubble bubble in _dialogBubbles){
            if(bubble != null)
                Destroy(bubble.gameObject);
        }
        _dialogBubbles.Clear();
    }
}
