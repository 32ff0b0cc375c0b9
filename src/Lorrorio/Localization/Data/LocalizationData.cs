/*
 * Holds the file header, the locales keyed by four-character code, and the current locale, and
 * forwards string lookups to the current locale's data. Setting CurrentLocaleCode calls
 * LoadLocale, which switches only when the code is in the map and loads a locale's strings from
 * FilePath on demand. Locales read from a file start with only their definition; locales built in
 * memory come from CreateAndAddNewLocale. SaveToFile hands the object to
 * LocalizationDataFileUtils, which calls UpgradeVersion before writing the header.
 */
using System.Collections.Generic;
using System;

namespace Lorrorio.Localization.Data
{
    public class LocalizationData : IDisposable
    {
        /// <summary>
        /// UpgradeVersion stamps these values into the header, so every saved file carries them.
        /// </summary>
        public static short CURRENT_VERSION = 1;
        public static string CURRENT_VERSION_TAG = "alpha1";

        public const string LOC_FILE_DEFAULT_EXTENTION = "hiberloc";
        public const string LOC_FILE_DEFAULT_NAME = "localization";

        protected string _filePath;

        protected LocalizationHeader _header;
        protected Locale _currentLocale;

        protected string _currentLocaleCode = string.Empty;

        protected Dictionary<string, Locale> _localeMap = new Dictionary<string, Locale>();

        public LocalizationData()
        { }

        public string FilePath
        {
            get { return _filePath; }
            set { _filePath = value; }
        }

        public LocalizationHeader Header
        {
            get { return _header; }
            set { _header = value; }
        }

        public string CurrentLocaleCode
        {
            get { return _currentLocaleCode; }
            set
            {
                // The code is stored even when it is not in the map; LoadLocale then leaves the
                // current locale as it was, so CurrentLocaleCode and CurrentLocale can disagree.
                _currentLocaleCode = value;
                LoadLocale(value, true);
            }
        }

        public Locale CurrentLocale
        {
            get { return _currentLocale; }
        }

        public Dictionary<string, Locale> LocaleMap
        {
            get { return _localeMap; }
        }

        /// <summary>
        /// Only the current locale is disposed, here and in Dispose; the other locales in the map
        /// keep their data.
        /// </summary>
        ~LocalizationData()
        {
            Dispose();
        }

        public void Dispose()
        {
            if (_currentLocale != null)
            {
                _currentLocale.Dispose();
                _currentLocale = null;
            }
        }

        /// <summary>
        /// Creates a new locale.
        /// </summary>
        /// <param name="code">
        /// Locale code will be formatted, so "en_US" becomes "enus"
        /// </param>
        /// <returns>the created Locale</returns>
        public Locale CreateAndAddNewLocale(string code)
        {
            // The check uses the formatted code, so "en_US" and "enus" count as the same locale. A
            // duplicate returns null and leaves both the map and the header count untouched.
            if (_localeMap.ContainsKey(LocalizationDataUtils.FormatToFourCharsCode(code)))
            {
                return null;
            }

            var locale = new Locale()
            {
                Data = new LocaleData()
            };

            var definitionCode = LocalizationDataUtils.FormatToFourCharsCode(code);

            locale.Definition = new LocaleDefinition()
            {
                Code = definitionCode
            };

            _localeMap.Add(definitionCode, locale);
            // Keeps the header count in step with the map; the file reader uses this count to know
            // how many definitions follow the header.
            _header.LocalesCount++;

            return locale;
        }

        public void LoadLocale(string code, bool unloadPrevious = true)
        {
            // Unloads the previous data before switching, only when the requested code is in
            // the map.
            if (unloadPrevious && CurrentLocale != null && _localeMap.ContainsKey(code))
            {
                CurrentLocale.UnloadData();
            }

            if (_localeMap.ContainsKey(code))
            {
                _currentLocale = _localeMap[code];
                // A locale read from a file has only its definition, so its strings are loaded
                // from _filePath the first time it becomes current.
                if (_currentLocale.Data == null)
                {
                    _currentLocale.LoadData(_filePath);
                }
            }
        }

        /// <summary>
        /// Wrapper method on currentLocaleData.HasString(key)
        /// </summary>
        public virtual bool HasString(string key)
        {
            // With no current locale, for example before any locale has been loaded, the answer is
            // false.
            return CurrentLocale != null ? CurrentLocale.Data.HasString(key) : false;
        }

        /// <summary>
        /// Wrapper method on currentLocaleData.GetString(key)
        /// </summary>
        public virtual string GetString(string key)
        {
            // With no current locale the key itself is returned, the same result
            // LocaleData.GetString gives for a missing key.
            return CurrentLocale != null ? CurrentLocale.Data.GetString(key) : key;
        }

        /// <summary>
        /// Wrapper method on currentLocaleData.GetKeys()
        /// Returns zero length string array if unset
        /// </summary>
        public virtual string[] GetKeys()
        {
            if (CurrentLocale == null || CurrentLocale.Data == null)
            {
                return new string[0];
            }

            return CurrentLocale.Data.GetKeys();
        }

        public virtual void SaveToFile(string path)
        {
            LocalizationDataFileUtils.SaveToFile(this, path);
        }

        /// <summary>
        /// Override to perform localization version upgrade.
        /// </summary>
        public virtual void UpgradeVersion()
        {
            // Every version currently falls through with no conversion, and the lines below then
            // mark the data as current.
            switch (_header.Version)
            {
                case 0:
                    break;
                default:
                    break;
            }

            _header.Version = LocalizationData.CURRENT_VERSION;
            _header.VersionTag = LocalizationData.CURRENT_VERSION_TAG;
        }

        /// <summary>
        /// Used by LocalizationDataFileUtils to check wether the localisation file is supported by the environment.
        /// </summary>
        public static bool IsVersionSupported(short version, string versionTag)
        {
            // Accepts every version and tag, so ReadFromFile never rejects a file because of its
            // version.
            return true;
        }
    }
}
