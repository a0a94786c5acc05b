/*
 * Exposes the required VerticalLayoutGroup through a property that looks it up on first access and
 * caches it for later calls.
 */
using UnityEngine;
using UnityEngine.UI;

[RequireComponent(typeof(VerticalLayoutGroup))]
public class CustomVerticalLayoutGroup : UIElement
{
    VerticalLayoutGroup _verticalLayoutGroup;

    public VerticalLayoutGroup verticalLayoutGroup
    {
        get
        {
            if(_verticalLayoutGroup == null)
            {
                _verticalLayoutGroup = GetComponent<VerticalLayoutGroup>();
            }

            return _verticalLayoutGroup;
        }
    }
}
