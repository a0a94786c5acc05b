using System;
using UnityEngine;

[Serializable]
public class TweenScale : TweenProperty
{
	/// <summary>
	/// The initial scale
	/// </summary>
	public Vector3 from;
	/// <summary>
	/// The final scale
	/// </summary>
	public Vector3 to;

	private Transform _transform;

	/// <summary>
	/// Init the specified tween.
	/// </summary>
	/// <param name="tween">Tween.</param>
	public override void Init(Tween tween) 
	{
		_transform = tween.transform;
	}
	
	public override bool Evaluate(bool forward, float time) 
	{		
		float t = GetTime(forward, time);
		_transform.localScale = Vector3.Lerp(from, to, t);
		return IsDone(forward, t);
	}
}
