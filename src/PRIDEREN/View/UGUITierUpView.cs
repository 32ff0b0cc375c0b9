/*
 * Animates a tier-up gauge for one mana colour. Start hides and empties all five gauges. SetColor
 * shows and selects one gauge; it must run before SetTierIndex or AnimateJauge, because both use
 * the selected gauge. AnimateJauge starts a fill in Update that rises from 0 to 1 over
 * _jaugeAnimTime seconds. When the fill ends, a blast spawns and the gauge shows the next tier and
 * empties again. OnClose sends Exit only while no fill is running.
 */
using Lorrorio.Core.Extensions;
using PRIDEREN.Data;
using PRIDEREN.Events;
using PRIDEREN.Model;
using UnityEngine;

namespace PRIDEREN.View
{
    public class UGUITierUpView : MonoBehaviour
    {
        [SerializeField]
        private TierUpEventDispatcher _eventDispatcher;
        [SerializeField]
        private TierUpJaugeView _redJauge;
        [SerializeField]
        private TierUpJaugeView _blueJauge;
        [SerializeField]
        private TierUpJaugeView _greenJauge;
        [SerializeField]
        private TierUpJaugeView _blackJauge;
        [SerializeField]
        private TierUpJaugeView _whiteJauge;
        [SerializeField]
        private RectTransform _blastTierUpContainer;
        [SerializeField]
        private GameObject _blastTierUpPrefab;

        /// <summary>
        /// Length of one full fill in seconds; with 2, the slider reaches full after two seconds.
        /// </summary>
        [SerializeField]
        private float _jaugeAnimTime = 2;
        private bool _isAnimatingJauge;
        /// <summary>
        /// Stays null until SetColor receives one of the five handled colours; any other colour
        /// leaves it unchanged.
        /// </summary>
        private TierUpJaugeView _currentJauge;

        /// <summary>
        /// Accumulates frame time during a fill and is clamped to _jaugeAnimTime when the fill
        /// completes.
        /// </summary>
        private float _currentLerpTime;
        /// <summary>
        /// Tier shown when the fill starts; it is incremented at the end so the gauge then shows
        /// the following tier.
        /// </summary>
        private int _tierAtAnimBegin;

        public void Start()
        {
            _redJauge.gameObject.SetActive(false);
            _redJauge.SetSliderValue(0);

            _blueJauge.gameObject.SetActive(false);
            _blueJauge.SetSliderValue(0);

            _greenJauge.gameObject.SetActive(false);
            _greenJauge.SetSliderValue(0);

            _blackJauge.gameObject.SetActive(false);
            _blackJauge.SetSliderValue(0);

            _whiteJauge.gameObject.SetActive(false);
            _whiteJauge.SetSliderValue(0);
        }


        /// <summary>
        /// Activates the chosen gauge without hiding any gauge shown earlier.
        /// </summary>
        public void SetColor(ManaColor color)
        {
            switch (color)
            {
                case ManaColor.Red:
                    _redJauge.gameObject.SetActive(true);
                    _currentJauge = _redJauge;
                    break;
                case ManaColor.Blue:
                    _blueJauge.gameObject.SetActive(true);
                    _currentJauge = _blueJauge;
                    break;
                case ManaColor.Green:
                    _greenJauge.gameObject.SetActive(true);
                    _currentJauge = _greenJauge;
                    break;
                case ManaColor.Black:
                    _blackJauge.gameObject.SetActive(true);
                    _currentJauge = _blackJauge;
                    break;
                case ManaColor.White:
                    _whiteJauge.gameObject.SetActive(true);
                    _currentJauge = _whiteJauge;
                    break;
            }
        }

        public void Update()
        {
            if(_isAnimatingJauge)
            {
                _currentLerpTime += Time.deltaTime;
                // With a duration of 2, the first frame whose total passes 2 seconds takes this
                // branch instead of setting a slider value.
                if(_currentLerpTime > _jaugeAnimTime)
                {
                    _currentLerpTime = _jaugeAnimTime;
                    _isAnimatingJauge = false;

                    GameObject blastTierUp = Instantiate(_blastTierUpPrefab);
                    blastTierUp.transform.SetParent(_blastTierUpContainer.transform.parent, false);
                    blastTierUp.transform.localPosition = _blastTierUpContainer.transform.localPosition;

                    // Pre-increment: if the tier was 3, image 4 is shown and 4 is stored for any
                    // later fill.
                    _currentJauge.SetTierImage(++_tierAtAnimBegin);
                    _currentJauge.SetSliderValue(0);
                }
                else
                {
                    // For example, 0.5 s into a 2 s fill gives 0.25, which Lerp(0, 1, t) passes
                    // through unchanged as the slider value.
                    float currentLerpPercentage = _currentLerpTime / _jaugeAnimTime;
                    float sliderValue = Mathf.Lerp(0, 1, currentLerpPercentage);
                    _currentJauge.SetSliderValue(sliderValue);
                }
            }
        }

        public void SetTierIndex(int index)
        {
            _tierAtAnimBegin = index;
            _currentJauge.SetTierImage(index);
        }

        public void AnimateJauge()
        {
            _isAnimatingJauge = true;
        }

        /// <summary>
        /// Closing is ignored mid-fill, so Exit waits until the tier change has been shown.
        /// </summary>
        public void OnClose()
        {
            if (!_isAnimatingJauge)
            {
                _eventDispatcher.TriggerEvent(TierUpEvent.Exit);
            }
        }
    }
}
