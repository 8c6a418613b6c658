// Replacement of the sprite UI toolkit's animations and easing: each animation runs frame by frame
// over its duration on unscaled time (so it runs while the game is paused) and ends exactly on its
// target. Nothing is drawn.
using System;
using UnityEngine;

public enum UIAnimationProperty { Position, Scale, Alpha }

public class UIAnimation {
	UIObject target;
	UIAnimationProperty property;
	Vector3 from, to;
	float duration, start;
	Func<float, float> ease;

	internal UIAnimation(UIObject target, float duration, UIAnimationProperty property, Vector3 from, Vector3 to, Func<float, float> ease) {
		this.target = target;
		this.duration = duration;
		this.property = property;
		this.from = from;
		this.to = to;
		this.ease = ease;
		start = Time.realtimeSinceStartup;
		// A new animation of the same property takes over from the old one.
		UI.animations.RemoveAll(a => a.target == target && a.property == property);
		UI.animations.Add(this);
		apply(from);
	}

	// Sets the value for the time now; true once the animation is over.
	internal bool step(float now) {
		float t = duration > 0 ? (now - start) / duration : 1;
		if (t >= 1) {
			apply(to);
			return true;
		}
		apply(from + (to - from) * ease(t));
		return false;
	}

	void apply(Vector3 v) {
		if (property == UIAnimationProperty.Position) {
			target.localPosition = v;
		} else if (property == UIAnimationProperty.Scale) {
			target.localScale = v;
		} else {
			Color c = target.color;
			c.a = v.x;
			target.color = c;
		}
	}
}

public static class UIObjectAnimationExtensions {
	public static UIAnimation fromTo(this UIObject sprite, float duration, UIAnimationProperty aniProperty, Vector3 start, Vector3 target, Func<float, float> ease) {
		return new UIAnimation(sprite, duration, aniProperty, start, target, ease);
	}

	public static UIAnimation to(this UIObject sprite, float duration, UIAnimationProperty aniProperty, Vector3 target, Func<float, float> ease) {
		Vector3 now = aniProperty == UIAnimationProperty.Position ? sprite.localPosition : sprite.localScale;
		return new UIAnimation(sprite, duration, aniProperty, now, target, ease);
	}

	public static UIAnimation positionFromTo(this UIObject sprite, float duration, Vector3 start, Vector3 target, Func<float, float> ease) {
		return new UIAnimation(sprite, duration, UIAnimationProperty.Position, start, target, ease);
	}

	public static UIAnimation scaleFromTo(this UIObject sprite, float duration, Vector3 start, Vector3 target, Func<float, float> ease) {
		return new UIAnimation(sprite, duration, UIAnimationProperty.Scale, start, target, ease);
	}

	public static UIAnimation scaleTo(this UIObject sprite, float duration, Vector3 target, Func<float, float> ease) {
		return new UIAnimation(sprite, duration, UIAnimationProperty.Scale, sprite.localScale, target, ease);
	}

	public static UIAnimation alphaFromTo(this UIObject sprite, float duration, float start, float target, Func<float, float> ease) {
		return new UIAnimation(sprite, duration, UIAnimationProperty.Alpha, new Vector3(start, 0, 0), new Vector3(target, 0, 0), ease);
	}

	public static UIAnimation alphaTo(this UIObject sprite, float duration, float target, Func<float, float> ease) {
		return sprite.alphaFromTo(duration, sprite.color.a, target, ease);
	}
}

namespace Easing {
	public static class Linear {
		public static float easeIn(float t) {
			return t;
		}

		public static float easeOut(float t) {
			return t;
		}
	}

	// Overshoots a little: easeIn backs up first, easeOut passes the target and comes back.
	public static class Back {
		const float s = 1.70158f;

		public static float easeIn(float t) {
			return t * t * ((s + 1) * t - s);
		}

		public static float easeOut(float t) {
			t -= 1;
			return t * t * ((s + 1) * t + s) + 1;
		}
	}

	public static class Exponential {
		public static float easeOut(float t) {
			return 1 - (float)Math.Pow(2, -10 * t);
		}
	}
}
