/*
 * Defines one entry of a tween group plus a thin adapter over the LeanTween library.
 * TweenParameter is serialisable, so the Unity inspector can edit its data, target, delay, start
 * and destination sources, sequence id and the reverse flag behind Reversed. LeanTweenWrapper
 * chooses a LeanTween.value overload by testing the setter's delegate type at run time and
 * converting from and to into the matching value type.
 */
using System;
using UnityEngine;

namespace Lorrorio.Tween
{
    [Serializable]
    public class TweenParameter
    {
        public TweenData data;
        /// <summary>
        /// Null means the group's own transform wherever TweenGroup reads this field.
        /// </summary>
        public Transform target;
        /// <summary>
        /// Seconds after the start of this entry's sequence.
        /// </summary>
        public float delay = 0;
        public bool startFromCurrentValue = false;
        public Transform startTarget = null;
        public Transform destinationTarget = null;
        /// <summary>
        /// Entries sharing an id form one sequence. Ids only set the order, so they need not be
        /// contiguous.
        /// </summary>
        public int sequenceId = 0;

        /// <summary>
        /// SerializeField keeps the private flag saved and editable in the inspector while code
        /// goes through Reversed.
        /// </summary>
        [SerializeField]
        private bool _reverse = false;

        public bool Reversed
        {
            get
            {
                return _reverse;
            }
            set
            {
                _reverse = value;

            }
        }
    }

    public class LeanTweenWrapper
    {
        /// <summary>
        /// Only Vector2, Vector3, float and Color setters start a tween; for any other T, tween
        /// stays null and nothing plays, without an error.
        /// </summary>
        public static void TweenValue<T>(Transform target, System.Action<T> setter, T from, T to, TweenData data, System.Action<T> end = null)
        {
            LTDescr tween = null;

            if (setter is System.Action<Vector2>)
            {
                tween = LeanTween.value(target.gameObject, (System.Action<Vector2>)Convert.ChangeType(setter, typeof(System.Action<Vector2>)), (Vector2)Convert.ChangeType(from, typeof(Vector2)), (Vector2)Convert.ChangeType(to, typeof(Vector2)), data.duration).setUseEstimatedTime(data.ignoreTimescale);
            }
            else if (setter is System.Action<Vector3>)
            {
                tween = LeanTween.value(target.gameObject, (System.Action<Vector3>)Convert.ChangeType(setter, typeof(System.Action<Vector3>)), (Vector3)Convert.ChangeType(from, typeof(Vector3)), (Vector3)Convert.ChangeType(to, typeof(Vector3)), data.duration).setUseEstimatedTime(data.ignoreTimescale);
            }
            else if (setter is System.Action<float>)
            {
                tween = LeanTween.value(target.gameObject, (System.Action<float>)Convert.ChangeType(setter, typeof(System.Action<float>)), (float)Convert.ChangeType(from, typeof(float)), (float)Convert.ChangeType(to, typeof(float)), data.duration).setUseEstimatedTime(data.ignoreTimescale);
            }
            else if (setter is System.Action<Color>)
            {
                tween = LeanTween.value(target.gameObject, (System.Action<Color>)Convert.ChangeType(setter, typeof(System.Action<Color>)), (Color)Convert.ChangeType(from, typeof(Color)), (Color)Convert.ChangeType(to, typeof(Color)), data.duration).setUseEstimatedTime(data.ignoreTimescale);
            }

            // EaseType is cast straight to LeanTweenType, so the two enums have to share numeric
            // values. For animationCurve, the curve is assigned before setEase is called.
            if (tween != null && data != null && data.ease != EaseType.none)
            {
                if (data.ease == EaseType.animationCurve)
                {
                    tween.animationCurve = data.animationCurve;
                }
                tween.setEase((LeanTweenType)(data.ease));
            }
        }

        /// <summary>
        /// This overload handles only Vector2 and float and sets no ease or time-scale option.
        /// </summary>
        public static void TweenValue<T>(Transform target, System.Action<T> setter, T from, T to, float duration)
        {
            if (setter is System.Action<Vector2>)
            {
                LeanTween.value(target.gameObject, (System.Action<Vector2>)Convert.ChangeType(setter, typeof(System.Action<Vector2>)), (Vector2)Convert.ChangeType(from, typeof(Vector2)), (Vector2)Convert.ChangeType(to, typeof(Vector2)), duration);
            }
            else if (setter is System.Action<float>)
            {
                LeanTween.value(target.gameObject, (System.Action<float>)Convert.ChangeType(setter, typeof(System.Action<float>)), (float)Convert.ChangeType(from, typeof(float)), (float)Convert.ChangeType(to, typeof(float)), duration);
            }
        }

        /// <summary>
        /// Cancels every LeanTween tween on the target's GameObject, not only those started through
        /// this wrapper.
        /// </summary>
        public static void Cancel(Transform target)
        {
            LeanTween.cancel(target.gameObject);
        }
    }

}
