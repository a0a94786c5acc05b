/*
 * Flows UI elements left to right into rows that wrap at a share of a reference width, optionally
 * centring each row and resizing itself to the result. Align sets each element's anchor and pivot
 * from textAnchor, reparents and positions it, and calls OffsetElementsHorizontally whenever a row
 * closes. The reference width comes from Init and is read only once.
 */
using UnityEngine;

public class CustomGrid : UIElement
{
	public bool useOwnSize;
	/// <summary>
	/// Reference size captured by the first Align; later changes to this rect or the canvas are not
	/// picked up.
	/// </summary>
	private Vector2 _screenSize;
    private bool _inited;

	public TextAnchor textAnchor = TextAnchor.UpperCenter;
	public bool fitContentSize = true;

	[Range(0.01f, 1f)]
	[SerializeField]
	private float _usedWidth = 0.8f;

    private void Init(){
        if(_inited)
            return;

        _inited = true;
        if (useOwnSize)
        {
            _screenSize = rect.sizeDelta;
        }
        else
        {
            _screenSize = canvasRect.sizeDelta;
        }
    }

	public void Align(UIElement[] elements)
	{
		if (elements == null || elements.Length == 0)
			return;
        Init();

		switch (textAnchor)
		{
			case TextAnchor.UpperLeft:
				foreach (UIElement element in elements)
				{
					element.SetAnchor(new Vector2(0f, 1f));
					element.rect.pivot = new Vector2(0f, 1f);
				}
				break;
			case TextAnchor.MiddleLeft:
				foreach (UIElement element in elements)
				{
					element.SetAnchor(new Vector2(0f, 0.5f));
					element.rect.pivot = new Vector2(0f, 0.5f);
				}
				break;
			case TextAnchor.UpperCenter:
				foreach (UIElement element in elements)
				{
					element.SetAnchor(new Vector2(0.5f, 1f));
					// Centred anchors keep a left pivot, so each element starts at the centre line
					// and its row is pulled back by half the row width once it closes.
					element.rect.pivot = new Vector2(0f, 1f);
				}
				break;
			case TextAnchor.MiddleCenter:
				foreach (UIElement element in elements)
				{
					element.SetAnchor(new Vector2(0.5f, 0.5f));
					element.rect.pivot = new Vector2(0f, 0.5f);
				}
				break;

		}

        Vector2 size = Vector2.zero;
		// Example: a 1000-wide reference with _usedWidth 0.8 wraps at 800. Widths 300, 300, 300
		// put the third element on row 1. When centred, row 0 (width 600) shifts by -300 and row 1
		// by -150, and size becomes 600 wide by two row heights.
		float maxWidth = _screenSize.x * _usedWidth;
		float curWidth = 0f;
        int recentStart = 0;
        int rowCount = 0;

        float rowHeight = 0f;
        if(elements.Length > 0)
            rowHeight = elements[0].size.y;

		for (int j = 0; j < elements.Length; j++)
		{
			elements [j].SetParent(rect);

            // Breaks before the element that would overflow, then closes the finished row; its
            // elements are from recentStart - 1 (the element that opened it) up to j.
            if(curWidth + elements[j].size.x > maxWidth){
                OffsetElementsHorizontally(elements, recentStart - 1, j, curWidth);
                rowCount ++;

                curWidth = 0f;
                recentStart = j + 1;
            }

            // Each row steps down by the current element's height, while the total height below
            // uses only the first element's, so rows are assumed to be equal in height.
            Vector2 targetPosition = new Vector2(curWidth, -rowCount * elements[j].size.y);
            elements[j].rect.anchoredPosition = targetPosition;

            curWidth += elements[j].size.x;

            if(j == elements.Length - 1){
                // Closes the last row, also when this element opened it.
                OffsetElementsHorizontally(elements, recentStart - 1, j + 1, curWidth);
            }

            size.x = Mathf.Max(size.x, curWidth);
		}

        // The height counts the completed row breaks and the last row.
        size.y = (rowCount + 1) * rowHeight;

        if(fitContentSize){
            this.size = size;
        }
	}

    void OffsetElementsHorizontally(UIElement[] elements, int from, int to, float rowWidth){
        // The first row is closed with from = -1, which this clamp turns into 0.
        from = Mathf.Max(from, 0);
        Vector2 offset = Vector2.zero;
        switch (textAnchor)
        {
            case TextAnchor.MiddleCenter:
            case TextAnchor.LowerCenter:
            case TextAnchor.UpperCenter:
                offset.x = - rowWidth / 2f;
                break;
        }

        for(int j = from; j < to; j++){
            elements[j].rect.anchoredPosition += offset;
        }
    }
}
