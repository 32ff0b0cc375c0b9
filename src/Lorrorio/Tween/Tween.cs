/*
 * Drives property animations on a Transform from TweenData settings. A backend chosen once at type
 * load handles PlayTween by passing LeanTweenWrapper a setter bound to a TweenInstance for the
 * selected property. Enable changes and motion curves instead run as Task objects built from
 * iterator methods. SetStartValue and SetToValue capture the target's current value into a fresh
 * TweenData copy, and UpdateTime samples a tween by hand at a normalized time. Motion-curve tasks
 * are kept per target in a shared static dictionary so that Cancel can stop them together with the
 * backend's tweens.
 */
using UnityEngine;
using System.Collections;
using System;
using System.Collections.Generic;

using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.Tween
{
	public class Tween
	{
		/// <summary>
		/// Names accepted from the build setting. With None, no dispatch switch below has a
		/// matching case, so play, value and backend cancel calls do nothing.
		/// </summary>
		public enum TweenLib
		{
			None,
			LeanTween
		};

		/// <summary>
		/// Set once by the static constructor and read by every dispatch switch.
		/// </summary>
		private static readonly TweenLib _tweenLib;
		/// <summary>
		/// Holds motion-curve tasks per target. Only PlayTween fills it and only Cancel empties it;
		/// Cancel clears a target's list but keeps its key.
		/// </summary>
		private static Dictionary<Transform, List<Task>> _task = new Dictionary<Transform, List<Task>>();
		static Tween ()
		{
			// Enum.Parse needs the build string to match a member name exactly, case included.
			// Otherwise it throws, type initialization fails, and every later use of Tween throws
			// TypeInitializationException.
			_tweenLib = (TweenLib)Enum.Parse (typeof(TweenLib), BuildInfo.AppTweenLibId);
		}

		/// <summary>
		/// Returns a new TweenData holding the caller's settings, with the target's current value
		/// stored as the start; the passed tweenData is only read. For example, alpha data with
		/// From 0 and To 1, on a target whose alpha is 0.4, yields From 0.4 and To 1.
		/// </summary>
		public static TweenData SetStartValue (Transform target, TweenData tweenData)
		{
			TweenData _tweenData = TweenData.CreateInstance<TweenData> ();
			_tweenData.CopyValue (tweenData);
			// The reader is built from the original data, while the copy is what receives the
			// value.
			TweenInstance _tweenInstance = new TweenInstance (target, tweenData);

			switch (tweenData.propertyType)
			{
			case PropertyType.color:
				_tweenData.FromColor = _tweenInstance.GetColor ();
				break;
			case PropertyType.alpha:
				_tweenData.FromFloat = _tweenInstance.GetAlpha ();
				break;
			case PropertyType.layoutMinHeight:
				_tweenData.FromFloat = _tweenInstance.GetLayoutMinHeight ();
				break;
			case PropertyType.layoutMinWidth:
				_tweenData.FromFloat = _tweenInstance.GetLayoutMinWidth ();
				break;
			case PropertyType.layoutPreferedHeight:
				_tweenData.FromFloat = _tweenInstance.GetLayoutPreferredHeight ();
				break;
			case PropertyType.localScale:
				_tweenData.FromVector3 = _tweenInstance.GetScale ();
				break;
			// motionCurve captures local position because both the motion-curve coroutine and
			// UpdateTime write localPosition.
			case PropertyType.localPosition:
			case PropertyType.motionCurve:
				_tweenData.FromVector3 = _tweenInstance.GetLocalPosition ();
				break;
			case PropertyType.position:
				_tweenData.FromVector3 = _tweenInstance.GetPosition ();
				break;
			case PropertyType.localRotation:
				_tweenData.FromVector3 = _tweenInstance.GetLocalRotation ();
				break;
			// Enable has only one boolean field, so both the start capture and the end capture
			// write to it.
			case PropertyType.enable:
				_tweenData.boolean = _tweenInstance.GetEnabled ();
				break;
			case PropertyType.anchorMax:
				_tweenData.FromVector3 = _tweenInstance.GetAnchorMax ();
				break;
			case PropertyType.anchorMin:
				_tweenData.FromVector3 = _tweenInstance.GetAnchorMin ();
				break;
			case PropertyType.sizeDelta:
				_tweenData.FromVector3 = _tweenInstance.GetSizeDelta ();
				break;
			case PropertyType.anchoredPosition:
				// Cast directly rather than going through TweenInstance, so a target that is not a
				// RectTransform throws InvalidCastException.
				_tweenData.FromVector3 = ((RectTransform)target).anchoredPosition;
				break;
			case PropertyType.offsetMax:
				_tweenData.FromVector3 = _tweenInstance.GetOffsetMax ();
				break;
			case PropertyType.offsetMin:
				_tweenData.FromVector3 = _tweenInstance.GetOffsetMin ();
				break;
			// Property types not listed keep the From values copied from tweenData.
			default:
				break;
			}
			return _tweenData;
		}
		/// <summary>
		/// Mirrors SetStartValue, but writes the target's current value into the To fields of a
		/// fresh copy.
		/// </summary>
		public static TweenData SetToValue (Transform target, TweenData tweenData)
		{
			TweenData _tweenData = TweenData.CreateInstance<TweenData> ();
			_tweenData.CopyValue (tweenData);
			TweenInstance _tweenInstance = new TweenInstance (target, tweenData);

			switch (tweenData.propertyType)
			{
			case PropertyType.color:
				_tweenData.ToColor = _tweenInstance.GetColor ();
				break;
			case PropertyType.alpha:
				_tweenData.ToFloat = _tweenInstance.GetAlpha ();
				break;
			case PropertyType.layoutMinHeight:
				_tweenData.ToFloat = _tweenInstance.GetLayoutMinHeight ();
				break;
			case PropertyType.layoutMinWidth:
				_tweenData.ToFloat = _tweenInstance.GetLayoutMinWidth ();
				break;
			case PropertyType.layoutPreferedHeight:
				_tweenData.ToFloat = _tweenInstance.GetLayoutPreferredHeight ();
				break;
			case PropertyType.localScale:
				_tweenData.ToVector3 = _tweenInstance.GetScale ();
				break;
			case PropertyType.localPosition:
			case PropertyType.motionCurve:
				_tweenData.ToVector3 = _tweenInstance.GetLocalPosition ();
				break;
			case PropertyType.position:
				_tweenData.ToVector3 = _tweenInstance.GetPosition ();
				break;
			case PropertyType.localRotation:
				_tweenData.ToVector3 = _tweenInstance.GetLocalRotation ();
				break;
			case PropertyType.enable:
				_tweenData.boolean = _tweenInstance.GetEnabled ();
				break;
			case PropertyType.anchorMax:
				_tweenData.ToVector3 = _tweenInstance.GetAnchorMax ();
				break;
			case PropertyType.anchorMin:
				_tweenData.ToVector3 = _tweenInstance.GetAnchorMin ();
				break;
			case PropertyType.sizeDelta:
				_tweenData.ToVector3 = _tweenInstance.GetSizeDelta ();
				break;
			case PropertyType.anchoredPosition:
				_tweenData.ToVector3 = ((RectTransform)target).anchoredPosition;
				break;
			case PropertyType.offsetMax:
				_tweenData.ToVector3 = _tweenInstance.GetOffsetMax ();
				break;
			case PropertyType.offsetMin:
				_tweenData.ToVector3 = _tweenInstance.GetOffsetMin ();
				break;
			default:
				break;
			}
			return _tweenData;
		}

		/// <summary>
		/// Applies the tween at a normalized time supplied by the caller instead of letting a
		/// backend animate it. It works the same whatever backend is selected.
		/// </summary>
		public static void UpdateTime (Transform target, TweenData tweenData, float time)
		{
			float value = 0;
			// Maps time to an interpolation value: an animation curve is evaluated at time, and
			// linear easing uses time unchanged. A time of exactly 1 also passes through for any
			// ease, so the end state can always be applied. For example, easeOut at 0.5 logs the
			// warning and changes nothing, while easeOut at 1 sets the final value.
			if (tweenData.ease == EaseType.animationCurve)
			{
				value = tweenData.animationCurve.Evaluate (time);
			}
			else if (time == 1f || tweenData.ease == EaseType.linear)
			{
				value = time;
			}
			else
			{
				Debug.LogWarning ("Tween Manual Update Time works only with animation curve easing.");
				return;
			}

			TweenInstance _tweenInstance = new TweenInstance (target, tweenData);

			switch (tweenData.propertyType)
			{
			case PropertyType.color:
				// Color.Lerp, Mathf.Lerp and Vector3.Lerp clamp value to 0..1, so a curve that
				// overshoots holds at the From or To value.
				Color color = Color.Lerp (tweenData.FromColor, tweenData.ToColor, value);
				_tweenInstance.SetColor (color);
				break;
			case PropertyType.alpha:
				float alpha = Mathf.Lerp (tweenData.FromFloat, tweenData.ToFloat, value);
				if (tweenData.recursive)
				{
					_tweenInstance.SetAlphaRecursive (alpha);
				}
				else
				{
					_tweenInstance.SetAlpha (alpha);
				}
				break;
			case PropertyType.layoutMinHeight:
				float layoutMinHeight = Mathf.Lerp (tweenData.FromFloat, tweenData.ToFloat, value);
				_tweenInstance.SetLayoutMinHeight (layoutMinHeight);
				break;
			case PropertyType.layoutMinWidth:
				float layoutMinWidth = Mathf.Lerp (tweenData.FromFloat, tweenData.ToFloat, value);
				_tweenInstance.SetLayoutMinWidth (layoutMinWidth);
				break;
			case PropertyType.layoutPreferedHeight:
				float prefHeight = Mathf.Lerp (tweenData.FromFloat, tweenData.ToFloat, value);
				_tweenInstance.SetLayoutPreferredHeight (prefHeight);
				break;
			case PropertyType.localScale:
				Vector3 scale = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetScale (scale);
				break;
			case PropertyType.localPosition:
				Vector3 localPos = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetLocalPosition (localPos);
				break;
			case PropertyType.position:
				Vector3 pos = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetPosition (pos);
				break;
			case PropertyType.localRotation:
				// The angles are lerped per component, so going from z 350 to z 10 passes through
				// 180 rather than through 0.
				Vector3 rotation = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetLocalRotation (rotation);
				break;
			case PropertyType.anchorMax:
				Vector3 anchMax = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetAnchorMax (anchMax);
				break;
			case PropertyType.anchorMin:
				Vector3 anchMin = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetAnchorMin (anchMin);
				break;
			case PropertyType.sizeDelta:
				Vector3 sizeDelta = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetSizeDelta (sizeDelta);
				break;
			case PropertyType.anchoredPosition:
				Vector3 anchoredPosition = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetAnchoredPosition (anchoredPosition);
				break;
			case PropertyType.offsetMax:
				Vector3 offsetMax = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetOffsetMax (offsetMax);
				break;
			case PropertyType.offsetMin:
				Vector3 offsetMin = Vector3.Lerp (tweenData.FromVector3, tweenData.ToVector3, value);
				_tweenInstance.SetOffsetMin (offsetMin);
				break;
			// Unlike localPosition, the position here comes from the curve helper, which adds a
			// sideways offset to the straight From-To line.
			case PropertyType.motionCurve:
				Vector3 _motionCurvePosition = MotionCurve (tweenData.motionCurve, tweenData.FromVector3, tweenData.ToVector3, tweenData.amplitude, value);
				_tweenInstance.SetLocalPosition (_motionCurvePosition);
				break;
			default:
				break;
			}
		}

		/// <summary>
		/// Starts an animation on the selected backend. Each setter is a method group bound to one
		/// TweenInstance, and the backend calls it with every interpolated value.
		/// </summary>
		public static void PlayTween (Transform target, TweenData tweenData)
		{
			TweenInstance _tweenInstance = new TweenInstance (target, tweenData);

			// Only LeanTween has a case; with None the call returns without doing anything.
			switch (_tweenLib)
			{
				case TweenLib.LeanTween:
					switch (tweenData.propertyType)
					{
					case PropertyType.color:
						LeanTweenWrapper.TweenValue<Color> (
							target,
							_tweenInstance.SetColor,
							tweenData.FromColor,
							tweenData.ToColor,
							tweenData);
						break;
					case PropertyType.alpha:
						if (tweenData.recursive)
						{
							LeanTweenWrapper.TweenValue<float> (
								target,
								_tweenInstance.SetAlphaRecursive,
								tweenData.FromFloat,
								tweenData.ToFloat,
								tweenData);
						}
						else
						{
							LeanTweenWrapper.TweenValue<float> (
								target,
								_tweenInstance.SetAlpha,
								tweenData.FromFloat,
								tweenData.ToFloat,
								tweenData);
						}
						break;
					case PropertyType.layoutMinHeight:
						LeanTweenWrapper.TweenValue<float> (
							target,
							_tweenInstance.SetLayoutMinHeight,
							tweenData.FromFloat,
							tweenData.ToFloat,
							tweenData);
						break;
					case PropertyType.layoutMinWidth:
						LeanTweenWrapper.TweenValue<float> (
							target,
							_tweenInstance.SetLayoutMinWidth,
							tweenData.FromFloat,
							tweenData.ToFloat,
							tweenData);
						break;
					case PropertyType.layoutPreferedHeight:
						LeanTweenWrapper.TweenValue<float> (
							target,
							_tweenInstance.SetLayoutPreferredHeight,
							tweenData.FromFloat,
							tweenData.ToFloat,
							tweenData);
						break;
					case PropertyType.localScale:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetScale,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.localPosition:
						// Additive mode ignores the absolute From and To and moves by their
						// difference, starting from where the target is now. For example, at local
						// position (5,0,0) with From (0,0,0) and To (2,1,0), the tween runs from
						// (5,0,0) to (7,1,0).
						if (tweenData.additive)
						{
							Vector3 source = target.localPosition;
							Vector3 diff = tweenData.ToVector3 - tweenData.FromVector3;
							Vector3 result = source + diff;

							LeanTweenWrapper.TweenValue<Vector3> (
								target,
								_tweenInstance.SetLocalPosition,
								source,
								result,
								tweenData);
						}
						else
						{
							LeanTweenWrapper.TweenValue<Vector3> (
								target,
								_tweenInstance.SetLocalPosition,
								tweenData.FromVector3,
								tweenData.ToVector3,
								tweenData);
						}
						break;
					case PropertyType.position:
						// Applies the same relative offset as localPosition, but reads and writes
						// world position.
						if (tweenData.additive)
						{
							Vector3 sourcePos = target.position;
							Vector3 diffPos = tweenData.ToVector3 - tweenData.FromVector3;
							Vector3 resultPos = sourcePos + diffPos;

							LeanTweenWrapper.TweenValue<Vector3> (
								target,
								_tweenInstance.SetPosition,
								sourcePos,
								resultPos,
								tweenData);
						}
						else
						{
							LeanTweenWrapper.TweenValue<Vector3> (
								target,
								_tweenInstance.SetPosition,
								tweenData.FromVector3,
								tweenData.ToVector3,
								tweenData);
						}
						break;
					case PropertyType.localRotation:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetLocalRotation,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.enable:
						// Not handed to LeanTween: a Task built from the iterator sets the flag
						// once after duration, with no interpolation. Unlike motion-curve tasks,
						// it is not stored in _task.
						new Task (SetBooleanAfterDuration (_tweenInstance.SetEnabled, tweenData.boolean, tweenData.duration), true);
						break;
					case PropertyType.anchorMax:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetAnchorMax,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.anchorMin:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetAnchorMin,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.sizeDelta:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetSizeDelta,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.anchoredPosition:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetAnchoredPosition,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.motionCurve:
						// Creates the per-target list on first use. Each play appends a task, so
						// repeated plays on one target accumulate until Cancel.
						if (!_task.ContainsKey (target))
							_task.Add (target, new List<Task> ());
						_task[target].Add (new Task (MotionCurve (tweenData, target, tweenData.FromVector3, tweenData.ToVector3), true));
						break;
					case PropertyType.offsetMax:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetOffsetMax,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					case PropertyType.offsetMin:
						LeanTweenWrapper.TweenValue<Vector3> (
							target,
							_tweenInstance.SetOffsetMin,
							tweenData.FromVector3,
							tweenData.ToVector3,
							tweenData);
						break;
					default:
						break;
					}
					break;
			}
		}

		/// <summary>
		/// Forwards any setter to the backend, using the settings in data; the wrapper's last
		/// argument is passed as null.
		/// </summary>
		public static void TweenValue<T> (Transform target, Action<T> setter, T from, T to, TweenData data)
		{
			switch (_tweenLib)
			{
				case TweenLib.LeanTween:
					LeanTweenWrapper.TweenValue (target, setter, from, to, data, null);
					break;
			}
		}

		/// <summary>
		/// Overload that takes only a duration, for callers that have no TweenData.
		/// </summary>
		public static void TweenValue<T> (Transform target, Action<T> setter, T from, T to, float duration)
		{
			switch (_tweenLib)
			{
				case TweenLib.LeanTween:
					LeanTweenWrapper.TweenValue (target, setter, from, to, duration);
					break;
			}
		}

		/// <summary>
		/// WaitForSeconds counts scaled game time, so with a Time.timeScale of 0.5 the wait
		/// doubles.
		/// </summary>
		private static IEnumerator SetBooleanAfterDuration (Action<bool> setter, bool boolean, float duration)
		{
			yield return new WaitForSeconds (duration);
			setter (boolean);
		}

		/// <summary>
		/// Stops this target's motion-curve tasks first, then asks the backend to cancel its tweens
		/// for the same target. A target that was never played still reaches the backend call.
		/// </summary>
		public static void Cancel (Transform target)
		{
			if (_task.ContainsKey (target))
			{
				for (int i = 0; i < _task[target].Count; i++)
				{
					_task[target][i].Stop();
				}
				_task[target].Clear();
			}

			switch (_tweenLib)
			{
				case TweenLib.LeanTween:
					LeanTweenWrapper.Cancel (target);
					break;
			}

		}

		/// <summary>
		/// Moves the target frame by frame: each frame advances elapsed time by Time.deltaTime,
		/// eases the normalized progress and writes localPosition directly, without going through
		/// TweenInstance.
		/// </summary>
		private static IEnumerator MotionCurve (TweenData data, Transform target, Vector3 FromVector3, Vector3 ToVector3)
		{
		
			Interpolate.Function ease = null;
			if (data.ease != EaseType.animationCurve)
			{
				// EaseType member n maps to Interpolate.EaseType member n-1, so reordering either
				// enum changes which ease is used.
				ease = Interpolate.Ease ((Interpolate.EaseType)(data.ease - 1));
			}
		
			float v = 0;
			float time = 0;
			// A duration of 0 or less skips the loop and moves nothing. The last sample can pass
			// 1: with duration 1 and steps of 0.3, the samples are 0.3, 0.6, 0.9 and 1.2.
			while (time < data.duration)
			{
				time += Time.deltaTime;
			
				if (data.ease == EaseType.animationCurve)
				{
					v = data.animationCurve.Evaluate (time / data.duration);
				}
				else
				{
				v = ease (time / data.duration);
				}
				target.localPosition = MotionCurve (data.motionCurve, FromVector3, ToVector3, data.amplitude, v);
				// Yields one frame between steps.
				yield return 0;
			}
		}

		/// <summary>
		/// Places a point at progress time along the straight From-To line, then pushes it sideways
		/// by the curve value times amplitude.
		/// </summary>
		private static Vector3 MotionCurve (AnimationCurve curve, Vector3 FromVector3, Vector3 ToVector3, float amplitude, float time)
		{
			Vector3 direction = ToVector3 - FromVector3;
			// Crossing with world forward gives the normal in the XY plane. If direction is zero
			// or parallel to forward, the result is zero and no offset is added.
			Vector3 perpendicular = Vector3.Cross (direction, Vector3.forward).normalized;
			// The time of the curve's last key sets its length, so the curve is sampled across its
			// own time range; the curve needs at least one key.
			float duration = curve.keys [curve.keys.Length - 1].time;
			float speed = direction.magnitude / duration;

			float up = curve.Evaluate (duration * time) * amplitude;
			Vector3 translation = perpendicular * up;

			// Speed times duration times time equals distance times time, so the base point is
			// From plus direction times time. Example: From (0,0,0), To (10,0,0), last key at 2,
			// time 0.5, curve value 0.5 at 1 and amplitude 4. The perpendicular is (0,-1,0), which
			// gives (5,-2,0).
			Vector3 position = FromVector3 + (speed * (duration * time) * direction.normalized) + translation;
			return position;
		}
	}
}
