/*
 * Serializable asset holding one tween's settings: which property to animate, start and end values
 * for each kind of value, and easing and timing. Tween reads only the From/To pair that matches
 * propertyType, and CopyValue clones a setup, optionally reversed.
 */
using System;
using UnityEngine;

namespace Lorrorio.Tween
{
	[Serializable]
	public class TweenData : ScriptableObject
	{
		[SerializeField]
		public AnimationCurve animationCurve;
		[Tooltip ("Warning : make sur the start and end key are at value 0")]
		[SerializeField]
		public AnimationCurve motionCurve;
		[SerializeField]
		public float amplitude;

		[SerializeField]
		public PropertyType propertyType;

		[Tooltip ("TODO : works only for alpha")]
		[SerializeField]
		public bool recursive;

		[SerializeField]
		public bool additive;

		[SerializeField]
		public Color FromColor;
		[SerializeField]
		public Color ToColor;
		[SerializeField]
		public float FromFloat;
		[SerializeField]
		public float ToFloat;
		[SerializeField]
		public Vector3 FromVector3;
		[SerializeField]
		public Vector3 ToVector3;
		/// <summary>
		/// Single flag for enable tweens, used as the value to set rather than as a from/to pair.
		/// </summary>
		[SerializeField]
		public bool boolean;

		[SerializeField]
		public bool ignoreTimescale;

		[SerializeField]
		public float duration = 1;
		[SerializeField]
		public EaseType ease = EaseType.linear;

		/// <summary>
		/// Copies every field. When reversed is set, each From/To pair is swapped and boolean is
		/// negated, so alpha From 0 To 1 with boolean true becomes From 1 To 0 with false. Curves
		/// are shared by reference, not duplicated.
		/// </summary>
		public void CopyValue (TweenData tweenData, bool reversed = false)
		{
			this.duration = tweenData.duration;
			this.ease = tweenData.ease;
			this.animationCurve = tweenData.animationCurve;
			this.propertyType = tweenData.propertyType;
			this.motionCurve = tweenData.motionCurve;
			this.amplitude = tweenData.amplitude;
			this.additive = tweenData.additive;
			this.recursive = tweenData.recursive;
			this.ignoreTimescale = tweenData.ignoreTimescale;
			this.FromColor = reversed ? tweenData.ToColor : tweenData.FromColor;
			this.ToColor = reversed ? tweenData.FromColor : tweenData.ToColor;
			this.FromFloat = reversed ? tweenData.ToFloat : tweenData.FromFloat;
			this.ToFloat = reversed ? tweenData.FromFloat : tweenData.ToFloat;
			this.FromVector3 = reversed ? tweenData.ToVector3 : tweenData.FromVector3;
			this.ToVector3 = reversed ? tweenData.FromVector3 : tweenData.ToVector3;
			this.boolean = reversed ? !tweenData.boolean : tweenData.boolean;
		}

	}
}
