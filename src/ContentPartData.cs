using System;

/// <summary>
/// One piece of content: a word, sentence part or answer with its translation, sound and picture
/// ids. index is the answer's place in the sentence (negative for distractors), and
/// nextLevelPartId the part an option leads to.
/// </summary>
[Serializable]
public class ContentPartData
{
	public string text;
	public string translation;
	public string soundId;
	public string picId;
	public string nextLevelPartId;
	public int index;
}
