/*
 * Each Switch call steps an Animator integer parameter and then sweeps the linked
 * InteractiveObject back over its progress range.
 */
using System;
using System.Collections;

using UnityEngine;

public class InteractiveObject_SwitchAnimation :MonoBehaviour
{
	[Header("Object")]
	public InteractiveObject obj;
	public bool inverseReset = true;
	public float resetSpeed = 1.0f;

	[Header("Animation")]
	public Animator anim;
	public string parameter = "state";

	public int minValue = 0;
	public int maxValue = 4;
	private int _value;

	private Coroutine _resetCoroutine;


	private void Start()
	{
		this._value = minValue;
	}

	public void Switch()
	{
		this._value++;

		// With min 0 and max 4, four calls set 1 to 4. Later calls only keep increasing _value and
		// change nothing.
		if (this._value > this.maxValue) {
			return;
		}

		this.anim.SetInteger (parameter, _value);

		// Stopping the previous sweep keeps two coroutines from driving obj at once.
		if (_resetCoroutine != null) {
			StopCoroutine (_resetCoroutine);
			_resetCoroutine = null;
		}

		_resetCoroutine = StartCoroutine (ResetObj ());
	}

	private IEnumerator ResetObj()
	{
		var p = 0f;

		while (p <= 1) {
			// At resetSpeed 1 the sweep lasts about one second. With inverseReset on, it runs from
			// near 1 down to about 0.
			p += Time.deltaTime * this.resetSpeed;

			var v = inverseReset ? 1 - p : p;
			obj.UpdateProgress (v);

			yield return null;
		}
	}
}
