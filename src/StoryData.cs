/// <summary>
/// Plain data holder for one story's fields, with no behaviour.
/// </summary>
public class StoryData
{
	public string id;
	public string title;
	public string description;
	public string thumbnail;
	public int sort;
	public bool isFree;
}
