/*
 * Transcoder whose source is an in-memory dictionary of locale codes to key-value dictionaries.
 * FetchAndParseLocalizationData builds one LocaleData per locale, and a null dictionary yields
 * null, which makes Transcode report failure.
 */
using Lorrorio.Localization.Data;
using System.Collections.Generic;

namespace Lorrorio.Localization.Transcoder
{
	public class KeyValuePairsByLocaleTranscoder : ExternalSourceTranscoder
	{

        private Dictionary<string, Dictionary<string, string>> _keyValuePairsByLocale;

        public Dictionary<string, Dictionary<string, string>> KeyValuePairsByLocale { get { return _keyValuePairsByLocale; } set { _keyValuePairsByLocale = value; } }

        public KeyValuePairsByLocaleTranscoder(Dictionary<string, Dictionary<string, string>> keyValuePairsByLocales = null)
		{
            _keyValuePairsByLocale = keyValuePairsByLocales;
		}

        #region implemented abstract members of ExternalSourceTranscoder
        protected override LocalizationData FetchAndParseLocalizationData()
        {

            LocalizationData locData = null;

            if (_keyValuePairsByLocale != null)
            {
                locData = new LocalizationData();
                foreach (KeyValuePair<string, Dictionary<string, string>> pair in _keyValuePairsByLocale)
                {
                    // When two source keys format to the same code, such as "en_US" and "en-US",
                    // CreateAndAddNewLocale returns null for the second one.
                    string localeCode = LocalizationDataUtils.FormatToFourCharsCode(pair.Key);
                    Locale locale = locData.CreateAndAddNewLocale(localeCode);
                    var localeData = new LocaleData();

                    foreach (KeyValuePair<string, string> kvPair in pair.Value)
                    {
                        localeData.Add(kvPair.Key, kvPair.Value);
                    }

                    locale.Data = localeData;
                }
            }
            return locData;
        }
        #endregion
    }
}
