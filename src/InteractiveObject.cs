/*
 * Places this UI element between the from and to reference transforms according to a progress
 * value. Start resets it to the from pose. InteractiveGroup and InteractiveObject_SwitchAnimation
 * drive it through UpdateProgress.
 */
using UnityEngine;

public class InteractiveObject : UIElement 
{
	public bool move = true;
	public bool rotate = false;
	public bool scale = false;

	public RectTransform from;
	public RectTransform to;

	public AnimationCurve curve = new AnimationCurve (new [] {new Keyframe (0, 0, 0, 0.5f), new Keyframe (1, 1, 0.5f, 0)});
	protected override void Start ()
	{
		base.Start ();
		this.UpdateProgress (0);
	}

	public void UpdateProgress(float p)
	{
		// The curve is applied to the magnitude and the sign is then put back, so p = -1 gives v =
		// -1. Position extrapolates to 2·from − to, while Lerp clamps v, so rotation and scale
		// stay at from.
		var v = curve.Evaluate (Mathf.Abs (p)) * Mathf.Sign (p);

		if (this.move) {
			this.rect.anchoredPosition = from.anchoredPosition * (1 - v) + to.anchoredPosition * v; 
		}

		if (this.rotate) {
			this.transform.rotation = Quaternion.Lerp (from.transform.rotation, to.transform.rotation, v);
		}

		if (this.scale) {
			this.transform.localScale = Vector3.Lerp (from.transform.localScale, to.transform.localScale, v);
		}
		
	}

}
