using System;
using UnityEngine;

[Serializable]
public class TweenPosition : TweenProperty
{
	/// <summary>
	/// The initial position.
	/// </summary>
	public Vector2 	from;
	/// <summary>
	/// The final position
	/// </summary>
	public Vector2	to;

	private RectTransform _rect;

	/// <summary>
	/// Init the specified tween.
	/// </summary>
	/// <param name="tween">Tween.</param>
	public override void Init(Tween tween) 
	{
		// Null if the tween is not on a RectTransform, so Evaluate would then fail.
		_rect = tween.transform as RectTransform;
	}
	
	public override bool Evaluate(bool forward, float time) 
	{
		float t = GetTime(forward, time);
		
		_rect.anchoredPosition = Vector2.Lerp(from, to, t);
		
		return IsDone(forward, t);
	}
}
