/*
 * Unity component that shows a localized string in the Text component on the same object, looked
 * up through Localization.GetString and optionally upper-cased. Start applies the serialized key
 * unless SetTextKey has already run, and Init captures the Text component before either path uses
 * it. FormatText reuses the last looked-up string as a string.Format pattern.
 */
using UnityEngine;
using UnityEngine.UI;

namespace Lorrorio.Localization
{
    [RequireComponent(typeof(Text))]
    public class LocalizedText : MonoBehaviour
    {
        #region MEMBERS

        #region PRIVATE_MEMBERS

        [SerializeField]
        private string _localizationKey = string.Empty;

        private Text _textComponent;

        private string _baseText = string.Empty;

        [SerializeField]
        private bool _allCaps;

        private bool _init;

        #endregion

        #endregion

        #region CONSTRUCTOR_METHODS

        private void Start()
        {
            if (!_init)
            {
                Init(true);
            }
        }

        private void Init(bool autoSetTextKey)
        {
            _textComponent = GetComponent<Text>();

            if (autoSetTextKey && _localizationKey != string.Empty)
            {
                SetTextKey(_localizationKey);
            }

            _init = true;
        }

        #endregion

        #region PUBLIC_METHODS

        public void SetTextKey(string key)
        {
            // Called before Start, this initializes without applying the serialized key, and the
            // _init flag then stops Start from overwriting the key given here.
            if (!_init)
            {
                Init(false);
            }

            _localizationKey = key;
            _baseText = Localization.GetString(_localizationKey);

            if (_baseText == null)
            {
                _baseText = _localizationKey;
            }

            _textComponent.text = _baseText;

            if (_allCaps)
            {
                _textComponent.text = _textComponent.text.ToUpper();
            }
        }

        public void FormatText(params object[] vars)
        {
            // Example: with a base text of "Score: {0}", FormatText(12) shows "Score: 12", or
            // "SCORE: 12" when _allCaps is set. _textComponent is assigned in Init, so Init must
            // have run first.
            _textComponent.text = string.Format(_baseText, vars);

            if (_allCaps)
            {
                _textComponent.text = _textComponent.text.ToUpper();
            }
        }

        public string GetTextKey()
        {
            return _localizationKey;
        }

        #endregion
    }
}
