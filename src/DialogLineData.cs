/// <summary>
/// One dialog line: its text and content, the speaker avatar and side, and linked exercise,
/// animation and audio ids.
/// </summary>
public struct DialogLineData
{
    public string text;
    public ContentPartData[] content;
    public string avatar;
    public bool isLeft;
    public string exerciseId;
    public string animationId;
    public string audio;

}
