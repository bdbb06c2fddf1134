using UnityEngine;

/// <summary>
/// Easing curves: each function goes from start to end as value goes from 0 to 1.
/// </summary>
public static class Util_Easing {
	public enum Ease {
		EaseOutSine,
		EaseInOutSine
	}

	public delegate float Function (float start, float end, float value);

	public static Function GetEasingFunction (Ease easingFunction) {
		switch (easingFunction) {
		case Ease.EaseInOutSine:
			return EaseInOutSine;
		default:
			return EaseOutSine;
		}
	}

	public static float EaseOutSine (float start, float end, float value) {
		end -= start;
		return end * Mathf.Sin (value * (Mathf.PI * 0.5f)) + start;
	}

	public static float EaseInOutSine (float start, float end, float value) {
		end -= start;
		return -end * 0.5f * (Mathf.Cos (Mathf.PI * value) - 1) + start;
	}
}
