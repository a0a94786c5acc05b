/*
 * Layout settings asset that adds text bubble and option button prefabs, exposed through virtual
 * getters so subclasses can substitute them, and builds those elements under a given parent.
 */
using UnityEngine;

[CreateAssetMenu(fileName = "Game Layout Settings Override", menuName = "Custom UI/Game Layout Settings Override")]
public class GameLayoutSettingsOverride : LayoutSettingsOverride
{
    [SerializeField, Header("New Elements")]
    protected GameObject _textBubblePrefab;
    [SerializeField]
    protected GameObject _optionButtonPrefab;

    public virtual GameObject textBubblePrefab
    {
        get
        {
            return _textBubblePrefab;
        }
    }

    public virtual GameObject optionButtonPrefab
    {
        get
        {
            return _optionButtonPrefab;
        }
    }

    public SentenceController GetTextBubble(RectTransform parent, ContentPartData[] content)
    {
        var ctrl = Create<SentenceController>(parent, textBubblePrefab);
        // Set before Init so that Init runs with content-size fitting already off.
        ctrl.fitContentSize = false;
        ctrl.Init(content, 0, false, false);

        return ctrl;
    }

    public AnswerButton GetOptionButton(RectTransform parent, ContentPartData data)
    {
        // Uses the shared answer-button creation path, only with the option prefab.
        return GetAnswerButton(optionButtonPrefab, parent, data);
    }
}
