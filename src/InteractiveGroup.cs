/*
 * Turns a press-and-drag gesture into a progress value. That value drives either the child
 * InteractiveObjects (RESPONSIVE) or an Animator trigger (ANIMATED). Init copies cycles, collects
 * the children in RESPONSIVE mode, fires onStart, wires pointer down/up on eventTrigger to Pressed
 * and Released, and prepares the hint. Activate(true) must follow before gestures count. While the
 * group is active and pressed, Update computes progress every frame. Once its magnitude reaches 1,
 * Update ends the press and counts a cycle, or, when no cycles remain, deactivates and fires
 * onFinished.
 */
using UnityEngine;
using UnityEngine.Events;
using UnityEngine.EventSystems;

public class InteractiveGroup :MonoBehaviour
{
	public enum InteractionType {ANIMATED, RESPONSIVE}
	public InteractionType interactionType;

	public enum InteractionDirection {UP, DOWN, LEFT, RIGHT, VERTICAL, HORIZONTAL}
	public InteractionDirection interactionDirection = InteractionDirection.RIGHT;
	public float travel = 100f;
	public float hintTravel = 150f;

	public EventTrigger eventTrigger;

	public Tween hint;

	[Header("Responsive Elements")]
	[SerializeField] private InteractiveObject[] _intreactiveObjects;

	private bool _active = false;
	private bool _pressed = false;
	private Vector2 _startTouch;

	[Header("Animated Elements")]
	public int cycles = 0;
	public UnityEvent onStart;
	public UnityEvent onCycleDone;
	public UnityEvent onFinished;

	private Animator _anim;
	private Animator anim
	{
		get{ 
			if (_anim == null) {
				_anim = this.GetComponent<Animator> ();
			}
			
			return _anim;
		}
	}

	[Header("Animated Elements")]
	private string initialAnimationTrigger = "initial";
	private string enterAnimationTrigger = "enter";
	private string actionAnimationTrigger = "action";
	private string exitAnimationTrigger = "exit";

	/// <summary>
	/// Extra gestures still allowed. With cycles = 2, the first two completions count it down to 0
	/// and fire onCycleDone. The third also fires onCycleDone, then deactivates and fires
	/// onFinished, so cycles + 1 gestures in all.
	/// </summary>
	private int _targerCycles;

	public void Init()
	{
		this._targerCycles = cycles;

		switch(this.interactionType)
		{
		case InteractionType.ANIMATED:
			break;
		case InteractionType.RESPONSIVE:
			// RESPONSIVE mode replaces the serialized array with every InteractiveObject under
			// this object.
			this._intreactiveObjects = this.GetComponentsInChildren<InteractiveObject> ();
			break;
		}

		onStart.Invoke ();
		SetupEventTrigger ();
		SetupHint ();
	}

	private void SetupHint()
	{
		// The hint's start offset points along the drag direction. Two-way directions ping-pong
		// the movement, and one-way directions repeat a fade. The hint is then hidden until
		// Activate(true).
		if (hint != null) {
			var from = Vector2.zero;

			switch(this.interactionDirection)
			{
			case InteractionDirection.RIGHT:
			case InteractionDirection.HORIZONTAL:
				from.x = hintTravel;
				break;
			case InteractionDirection.LEFT:
				from.x = -hintTravel;
				break;
			case InteractionDirection.UP:
			case InteractionDirection.VERTICAL:
				from.y = hintTravel;
				break;
			case InteractionDirection.DOWN:
				from.y = -hintTravel;
				break;
			}
				
			if (this.interactionDirection == InteractionDirection.HORIZONTAL || this.interactionDirection == InteractionDirection.VERTICAL)
			{
				TweenUtils.Animations.Movement (from, hint, 0, 1, Tween.LoopOption.PING_PONG);
			} else
			{
				TweenUtils.Animations.FadeTo (from, hint, 1, 0, 0, 1, Tween.LoopOption.REPEAT);
			}
				
			hint.onEnableOption = Tween.OnEnableOption.PLAY_FORWARD;
			hint.gameObject.SetActive (false);
				
		}
	}


