/*
 * Easing curves that map progress t, normally 0 to 1, to eased progress, plus eased sampling of
 * Bezier curves. Ease(type) picks a static curve through a switch and wraps it in a Function
 * delegate. Ease(t, type) evaluates it once, and NewBezier takes any such delegate to reshape the
 * spacing of its samples along the curve.
 */
using System.Collections.Generic;
using UnityEngine;

namespace Lorrorio
{
	public class Interpolate
	{
		/// <summary>
		/// A curve takes progress t and returns eased progress; most curves give exactly 0 at t=0
		/// and 1 at t=1.
		/// </summary>
		public delegate float Function(float t);

		/// <summary>
		/// Unity serializes enum fields by their numbers, so changing these values changes what
		/// saved selections mean.
		/// </summary>
		public enum EaseType
		{
			Linear = 0,
			EaseInQuad = 1,
			EaseOutQuad = 2,
			EaseInOutQuad = 3,
			EaseInCubic = 4,
			EaseOutCubic = 5,
			EaseInOutCubic = 6,
			EaseInQuart = 7,
			EaseOutQuart = 8,
			EaseInOutQuart = 9,
			EaseInQuint = 10,
			EaseOutQuint = 11,
			EaseInOutQuint = 12,
			EaseInSine = 13,
			EaseOutSine = 14,
			EaseInOutSine = 15,
			EaseInExpo = 16,
			EaseOutExpo = 17,
			EaseInOutExpo = 18,
			EaseInCirc = 19,
			EaseOutCirc = 20,
			EaseInOutCirc = 21,
			EaseInBack = 22,
			EaseOutBack = 23,
			EaseInOutBack = 24,
			EaseInElastic = 25,
			EaseOutElastic = 26,
			EaseInOutElastic = 27,
			EaseInBounce = 28,
			EaseOutBounce = 29,
			EaseInOutBounce = 30
		}

