/*
 * A clickable minigame item that reports clicks to its group until Done marks it finished and
 * starts a fade-out animation.
 */
using static TweenUtils.Animations;
using UnityEngine;
using UnityEngine.EventSystems;

public class FoodMinigame_Item : UIElement, IPointerClickHandler
{
	[SerializeField]
	private FoodMinigame_Group _group;

	public int index;

	private bool _clicked;

	public void OnPointerClick(PointerEventData e)
	{
		if (!_clicked)
		{
			_group.OnSelectItem(this);
		}
	}

	public void Done()
	{
		// Setting _clicked before fading stops OnPointerClick from reporting this item to the
		// group again.
		_clicked = true;
		FadeOutToTop(tween, 0f, 0.2f);
		tween.Play(Tween.TweenPropertyType.POSITION, Tween.TweenPropertyType.COLOR);
	}
}
