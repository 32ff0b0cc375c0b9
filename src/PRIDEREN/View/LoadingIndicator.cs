/*
 * Shows a status label and a spinner image that turns every frame while spinning is on, and
 * spinning starts by itself in Start.
 */
using UnityEngine;
using UnityEngine.UI;

namespace PRIDEREN.View
{
    public class LoadingIndicator : MonoBehaviour
    {
        [SerializeField]
        private Text _text;
        [SerializeField]
        private Image _spinner;
        private bool _spinning = false;
        [SerializeField]
        private float _speed = 1f;

        public Text Text
        {
            get
            {
                return _text;
            }
        }

        private void Start()
        {
            SetSpinning(true);
        }

        private void Update()
        {
            if (_spinning && null != _spinner)
            {
                // Turns about Z by _speed full revolutions per second of scaled time, so 0.5 gives
                // 180 degrees a second and a timeScale of 0 freezes it.
                _spinner.transform.Rotate(new Vector3(0f, 0f, _speed * 360f * Time.deltaTime));
            }
        }

        public void SetSpinning(bool flag)
        {
            _spinning = flag;
        }

        public void SetText(string text)
        {
            if (null != _text)
            {
                _text.text = text;
            }
        }
    }
}
