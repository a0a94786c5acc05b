using UnityEngine;

/// <summary>
/// Base for controllers that build their content out of parts laid out by a grid; the grid is
/// assigned in the prefab, so subclasses can configure it before Init.
/// </summary>
public class ContentController : UIElement
{
	[SerializeField]
	protected CustomGrid _grid;

	/// <summary>
	/// Subclasses build their parts here; the base keeps nothing.
	/// </summary>
	public virtual void Init(ContentPartData[] data, bool ignoreTranslation = false)
	{
	}
}