		#region Ease Functions
		public static Interpolate.Function Ease(Interpolate.EaseType type)
		{
			// Stays null for an integer cast to a value the enum does not name, such as 31, so
			// invoking the result would then throw.
			Interpolate.Function function = null;
			switch (type) {
			case Interpolate.EaseType.Linear:
				function = new Interpolate.Function(Linear);
				break;
				
			case Interpolate.EaseType.EaseInQuad:
				function = new Interpolate.Function(EaseInQuad);
				break;
				
			case Interpolate.EaseType.EaseOutQuad:
				function = new Interpolate.Function(EaseOutQuad);
				break;
				
			case Interpolate.EaseType.EaseInOutQuad:
				function = new Interpolate.Function(EaseInOutQuad);
				break;
				
			case Interpolate.EaseType.EaseInCubic:
				function = new Interpolate.Function(EaseInCubic);
				break;
				
			case Interpolate.EaseType.EaseOutCubic:
				function = new Interpolate.Function(EaseOutCubic);
				break;
				
			case Interpolate.EaseType.EaseInOutCubic:
				function = new Interpolate.Function(EaseInOutCubic);
				break;
				
			case Interpolate.EaseType.EaseInQuart:
				function = new Interpolate.Function(EaseInQuart);
				break;
				
			case Interpolate.EaseType.EaseOutQuart:
				function = new Interpolate.Function(EaseOutQuart);
				break;
				
			case Interpolate.EaseType.EaseInOutQuart:
				function = new Interpolate.Function(EaseInOutQuart);
				break;
				
			case Interpolate.EaseType.EaseInQuint:
				function = new Interpolate.Function(EaseInQuint);
				break;
				
			case Interpolate.EaseType.EaseOutQuint:
				function = new Interpolate.Function(EaseOutQuint);
				break;
				
			case Interpolate.EaseType.EaseInOutQuint:
				function = new Interpolate.Function(EaseInOutQuint);
				break;
				
			case Interpolate.EaseType.EaseInSine:
				function = new Interpolate.Function(EaseInSine);
				break;
				
			case Interpolate.EaseType.EaseOutSine:
				function = new Interpolate.Function(EaseOutSine);
				break;
				
			case Interpolate.EaseType.EaseInOutSine:
				function = new Interpolate.Function(EaseInOutSine);
				break;
				
			case Interpolate.EaseType.EaseInExpo:
				function = new Interpolate.Function(EaseInExpo);
				break;
				
			case Interpolate.EaseType.EaseOutExpo:
				function = new Interpolate.Function(EaseOutExpo);
				break;
				
			case Interpolate.EaseType.EaseInOutExpo:
				function = new Interpolate.Function(EaseInOutExpo);
				break;
				
			case Interpolate.EaseType.EaseInCirc:
				function = new Interpolate.Function(EaseInCirc);
				break;
				
			case Interpolate.EaseType.EaseOutCirc:
				function = new Interpolate.Function(EaseOutCirc);
				break;
				
			case Interpolate.EaseType.EaseInOutCirc:
				function = new Interpolate.Function(EaseInOutCirc);
				break;
				
			case Interpolate.EaseType.EaseInBack:
				function = new Interpolate.Function(EaseInBack);
				break;
				
			case Interpolate.EaseType.EaseOutBack:
				function = new Interpolate.Function(EaseOutBack);
				break;
				
			case Interpolate.EaseType.EaseInOutBack:
				function = new Interpolate.Function(EaseInOutBack);
				break;
				
			case Interpolate.EaseType.EaseInElastic:
				function = new Interpolate.Function(EaseInElastic);
				break;
				
			case Interpolate.EaseType.EaseOutElastic:
				function = new Interpolate.Function(EaseOutElastic);
				break;
				
			case Interpolate.EaseType.EaseInOutElastic:
				function = new Interpolate.Function(EaseInOutElastic);
				break;
				
			case Interpolate.EaseType.EaseInBounce:
				function = new Interpolate.Function(EaseInBounce);
				break;
				
			case Interpolate.EaseType.EaseOutBounce:
				function = new Interpolate.Function(EaseOutBounce);
				break;
				
			case Interpolate.EaseType.EaseInOutBounce:
				function = new Interpolate.Function(EaseInOutBounce);
				break;
			}
			return function;
		}
		
		public static float Ease(float t, Interpolate.EaseType type)
		{
			// Builds a new delegate on every call; when evaluating each frame, keep the delegate
			// from Ease(type) instead.
			return Interpolate.Ease(type)(t);
		}
		
		private static float Linear(float t)
		{
			return t;
		}
		
		private static float EaseInQuad(float t)
		{
			return t * t;
		}
		
		private static float EaseOutQuad(float t)
		{
			// Equals 2t − t², so EaseOutQuad(0.5) = 0.75.
			return -1f * t * (t - 2f);
		}
		
		private static float EaseInOutQuad(float t)
		{
			// InOut curves scale t to 0..2, ease in over the first half and out over the second,
			// each half scaled by 0.5; e.g. t=0.25 gives 0.5·0.5² = 0.125, and t=0.75 becomes 0.5
			// after t-- and gives −0.5·(0.5·(−1.5) − 1) = 0.875.
			t *= 2f;
			if (t < 1)
				return 0.5f * t * t;

			t--;
			return -0.5f * (t * (t - 2) - 1);
		}
		
		private static float EaseInCubic(float t)
		{
			return t * t * t;
		}

		
		private static float EaseOutCubic(float t)
		{
			// Shifting t to t−1 runs the power curve from −1 to 0 so it ends flat at 1;
			// EaseOutCubic(0.5) = (−0.5)³ + 1 = 0.875.
			t--;
			return t * t * t + 1;
		}
		
		private static float EaseInOutCubic(float t)
		{
			t *= 2f;
			if (t < 1f)
				return 0.5f * t * t * t;

			// Moves t into −1..0 for the mirrored half; at t=0.5 the input becomes −1 and the
			// result 0.5·(−1 + 2) = 0.5, meeting the first half.
			t -= 2;
			return 0.5f * (t * t * t + 2);
		}
		
