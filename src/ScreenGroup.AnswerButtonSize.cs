using UnityEngine;

public partial class ScreenGroup
{
	/// <summary>
	/// Fits the answer buttons into width, at most maxPerRow a row, on as few rows as that allows
	/// and spread evenly over them; buttons keep the given size unless a row would be wider than
	/// width, then they are narrowed to fit. The grid spacing is the given spacing both ways.
	/// For example, 8 answers with maxPerRow 6 give 2 rows of 4.
	/// </summary>
	public static void GetAnswerButtonSize(float width, float spacing, int maxPerRow, Vector2 size, ContentPartData[] answers, out Vector2 buttonSize, out int rows, out Vector2 gridSpacing)
	{
		int count = Mathf.Max(1, answers.Length);
		rows = (count + maxPerRow - 1) / maxPerRow;
		int perRow = (count + rows - 1) / rows;
		buttonSize = size;
		float rowWidth = perRow * size.x + (perRow - 1) * spacing;
		if (rowWidth > width) {
			buttonSize.x = (width - (perRow - 1) * spacing) / perRow;
		}
		gridSpacing = new Vector2(spacing, spacing);
	}
}
