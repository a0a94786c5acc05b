/// <summary>
/// Holds one level's fields, including its LevelPartData parts and bundle names.
/// </summary>
public class LevelData
{
	public string id;
	public AppContent.LevelType type;
	public string storyId;
	public string name;
	public int sort;
	public bool isFree;
	public LevelPartData[] levelParts;

	public string[] bundles;
}
