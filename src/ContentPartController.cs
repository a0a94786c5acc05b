/*
 * Abstract base for one UI part of a content view, tied to an owning controller of type T. Init
 * stores the controller, the part's data and the translation flag, and subclasses read them
 * afterwards. Subclasses must implement UpdateSize. The pointer, drag, SetCorrect and ResetColor
 * hooks are empty here, so a part reacts to input or grading only where a subclass overrides them.
 */
using UnityEngine.EventSystems;

public abstract class ContentPartController<T> : UIElement, IContentPartController, IPointerDownHandler, IPointerUpHandler, IBeginDragHandler, IDragHandler, IEndDragHandler  where T:ContentController
{
	protected T _controller;
	protected UnityEngine.AudioClip _translationAudio;
	protected bool _ignoreTranslation;
	protected ContentPartData _data;

	public void SetParent(UnityEngine.RectTransform parent)
	{
		base.SetParent(parent); 
	}
	public void SetActive(bool active)
	{
		this.gameObject.SetActive(active);
	}

	public UnityEngine.RectTransform GetRect ()
	{
		return this.rect;
	}

	public ContentPartData GetData ()
	{
		return this._data;
	}

	/// <summary>
	/// Subclasses call this first, because their own setup reads _controller and _data.
	/// </summary>
	public virtual void Init (T controller, ContentPartData data, bool ignoreTranslation)
	{
		this._controller = controller;
		this._data = data;
		this._ignoreTranslation = ignoreTranslation;
	}

	public abstract void UpdateSize ();

	/// <summary>
	/// The empty handlers let subclasses override only the events they need, while still receiving
	/// all of them from the EventSystem.
	/// </summary>
	public virtual void OnPointerDown (PointerEventData e){}
	public virtual void OnPointerUp (PointerEventData e){}


	public virtual void OnBeginDrag (PointerEventData e)
	{
	}

	public virtual void OnDrag (PointerEventData e)
	{
	}

	public virtual void OnEndDrag (PointerEventData e)
	{
	}

	public virtual void SetCorrect (bool b)
	{
	}

	public virtual void ResetColor ()
	{
	}
}
