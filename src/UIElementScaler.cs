/*
 * Scales this element uniformly to fit its parent's pixel-adjusted rect, on start or from the
 * context menu.
 */
using UnityEngine;

public class UIElementScaler : UIElement {
	public enum RatioRule {
		WIDTH_CONTROLS_HEIGHT,
		HEIGHT_CINTROLS_WIDTH,
		ENVELOPE_PARENT,
	}
	public RatioRule ratioRule;

	protected override void Start() {
		Execute();
	}

	[ContextMenu("Execute")]
	protected void Execute() {
		var parentRect = transform.parent as RectTransform;
		var parent = RectTransformUtility.PixelAdjustRect(parentRect, canvas);
		float ratio = 1;
		
		switch (ratioRule) {
			case RatioRule.WIDTH_CONTROLS_HEIGHT:
				ratio = parent.width / rect.sizeDelta.x;
				break;
			case RatioRule.HEIGHT_CINTROLS_WIDTH:
				ratio = parent.height / rect.sizeDelta.y;
				break;
			case RatioRule.ENVELOPE_PARENT:
				// Scales to fill the parent's width, then grows to its height if still short.
				// Example: a 400x400 element in an 800x600 parent gets ratio 2 and becomes 800
				// high, which is enough.
				ratio = parent.width / rect.sizeDelta.x;
				if (rect.sizeDelta.y * ratio < parent.height) {
					ratio = parent.height / rect.sizeDelta.y;
				}
				break;
		}
		
		transform.localScale = new Vector3(ratio, ratio, 1);
	}
}
