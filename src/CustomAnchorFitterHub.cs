/*
 * Initializes every CustomAnchorFitter below it, inactive ones included, on enable, and on its own
 * resize sends "Adjust" by name to itself and its children, reaching each fitter's private Adjust.
 */
using UnityEngine;

[ExecuteInEditMode]
public class CustomAnchorFitterHub : UIElement
{
    protected override void OnEnable()
    {
        var parts = GetComponentsInChildren<CustomAnchorFitter>(true);
        foreach(var part in parts)
        {
            part.Init();
        }
    }

    protected override void OnRectTransformDimensionsChange()
    {
        gameObject.BroadcastMessage("Adjust", SendMessageOptions.DontRequireReceiver);
    }
}
