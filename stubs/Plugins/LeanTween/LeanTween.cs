// Replacement for LeanTween: tweens values over frames. The component on "~LeanTween" (made by init, or by
// the first tween) advances every tween each Update with the frame's time and calls its setter.
using System;
using System.Collections.Generic;
using UnityEngine;

public class LeanTween : MonoBehaviour
{
	private static GameObject tweenEmpty;
	private static readonly List<LTDescr> tweens = new List<LTDescr>();

	public static void init()
	{
		if (tweenEmpty == null)
		{
			tweenEmpty = new GameObject("~LeanTween");
			tweenEmpty.AddComponent<LeanTween>();
			DontDestroyOnLoad(tweenEmpty);
		}
	}

	private void Update()
	{
		foreach (LTDescr tween in tweens.ToArray())
		{
			if (tween.trans == null || tween.Advance(tween.useEstimatedTime ? Time.unscaledDeltaTime : Time.deltaTime))
			{
				tweens.Remove(tween);
			}
		}
	}

	private static LTDescr Push(GameObject gameObject, float time, Action<float> apply)
	{
		init();
		var tween = new LTDescr { trans = gameObject, time = time, apply = apply };
		tweens.Add(tween);
		return tween;
	}

	public static LTDescr value(GameObject gameObject, Action<float> callOnUpdate, float from, float to, float time)
	{
		return Push(gameObject, time, e => callOnUpdate(from * (1f - e) + to * e));
	}

	public static LTDescr value(GameObject gameObject, Action<Vector2> callOnUpdate, Vector2 from, Vector2 to, float time)
	{
		return Push(gameObject, time, e => callOnUpdate(from * (1f - e) + to * e));
	}

	public static LTDescr value(GameObject gameObject, Action<Vector3> callOnUpdate, Vector3 from, Vector3 to, float time)
	{
		return Push(gameObject, time, e => callOnUpdate(from * (1f - e) + to * e));
	}

	public static LTDescr value(GameObject gameObject, Action<Color> callOnUpdate, Color from, Color to, float time)
	{
		return Push(gameObject, time, e => callOnUpdate(from * (1f - e) + to * e));
	}

	public static void cancel(GameObject gameObject)
	{
		tweens.RemoveAll(tween => tween.trans == gameObject);
	}
}
