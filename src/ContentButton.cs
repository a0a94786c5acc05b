/*
 * Button bound to one ContentPartData that raises onClick with itself when clicked; SetData and
 * OnClickCallback return the button so calls can be chained.
 */
using System;
using UnityEngine.EventSystems;

public class ContentButton : CustomButton
{
    public Action<ContentButton> onClick;
    protected ContentPartData _data;

    public ContentPartData data
    {
        get
        {
            return _data;
        }
    }

    public virtual ContentButton SetData(ContentPartData data)
    {
        _data = data;

        return this;
    }

    public ContentButton OnClickCallback(Action<ContentButton> callback)
    {
        // Handlers are appended, so registering the same callback twice makes it run twice per
        // click.
        onClick += callback;

        return this;
    }

    public override void OnPointerClick(PointerEventData e)
    {
        base.OnPointerClick(e);
        OnPointerClickEvent();
    }

    /// <summary>
    /// Subclasses override this to add behavior around the onClick call.
    /// </summary>
    protected virtual void OnPointerClickEvent()
    {
        if (onClick != null)
        {
            onClick(this);
        }
    }
}
