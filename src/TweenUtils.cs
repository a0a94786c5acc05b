using UnityEngine;

/// <summary>
/// Fills in the position and alpha tracks of a Tween and switches them on; nothing here starts
/// playback, so the caller must run the tween afterward.
/// </summary>
public static class TweenUtils
{
	public static class Animations
	{
        /// <summary>
        /// Records the tween to initial position from the bottom
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeInFromBottom(Tween tween, float delay, float duration)
        {
            // The default travel is half the rect's height. For example, a 200-unit-tall rect
            // slides in over 100 units.
            FadeInFromBottom(tween.rect.sizeDelta.y / 2f, tween, delay, duration);
        }

        /// <summary>
        /// Records the tween to initial position from the top
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeInFromTop(Tween tween, float delay, float duration)
        {
            // A negative travel reuses the bottom variant, so the start point ends up above the
            // rest position.
            FadeInFromBottom(-tween.rect.sizeDelta.y / 2f, tween, delay, duration);
        }

        /// <summary>
        /// Adds tween to record the base position from the bottom (by the vTravel parameter)
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeInFromBottom(float vTravel, Tween tween, float delay, float duration)
        {
            // The current anchored position is taken as the resting point. Calling this on an
            // element that is already offset bakes that offset into the target.
            tween.tweenPosition.to = tween.rect.anchoredPosition;
            // With vTravel 100 and the rect at (0, 0), the motion runs from (0, -100) to (0, 0).
            tween.tweenPosition.from = tween.rect.anchoredPosition - Vector2.up * vTravel; //using -y.move up, -.move down
            tween.tweenPosition.delay = delay;
            tween.tweenPosition.duration = duration;
            tween.tweenPosition.isActive = true;
            // Only alpha is written. The RGB values of from and to keep whatever the Tween already
            // held, and alphaOnly keeps them from being applied.
            tween.tweenColor.from.a = 0f;
            tween.tweenColor.to.a = 1f;
            tween.tweenColor.alphaOnly = true;
            tween.tweenColor.delay = delay;
            tween.tweenColor.duration = duration;
            tween.tweenColor.isActive = true;
        }

        /// <summary>
        /// Adds tween to record the base position from the from the top
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeInToTop(Tween tween, float delay, float duration)
        {
            // The travel is half the rect height, the same as FadeInFromBottom, but here the
            // motion starts at rest and ends above it.
            FadeInToTop(tween.rect.sizeDelta.y / 2f, tween, delay, duration);
        }

        /// <summary>
        /// Adds tween to record the base position from the top (by the vTravel parameter)
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeInToTop(float vTravel, Tween tween, float delay, float duration)
        {
            // The element moves away from its current position while fading in.
            tween.tweenPosition.from = tween.rect.anchoredPosition;
            tween.tweenPosition.to = tween.rect.anchoredPosition + Vector2.up * vTravel; //using -y.move up, -.move down
            tween.tweenPosition.delay = delay;
            tween.tweenPosition.duration = duration;
            tween.tweenPosition.isActive = true;
            tween.tweenColor.from.a = 0f;
            tween.tweenColor.to.a = 1f;
            tween.tweenColor.alphaOnly = true;
            tween.tweenColor.delay = delay;
            tween.tweenColor.duration = duration;
            tween.tweenColor.isActive = true;
        }

        /// <summary>
        /// Adds tween to record the base position to the top
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeOutToTop(Tween tween, float delay, float duration)
        {
            // The travel points up by half the height, and alpha goes from 1 to 0, so the element
            // leaves upward while fading out.
            FadeTo(Vector2.up * tween.rect.sizeDelta.y / 2f, tween, 1f, 0f, delay, duration);
        }

        /// <summary>
        /// Adds tween to record the base position to the specified direction by vTravel
        /// </summary>
        /// <param name="travel"></param>
        /// <param name="tween"></param>
        /// <param name="aFrom"></param>
        /// <param name="aTo"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void FadeTo(Vector2 travel, Tween tween, float aFrom, float aTo, float delay, float duration, Tween.LoopOption loopOption = Tween.LoopOption.NONE)
        {
            // The loop option is set on the whole Tween, so it applies to both the position and
            // the color tracks.
            tween.loopOption = loopOption;
            tween.tweenPosition.from = tween.rect.anchoredPosition;
            tween.tweenPosition.to = tween.rect.anchoredPosition + travel;
            tween.tweenPosition.delay = delay;
            tween.tweenPosition.duration = duration;
            tween.tweenPosition.isActive = true;
            tween.tweenColor.from.a = aFrom;
            tween.tweenColor.to.a = aTo;
            tween.tweenColor.alphaOnly = true;
            tween.tweenColor.delay = delay;
            tween.tweenColor.duration = duration;
            tween.tweenColor.isActive = true;
        }

        /// <summary>
        /// Adds a tween to record the base position in vertical axis by vTravel
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void VerticalMovement(float vTravel, Tween tween, float delay, float duration, Tween.LoopOption loopOption = Tween.LoopOption.NONE)
        {
            // Only position is touched here, so any color track already set on the Tween keeps its
            // state.
            tween.loopOption = loopOption;
            tween.tweenPosition.from = tween.rect.anchoredPosition;
            tween.tweenPosition.to = tween.rect.anchoredPosition + Vector2.up * vTravel;
            tween.tweenPosition.delay = delay;
            tween.tweenPosition.duration = duration;
            tween.tweenPosition.isActive = true;
        }

        /// <summary>
        /// Records the tween to initial position plus the horizontal travel
        /// </summary>
        /// <param name="tween"></param>
        /// <param name="delay"></param>
        /// <param name="duration"></param>
        public static void HorizontalMovement(float hTravel, Tween tween, float delay, float duration, Tween.LoopOption loopOption = Tween.LoopOption.NONE)
        {
            Movement(Vector2.right * hTravel, tween, delay, duration, loopOption);
        }

		/// <summary>
        /// Records the tween to initial position plus a arbitrary travel
		/// </summary>
		/// <param name="tween"></param>
		/// <param name="delay"></param>
		/// <param name="duration"></param>
		public static void Movement(Vector2 travel, Tween tween, float delay, float duration, Tween.LoopOption loopOption = Tween.LoopOption.NONE)
		{
            tween.loopOption = loopOption;
			tween.tweenPosition.from = tween.rect.anchoredPosition;
			tween.tweenPosition.to = tween.rect.anchoredPosition + travel;
			tween.tweenPosition.delay = delay;
			tween.tweenPosition.duration = duration;
			tween.tweenPosition.isActive = true;
		}
	}
}