		private static float EaseInQuart(float t)
		{
			return t * t * t * t;
		}
		
		private static float EaseOutQuart(float t)
		{
			t--;
			return -1f * (t * t * t * t - 1);
		}
		
		private static float EaseInOutQuart(float t)
		{
			t *= 2f;
			if (t < 1f)
				return 0.5f * t * t * t * t;

			t -= 2;
			return -0.5f * (t * t * t * t - 2);
		}
		
		private static float EaseInQuint(float t)
		{
			return t * t * t * t * t;
		}
		
		private static float EaseOutQuint(float t)
		{
			t--;
			return t * t * t * t * t + 1;
		}
		
		private static float EaseInOutQuint(float t)
		{
			t *= 2f;
			if (t < 1f)
				return 0.5f * t * t * t * t * t;

			t -= 2;
			return 0.5f * (t * t * t * t * t + 2);
		}
		
		private static float EaseInSine(float t)
		{
			// 1 − cos(tπ/2) rises from 0 to 1 and is about 0.293 at t=0.5.
			return -1f * Mathf.Cos(t * (Mathf.PI / 2f)) + 1;
		}
		
		private static float EaseOutSine(float t)
		{
			return Mathf.Sin(t * (Mathf.PI / 2f));
		}
		
		private static float EaseInOutSine(float t)
		{
			// Half a cosine period; t=0.5 gives −0.5·(0 − 1) = 0.5.
			return -0.5f * (Mathf.Cos(Mathf.PI * t) - 1);
		}
		
		private static float EaseInExpo(float t)
		{
			// Does not reach exactly 0 at t=0: 2^−10 ≈ 0.00098; EaseOutExpo likewise stops at 1 −
			// 2^−10 for t=1.
			return Mathf.Pow(2, 10 * (t - 1));
		}
		
		private static float EaseOutExpo(float t)
		{
			return -Mathf.Pow(2, -10 * t) + 1;
		}
		
		private static float EaseInOutExpo(float t)
		{
			t *= 2f;
			if (t < 1f)
				return 0.5f * Mathf.Pow(2, 10 * (t - 1));

			t--;
			return 0.5f * (-Mathf.Pow(2, -10 * t) + 2);
		}
		
		private static float EaseInCirc(float t)
		{
			// Quarter circle; for t outside −1..1 the square root gets a negative argument and
			// returns NaN.
			return -1f * (Mathf.Sqrt(1 - t * t) - 1);
		}
		
		private static float EaseOutCirc(float t)
		{
			t--;
			return Mathf.Sqrt(1 - t * t);
		}
		
		private static float EaseInOutCirc(float t)
		{
			t *= 2f;
			if (t < 1f)
				return -0.5f * (Mathf.Sqrt(1 - t * t) - 1);

			t -= 2;
			return 0.5f * (Mathf.Sqrt(1 - t * t) + 1);
		}
		
		private static float EaseInBack(float t)
		{
			// t²((s+1)t − s) with s = 1.70158 dips below 0 before rising: EaseInBack(0.2) ≈
			// 0.04·(0.540 − 1.702) ≈ −0.046.
			return t * t * (2.70158f * t - 1.70158f);
		}

		
		private static float EaseOutBack(float t)
		{
			t--;
			return t * t * (2.70158f * t + 1.70158f) + 1;
		}
		
		private static float EaseInOutBack(float t)
		{
			t *= 2f;
			if (t < 1f)
				return 0.5f * (t * t * (3.5949095f * t - 2.5949095f));

			t -= 2;
			return 0.5f * (t * t * (3.5949095f * t + 2.5949095f) + 2);
		}
		
