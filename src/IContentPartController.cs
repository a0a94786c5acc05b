/*
 * Contract for a UI content part that can be reparented, toggled, asked for its data, marked
 * correct or wrong, and have its color reset.
 */
using UnityEngine;

public interface IContentPartController
{
    void SetParent(RectTransform parent);
    void SetActive(bool active);
    ContentPartData GetData();
    void SetCorrect(bool correct);
    void ResetColor();
}
