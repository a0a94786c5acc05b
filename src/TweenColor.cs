using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

[Serializable]
public class TweenColor : TweenProperty
{
	/// <summary>
	/// The alpha only?
	/// </summary>
	public bool alphaOnly = false;
	/// <summary>
	/// The initral color.
	/// </summary>
	public Color	from;
	/// <summary>
	/// The final color.
	/// </summary>
	public Color 	to;

	private Graphic[] _graphics;

	/// <summary>
	/// Init the specified tween.
	/// </summary>
	/// <param name="tween">Tween.</param>
	public override void Init(Tween tween) 
	{
		// GetComponentsInChildren also returns the tween's own Graphics, so those appear twice in
		// the list and are set twice per frame.
		List<Graphic> g = new List<Graphic>();

		g.AddRange( tween.GetComponents<Graphic>() );
		g.AddRange( tween.GetComponentsInChildren<Graphic>() );

		_graphics = g.ToArray();
	}

	/// <summary>
	/// Evaluate
	/// </summary>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	/// <param name="time">Time.</param>
	public override bool Evaluate(bool forward, float time) 
	{		
		float t = GetTime(forward, time);

		foreach( Graphic g in _graphics )
		{	
			// Alpha-only keeps each graphic's own RGB and fades only its alpha.
			if( alphaOnly )
			{
				var c = g.color;
				c.a = Mathf.Lerp(from.a, to.a, t);
				g.color = c;
			}
			else
			{
				g.color = Color.Lerp(from, to, t);
			}
		}

		return IsDone(forward, t);
	}
}
