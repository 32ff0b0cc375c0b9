/*
 * Keeps a sibling TextMeshProUGUI filled with localized text for a key. Start runs Init once. Init
 * gets the text component and, when a key was set in the inspector, applies it through SetTextKey.
 * If SetTextKey is called before Start, it initializes itself and Start then does nothing.
 * SetTextKey stores the resolved string as a template, so FormatText needs SetTextKey to have run
 * first.
 */
using UnityEngine;
using Lorrorio.Localization;
using TMPro;

namespace Lorrorio.Localization
{
    [RequireComponent(typeof(TextMeshProUGUI))]
    public class LocalizedTextMeshProUGUI : MonoBehaviour
    {
        [SerializeField]
        private string _localizationKey    = string.Empty;

        [SerializeField]
        private bool _allCaps   = false;

        [SerializeField]
        private bool m_bUsePrefixTexts = false;  // Switches between Localization.GetString and Localization.GetKeysStartsWith, the second grabs all texts starting with the localization key and appends them to form the text which can be useful for multiline legal texts

        /// <summary>
        /// Holds the resolved text before formatting and uppercasing, so FormatText can start again
        /// from the template each time it is called.
        /// </summary>
        private string _baseText = string.Empty;

        private TextMeshProUGUI _textComponent = null;

        private bool _init = false;

		// Use this for initialization
		void Start ()
        {
            if (!_init)
                Init(true);

        }

        private void Init(bool autoSetTextKey)
        {
            _textComponent = GetComponent<TextMeshProUGUI>();

            // SetTextKey passes false here, so Init does not call back into SetTextKey with the
            // old key.
            if (autoSetTextKey && _localizationKey != string.Empty)
                SetTextKey(_localizationKey);

            _init = true;
        }

        public void SetTextKey(string key)
        {
            if (!_init)
                Init(false);

            _localizationKey = key;

            string txt;
            if (m_bUsePrefixTexts)
            {
                var keys = Localization.GetKeysStartsWith(_localizationKey);
                txt = string.Empty;
                // Joins each matching string with a newline and trims the leading one. For
                // example, strings "x" and "y" build "\nx\ny", which becomes "x\ny". When no key
                // matches, the text is empty and never null.
                for (int i = 0; i < keys.Count; i++)
                    txt += "\n" + Localization.GetString(keys[i]);
                txt = txt.TrimStart('\n');
            }
            else
            {
                txt = Localization.GetString(_localizationKey);
            }

            _baseText = txt;
            // Only the GetString path can give null here; in that case the key itself is shown.
            if (_baseText == null)
                _baseText = _localizationKey;

            _textComponent.text = _baseText;

            if (_allCaps)
                _textComponent.text = _textComponent.text.ToUpper();
        }

        public void FormatText(params object[] vars)
        {
            // Uppercasing runs after formatting, so the inserted values are uppercased as well.
            _textComponent.text = string.Format(_baseText, vars);

            if (_allCaps)
                _textComponent.text = _textComponent.text.ToUpper();
        }
	}
}
