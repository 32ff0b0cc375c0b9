/*
 * Normalizes locale codes and builds LocalizationData or LocaleData from plain string dictionaries
 * keyed by locale and by string key. Each builder formats the codes, creates locales through
 * CreateAndAddNewLocale and fills them with LocaleData.Add.
 */
using System;
using System.Collections.Generic;
using System.Text.RegularExpressions;

namespace Lorrorio.Localization.Data
{
	public static class LocalizationDataUtils
	{
		/// <summary>
		/// Matches two letters, any one character, then two letters; ReplaceLocaleMatch drops the
		/// middle character. "en_US" becomes "enUS" and then "enus" after lowering. A four-letter
		/// input such as "enus" does not match and passes through unchanged apart from case.
		/// </summary>
		public static readonly string LOCALE_CODE_FORMAT_REGEX = "([a-zA-Z]{2}).{1}([a-zA-Z]{2})";

        /// <summary>
        /// Formats a locale code to get rid of non alngumeric character and have a 4 chars locale code
        /// Ex "en_US" becomes "enus"
        /// </summary>
        public static string FormatToFourCharsCode(string locale)
        {
            return Regex.Replace(locale, LOCALE_CODE_FORMAT_REGEX, ReplaceLocaleMatch).ToLowerInvariant();
        }

        static string ReplaceLocaleMatch(Match match)
        {
            return match.Groups[1].ToString() + match.Groups[2].ToString();
        }

        public static LocalizationData FromKeyValueByLocaleDictionary(Dictionary<string, Dictionary<string, string>> localesDictionary)
        {
            LocalizationData localisationData = null;
            // A null dictionary yields null rather than an empty LocalizationData.
            if (localesDictionary != null)
            {
                localisationData = new LocalizationData();
                foreach (KeyValuePair<string, Dictionary<string, string>> pair in localesDictionary)
                {
                    string localeCode = LocalizationDataUtils.FormatToFourCharsCode(pair.Key);
                    Locale locale = localisationData.CreateAndAddNewLocale(localeCode);
                    locale.Data = FromKeyValueDictionary(pair.Value);
                }
            }

            return localisationData;
        }

        public static LocaleData FromKeyValueDictionary(Dictionary<string, string> keyValuePairs)
        {
            var locData = new LocaleData();
            foreach (KeyValuePair<string, string> pair in keyValuePairs)
            {
                locData.Add(pair.Key, pair.Value);
            }

            return locData;
        }
    }
}
