/// <summary>
/// A sentence whose words start hidden, keeping their places; ShowWord reveals the word of an
/// answer index once the player has picked it, and hides it again when show is false.
/// </summary>
public class HiddenSentenceController : SentenceController
{
	public override void Init(ContentPartData[] data, bool ignoreTranslation = false)
	{
		base.Init(data, ignoreTranslation);
		foreach (UIElement element in _elements)
			element.Hide(true);
	}

	public void ShowWord(int index, bool show = true)
	{
		foreach (UIElement element in _elements) {
			if (element.GetComponent<WordController>().GetData().index == index)
				element.Hide(!show);
		}
	}
}
