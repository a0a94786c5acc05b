/*
 * Test behaviour that, on start, initialises a dialog bubble with inspector content, an id and an
 * avatar sprite loaded from Resources; Update does nothing.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

public class SentenceTest : MonoBehaviour
{
	public TextAnchor textAnchor;
    public SentenceController sentence;
    public ContentPartData[] content;

    public DialogBubble bubble;
    public ContentPartData[] dialogContent;

	private void Start() 
    {
        bubble.useSolidText = false;
        bubble.Init(dialogContent, "id1", 
                    Resources.Load<Sprite>("avatar_mingming"), false);
	}
	
	private void Update() 
    {
	}
}