	private void Update()
	{
		if (_active && _pressed) {
			float p = GetProgress (); 

			switch (this.interactionType) 
			{
			case InteractionType.RESPONSIVE:
				foreach (InteractiveObject io in this._intreactiveObjects) {
					io.UpdateProgress (p);
				}

				break;
			case InteractionType.ANIMATED:
				// ANIMATED mode sets the action trigger on every frame the press lasts, not once.
				this.anim.SetTrigger (this.actionAnimationTrigger);
				break;
			}

			// Abs is needed because HORIZONTAL and VERTICAL progress can be negative.
			if (Mathf.Abs (p) >= 1) {
				// Clearing the press means the next cycle needs a fresh PointerDown, which resets
				// the start point.
				_pressed = false;

				if (_targerCycles > 0) {
					_targerCycles--;
					this.onCycleDone.Invoke ();
				} else {
					this.Activate (false);
					this.onCycleDone.Invoke ();
					this.onFinished.Invoke ();
				}

			}
		}
	}

	public void Activate(bool active)
	{
		this._active = active;

		if (this.hint != null) {
			this.hint.gameObject.SetActive (active);
		}
	}

	public void Pressed()
	{
	
		// Progress is measured in screen pixels from this point, so travel is in pixels too.
		this._startTouch = Input.mousePosition;
		this._pressed = true;

		if (this.hint != null) {
			this.hint.gameObject.SetActive (false);
		}
	}

	public void Released()
	{
		this._pressed = false;

		// The hint returns only while still active, so after onFinished it stays hidden.
		if (this._active && this.hint != null) {
			this.hint.gameObject.SetActive (true);
		}
	}

	private float GetProgress()
	{
		// This is the straight-line distance, not the distance along one axis. A diagonal drag
		// therefore counts in full, and only its sign comes from the axis.
		var d = Vector2.Distance (this._startTouch, Input.mousePosition);

		var direction = 1;
		var p = 0f;

		switch(this.interactionDirection)
		{
		case InteractionDirection.RIGHT:
			direction = (int)Mathf.Sign(Input.mousePosition.x - this._startTouch.x);
			// With travel 100, a 50 px drag to the right gives 0.5, and 150 px gives 1. Dragging
			// left gives a negative value, which Clamp01 turns into 0.
			p = Mathf.Clamp01 (d / (travel) * direction);
			break;
		case InteractionDirection.LEFT:
			direction = -(int)Mathf.Sign(Input.mousePosition.x - this._startTouch.x);
			p = Mathf.Clamp01 (d / (travel) * direction);
			break;
		case InteractionDirection.UP:
			direction = (int)Mathf.Sign(Input.mousePosition.y - this._startTouch.y);
			p = Mathf.Clamp01 (d / (travel) * direction);
			break;
		case InteractionDirection.DOWN:
			direction = -(int)Mathf.Sign(Input.mousePosition.y - this._startTouch.y);
			p = Mathf.Clamp01 (d / (travel) * direction);
			break;
		case InteractionDirection.HORIZONTAL:
		case InteractionDirection.VERTICAL:
			direction = (int)Mathf.Sign(Input.mousePosition.x - this._startTouch.x);
			// Two-way directions are not clamped and take their sign from x even for VERTICAL.
			// Mathf.Sign(0) is 1, so a straight 150 px drag upward gives 1.5.
			p = d / (travel) * direction;
			break;
		}
		return p;
	}

	private void SetupEventTrigger ()
	{
		// Clearing first means that calling Init again does not stack duplicate listeners.
		this.eventTrigger.triggers.Clear ();

		var entry = new EventTrigger.Entry ();
		entry.eventID = EventTriggerType.PointerDown;
		entry.callback.AddListener (delegate(BaseEventData eventData) {
			this.Pressed ();
		});
		eventTrigger.triggers.Add (entry);

		var entry2 = new EventTrigger.Entry ();
		entry2.eventID = EventTriggerType.PointerUp;
		entry2.callback.AddListener (delegate(BaseEventData eventData) {
			this.Released ();
		});
		eventTrigger.triggers.Add (entry2);
	}
}
