/// <summary>
/// Setting width stores width × widthFactor as the x size and keeps the height; at the default
/// 0.85, 200 gives 170.
/// </summary>
public class CustomTextFrame :UIElement
{
	[UnityEngine.Range(0.1f, 1)]
	public float widthFactor = 0.85f;

	public float width
	{
		set { var s = this.size; s.x = value * widthFactor; this.size = s; }
	}
}
