using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Base for one animated property; time is seconds since play started.
/// </summary>
public abstract class TweenProperty
{
	/// <summary>
	/// Is active this instance property?
	/// </summary>
	public bool isActive = false;
	/// <summary>
	/// Delay before evaluate
	/// </summary>
	public float delay = 0;
	/// <summary>
	/// Total duration, after this time curve evaluation will get to the end
	/// </summary>
	public float duration = 1;

	/// <summary>
	/// Init the specified tween.
	/// </summary>
	/// <param name="tween">Tween.</param>
	public abstract void Init(Tween tween);

	/// <summary>
	/// Evaluate
	/// </summary>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	/// <param name="time">Time.</param>
	public abstract bool Evaluate(bool forward, float time);

	/// <summary>
	/// Gets the time.
	/// </summary>
	/// <returns>The time.</returns>
	/// <param name="forward">If set to <c>true</c> forward.</param>
	/// <param name="time">Time.</param>
	protected float GetTime(bool forward, float time)
	{		
		// Maps elapsed seconds to 0..1 after the delay. Example: delay 0.5, duration 2, time 1.5
		// gives 0.5; reverse gives 0.5 too. A duration of 0 divides by zero.
		float result = Mathf.Clamp01((time - delay)/ duration);
		return forward ? result : 1 - result;
	}

	/// <summary>
	/// Takes the normalized value, not seconds; in reverse it is done at 0.
	/// </summary>
	protected bool IsDone(bool forward, float time)
	{
		return forward ? time >= 1 : time <= 0;
	}
}
