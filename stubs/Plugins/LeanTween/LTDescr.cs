// Replacement for LeanTween's LTDescr: one tween of a value from a start to an end over a time, eased,
// applied each frame by LeanTween until it is done or cancelled.
using System;
using UnityEngine;

public class LTDescr
{
	internal GameObject trans;
	internal float time;
	internal float passed;
	internal bool useEstimatedTime;
	internal Action<float> apply;
	public AnimationCurve animationCurve;
	private Func<float, float> ease = t => t;

	public LTDescr setUseEstimatedTime(bool useEstimatedTime)
	{
		this.useEstimatedTime = useEstimatedTime;
		return this;
	}

	public LTDescr setEase(LeanTweenType easeType)
	{
		string name = easeType.ToString();
		string family = null;
		Func<Func<float, float>, Func<float, float>> mode = null;
		if (name.StartsWith("easeInOut"))
		{
			family = name.Substring(9);
			mode = f => t => t < 0.5f ? f(2f * t) / 2f : 1f - f(2f - 2f * t) / 2f;
		}
		else if (name.StartsWith("easeIn"))
		{
			family = name.Substring(6);
			mode = f => f;
		}
		else if (name.StartsWith("easeOut"))
		{
			family = name.Substring(7);
			mode = f => t => 1f - f(1f - t);
		}
		if (easeType == LeanTweenType.animationCurve)
		{
			ease = t => animationCurve.Evaluate(t);
			return this;
		}
		Func<float, float> easeIn = family == null ? null : EaseIn(family);
		// linear, and the kinds that are not a curve from 0 to 1 (spring, shake, punch, once, clamp, pingPong), run linear.
		ease = easeIn == null ? (Func<float, float>)(t => t) : mode(easeIn);
		return this;
	}

	private static Func<float, float> EaseIn(string family)
	{
		switch (family)
		{
			case "Quad": return t => t * t;
			case "Cubic": return t => t * t * t;
			case "Quart": return t => t * t * t * t;
			case "Quint": return t => t * t * t * t * t;
			case "Sine": return t => 1f - (float)Math.Cos(t * Math.PI / 2);
			case "Expo": return t => t == 0f ? 0f : (float)Math.Pow(2, 10 * (t - 1));
			case "Circ": return t => 1f - (float)Math.Sqrt(1 - t * t);
			case "Back": return t => t * t * (2.70158f * t - 1.70158f);
			case "Elastic": return t => t == 0f || t == 1f ? t : -(float)(Math.Pow(2, 10 * (t - 1)) * Math.Sin((t - 1.075) * 2 * Math.PI / 0.3));
			case "Bounce": return t => 1f - BounceOut(1f - t);
			default: return null;
		}
	}

	private static float BounceOut(float t)
	{
		if (t < 1f / 2.75f) return 7.5625f * t * t;
		if (t < 2f / 2.75f) { t -= 1.5f / 2.75f; return 7.5625f * t * t + 0.75f; }
		if (t < 2.5f / 2.75f) { t -= 2.25f / 2.75f; return 7.5625f * t * t + 0.9375f; }
		t -= 2.625f / 2.75f;
		return 7.5625f * t * t + 0.984375f;
	}

	// Advances by dt seconds and applies the value; true once the end is reached.
	internal bool Advance(float dt)
	{
		passed += dt;
		float ratio = time <= 0f ? 1f : Math.Min(passed / time, 1f);
		apply(ratio >= 1f ? 1f : ease(ratio));
		return ratio >= 1f;
	}
}
