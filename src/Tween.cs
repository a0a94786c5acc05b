/*
 * Drives UI tweens of anchored position, scale and Graphic colour on this object. Play starts the
 * Evaluate coroutine, which picks the TweenProperty instances to run and advances each from
 * elapsed time until all report done. It then clears the coroutine handle and either fires
 * onFinished once or plays again for REPEAT and PING_PONG. The handle also serves as the isPlaying
 * flag, so Play is ignored while it is set. Stop cancels a run and can snap to either end.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class Tween : UIElement 
{
	#region Options
	public enum OnEnableOption 
	{
		NONE, 
		PLAY_FORWARD, 
		PLAY_REVERSE,
		RESET_TO_BEGINNING,
		RESET_TO_END
	};
	public enum StopOption { NONE, RESET_TO_BEGINNING, RESET_TO_END };
	public enum LoopOption { NONE, REPEAT, PING_PONG };
	public enum TweenPropertyType { ANY, POSITION, SCALE, COLOR };
	#endregion
	
	/// <summary>
	/// The loop option
	/// </summary>
	public LoopOption loopOption = LoopOption.NONE;
	/// <summary>
	/// The on enable option.
	/// </summary>
	public OnEnableOption onEnableOption = OnEnableOption.NONE;
	/// <summary>
	/// The stop option.
	/// </summary>
	public StopOption onDisableOption = StopOption.NONE;

	public TweenPosition tweenPosition;
	public TweenScale tweenScale;
	public TweenColor tweenColor;
	
	public event Action onFinished;
	public bool isPlaying { get { return _evaluationCoroutine != null; } }
	
	private Coroutine _evaluationCoroutine = null;

	#region MonoBehaviour
	protected override void OnEnable()
	{
		switch( onEnableOption )
		{
			case OnEnableOption.PLAY_FORWARD:
				Play();
				break;

			case OnEnableOption.PLAY_REVERSE:
				PlayReverse();
				break;

			case OnEnableOption.RESET_TO_BEGINNING:			
				Play(false, true);
				break;

			case OnEnableOption.RESET_TO_END:			
				Play(true, true);
				break;
		}
	}

	protected override void OnDisable()
	{
		Stop(onDisableOption);
	}
	#endregion

	#region Public Methods
	public void PlayForward()
	{		
		Play(true, false);			
	}

	public void PlayReverse()
	{		
		Play(false, false);
	}


	public void Play(params TweenPropertyType[] selectedTypes)
	{		
		Play( true, false, selectedTypes);
	}

	public void PlayReverse(params TweenPropertyType[] selectedTypes)
	{		
		Play( false, false, selectedTypes);
	}

	/// <summary>
	/// Ignored while playing. When the object is inactive a coroutine cannot start, so only an
	/// immediate play (a reset on disable) is applied, at once.
	/// </summary>
	public void Play(bool forward, bool immediate, params TweenPropertyType[] selectedTypes)
	{	
		if( isPlaying ) 
			return;

		if (!gameObject.activeSelf || !gameObject.activeInHierarchy)
		{
			if( immediate )
				Evaluate(forward, immediate, new List<TweenPropertyType>(selectedTypes)).MoveNext();
			return;
		}

		_evaluationCoroutine = StartCoroutine( Evaluate(forward, immediate, 
			new List<TweenPropertyType>(selectedTypes))  );
	}
	
	private IEnumerator Evaluate(bool forward, bool immediate, List<TweenPropertyType> selectedTypes)
	{		
		float startTime = Time.time;

		List<TweenProperty> tweens = new List<TweenProperty>();
		
		// With no types given, every property marked isActive runs; a type that is named runs even
		// if its isActive is false.
		if( (tweenPosition.isActive && selectedTypes.Count == 0) ||
			selectedTypes.Contains(TweenPropertyType.POSITION) )
			tweens.Add(tweenPosition);
		
		if( (tweenScale.isActive && selectedTypes.Count == 0) ||
			selectedTypes.Contains(TweenPropertyType.SCALE) )
			tweens.Add(tweenScale);
		
		if( (tweenColor.isActive && selectedTypes.Count == 0) ||
			selectedTypes.Contains(TweenPropertyType.COLOR) )
			tweens.Add(tweenColor);
		
		if( tweens.Count == 0 ) 
		{
			// Cleared only after a wait, as a finished run is, so that Play has stored the handle.
			yield return new WaitForEndOfFrame();
			_evaluationCoroutine = null;
			yield break;
		}
		
		
		float time = 0;
		
		foreach( TweenProperty tp in tweens )
			tp.Init(this);
		
		if( immediate )
		{	
			foreach( TweenProperty tp in tweens )
				tp.Evaluate(forward, tp.delay + tp.duration);
		}
		else
		{	
			while( tweens.Count > 0 )
			{	
				// The first pass uses time 0. Example: with delay 0.5 and duration 1, one second
				// after the start gives t = 0.5, halfway between from and to.
				for( int i = 0; i < tweens.Count; i++ )
				{							
					bool done = tweens[i].Evaluate(forward, time);				
					
					if( done )
					{
						tweens.RemoveAt(i);
						i--;
					}
				}
				
				time = Time.time - startTime;
				
				yield return null;
			}		
		}

		yield return new WaitForEndOfFrame();

		// Cleared before the loop options call Play, because Play returns early while isPlaying is
		// true.
		_evaluationCoroutine = null;
		
		if( !immediate )
		{	
			switch( loopOption )
			{
				case LoopOption.NONE:
				{		
					if( onFinished != null )
					{	
						onFinished();
						// Cleared after firing, so subscribers run once and must subscribe again
						// for the next run.
						onFinished = null;
					}
				}break;
				
				case LoopOption.REPEAT:
				{	
					Play(forward, immediate, selectedTypes.ToArray());
				}break;
				
				case LoopOption.PING_PONG:
				{	
					Play(!forward, immediate, selectedTypes.ToArray());
				}break;
			}
		}
	}
	
	public void Stop(StopOption option)
	{
		if( isPlaying )
		{	
			// A stopped run never fires onFinished, and subscriptions made for it are dropped.
			onFinished = null;
			
			StopCoroutine(_evaluationCoroutine);
			
			_evaluationCoroutine = null;
			
			switch( option )
			{
				case StopOption.RESET_TO_BEGINNING:
				{
					// The reset comes after the handle is cleared, since Play ignores calls while
					// playing. On an active object it starts a coroutine that applies the end
					// state at once but keeps isPlaying true until the end of that frame.
					Play(false, true);
				}break;
				
				case StopOption.RESET_TO_END:
				{
					Play(true, true);
				}break;
			}
		}
	}
	#endregion
}
