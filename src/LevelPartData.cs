/// <summary>
/// Plain field container for one part of a level. It holds the content, answers and translation as
/// ContentPartData, and the ids of the next part or group. Its type defaults to Text.
/// </summary>
public class LevelPartData
{
	public string id;

	public string picId;
	public string soundId;

	public string name;

	public int sort;

	public ContentPartData fullAnswer;
	public ContentPartData[] fullTranslation;
	public ContentPartData[] contentParts;
	public ContentPartData[] answers;

	public AppContent.LevelPartType type = AppContent.LevelPartType.Text;
	
	public bool syntax;
	public bool vocabulary;
	public bool microphone;

	public string nextLevelPartId;
	public string nextGroupId;
	public string animationId;

	public string speakerId;

	public float successPercentage;	
}