		private static float EaseInElastic(float t) 
		{
			t -= 1;
			// A rising sine with period 0.3 and phase 0.075, a quarter period; at t=1 the shifted
			// t is 0, the sine is sin(−π/2), and the result is exactly 1.
			return -1f * (Mathf.Pow(2, 10 * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f));
		}

		
		private static float EaseOutElastic(float t)
		{
			// At t=0 this gives 1·sin(−π/2) + 1 = 0, then it oscillates with a shrinking 2^−10t
			// amplitude toward 1.
			return Mathf.Pow(2, -10 * t) * Mathf.Sin((t - 0.075f) * (2f * Mathf.PI) / 0.3f) + 1;
		}
		
		private static float EaseInOutElastic(float t) 
		{
			t *= 2f;
			if (t < 1f) {
				t -= 1;
				// Period here is 0.3·1.5 = 0.45 with a quarter-period phase of 0.1125.
				return -0.5f * (Mathf.Pow(2, 10 * t) * Mathf.Sin((t - (0.3f * 1.5f / 4f)) * (2f * Mathf.PI) / (0.3f * 1.5f)));
			}
			
			t -= 1;
			return 0.5f * Mathf.Pow(2, -10 * t) * Mathf.Sin((t - (0.3f * 1.5f / 4f)) * (2f * Mathf.PI) / (0.3f * 1.5f)) + 1;
		}
		
		private static float EaseInBounce(float t)
		{
			// Reflects EaseOutBounce through the centre: f(t) = 1 − g(1 − t).
			return 1f - Interpolate.EaseOutBounce(1 - t);
		}
		
		private static float EaseOutBounce(float t) 
		{
			// Four parabolic arcs split at 4/11, 8/11 and 10/11, with 7.5625 = (11/4)², so the
			// first arc reaches 1 at t=4/11; each later arc starts and ends at 1 and dips at its
			// middle to 0.75, 0.9375 and 0.984375 in turn.
			if (t < 4f / 11f)
				return t * t * (7.5625f);

			if (t < 8f / 11f)
			{
				t -= 6f / 11f;
				return t * t * 7.5625f + 0.75f;
			}
			
			if (t < 10f / 11f)
			{
				t -= 9f / 11f;
				return t * t * 7.5625f + 0.9375f;
			}

			t -= 21f / 22f;
			return t * t * 7.5625f + 0.984375f;
		}
		
		private static float EaseInOutBounce(float t) 
		{
			t *= 2f;
			// The first half plays EaseInBounce scaled into 0..0.5, the second EaseOutBounce
			// raised into 0.5..1.
			if (t < 1f)
				return 0.5f * EaseInBounce(t);

			return 0.5f * Interpolate.EaseOutBounce(t - 1) + 0.5f;
		}

		#endregion
	
		/// <summary>
		/// The Bezier curve of the control points, sampled at slices + 1 points from the first
		/// control point to the last, with the progress eased.
		/// </summary>
		public static IEnumerable<Vector3> NewBezier(Interpolate.Function ease, Vector3[] points, int slices)
		{
			// A reused buffer: each sample copies the control points in and collapses them by
			// repeated lerps (de Casteljau), so points itself is never changed.
			Vector3[] work = new Vector3[points.Length];
			for (int i = 0; i <= slices; i++)
			{
				// slices must be positive: with 0 the single sample uses 0/0, which is NaN.
				float t = ease((float)i / slices);
				points.CopyTo(work, 0);
				// Each pass leaves one point fewer; with three points and t=0.5, the first pass
				// gives the two midpoints and the second gives their midpoint, the curve point.
				for (int n = work.Length - 1; n > 0; n--)
				{
					for (int k = 0; k < n; k++)
					{
						// Unclamped, so curves whose eased t leaves 0..1, such as Back or Elastic,
						// carry samples past the ends of the curve.
						work[k] = Vector3.LerpUnclamped(work[k], work[k + 1], t);
					}
				}
				// The results are produced lazily; Vector3 is a value type, so each yielded point
				// keeps its value after work is overwritten. An empty points array makes this
				// index throw.
				yield return work[0];
			}
		}
	}
}
