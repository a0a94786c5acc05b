/*
 * Keeps a child's size as a fixed fraction of its parent's size, in edit mode as well. Init
 * records the ratio once, marked by the serialized _inited flag, and Adjust reapplies it on enable
 * or when the hub broadcasts it.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CustomAnchorFitter : UIElement
{
    [SerializeField]
    bool _inited = false;
    [SerializeField]
    Vector2 _anchorRatio;
    [SerializeField]
    RectTransform _parent;

    protected override void OnEnable()
    {
        Adjust();
    }

    public void Init()
    {
        if (_inited)
        {
            return;
        }
        
        _parent = transform.parent as RectTransform;

        if (_parent == null)
        {
            return;
        }

        _inited = true;

        // Example: a child 50 wide under a parent 200 wide stores 0.25, so a parent later 400 wide
        // resizes it to 100.
        _anchorRatio.x = rect.sizeDelta.x / _parent.sizeDelta.x;
        _anchorRatio.y = rect.sizeDelta.y / _parent.sizeDelta.y;
    }

    void Adjust()
    {
        if (!_inited)
        {
            return;
        }

        if (_parent == null)
        {
            return;
        }

        Vector2 sizeDelta;
        sizeDelta.x = _anchorRatio.x * _parent.sizeDelta.x;
        sizeDelta.y = _anchorRatio.y * _parent.sizeDelta.y;
        rect.sizeDelta = sizeDelta;
    }
}
