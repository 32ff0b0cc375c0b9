using Lorrorio.Core;
using Lorrorio.Tween;
using UnityEngine;

namespace Lorrorio.UI
{
    /// <summary>
    /// Feeds the carousel's normalized value for this item, optionally inverted as 1 - value, into
    /// a tween group's time; outside play mode the group is initialised before every update.
    /// </summary>
    public class UICarouselElement : MonoBehaviour
    {
        [SerializeField] private bool _invertValue;

        [SerializeField] private TweenGroup _tweenGroup;

        public void UpdateNormalizedPosition(float normalizedValue)
        {
            if (_tweenGroup == null)
            {
                return;
            }

            var value = normalizedValue;
            if (_invertValue)
            {
                value = 1 - value;
            }

            if (!Application.isPlaying)
            {
                _tweenGroup.Init(true);
            }

            _tweenGroup.UpdateTime(value);
        }
    }
}
