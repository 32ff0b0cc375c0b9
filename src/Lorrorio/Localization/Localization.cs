/*
 * Static entry point for game strings: it owns the loaded LocalizationData, caches looked-up
 * strings and post-processes raw text. GetString checks the cache, then ProcessStringKey fetches
 * the raw string from the current locale and passes it through ProcessStringValue for escape
 * handling, conversion of square brackets to angle brackets, and dynamic tag substitution. Load,
 * LoadAsync and SetLocale replace or switch the data and then clear both caches, because cached
 * results belong to the previous locale. Dynamic tags live in one shared list and are applied in
 * insertion order.
 */
using Lorrorio.Localization.Data;
using Solmevio.Localization;
using System.Collections;
using System.Collections.Generic;
using System.Threading;
using UnityEngine;
using System;

namespace Lorrorio.Localization
{
    public static class Localization
    {
        /// <summary>
        /// Maps a key to its fully processed string for the current locale; its entries hold only
        /// until the next ClearCache.
        /// </summary>
        private static readonly Dictionary<string, string> m_dCachedStrings = new Dictionary<string, string>();

        /// <summary>
        /// Maps raw text to processed text; it is filled only when ProcessStringValue is called
        /// with bUseCache set to true.
        /// </summary>
        private static readonly Dictionary<string, string> m_dCachedProcessedStrings = new Dictionary<string, string>();

        private static readonly List<DynamicTag> m_lDynamicTags = new List<DynamicTag>();

        static LocalizationData _data;
        public static LocalizationData Data
        {
            get { return _data; }
        }

        /// <summary>
        /// A raw string equal to this value is shown as empty text.
        /// </summary>
        public const string kEscapeValue = "N/A";

        public static string SystemCurrentLocaleName
        {
            get { return Thread.CurrentThread.CurrentCulture.Name; }
        }

        public static void Load(string path)
        {
            LocalizationData data = LocalizationDataFileUtils.ReadFromFile(path);

            // The old data is disposed only after the new file has been read, so a Load that
            // throws leaves the previous data in place.
            if (_data != null)
            {
                _data.Dispose();
            }

            _data = data;
            ClearCache();
        }

        /// <summary>
        /// Runs the file read on a thread-pool thread and polls once per frame. If the read throws,
        /// the error is logged, the current data is kept and this coroutine ends.
        /// </summary>
        public static IEnumerator LoadAsync(string path, string locale)
        {
            LocalizationData data = null;

            ManualResetEvent _mre = new ManualResetEvent(false);

            // The worker assigns data and then sets the event; the coroutine reads data only after
            // WaitOne sees the event set, which orders the write before the read. Setting
            // CurrentLocaleCode here also loads that locale's strings on the worker thread.
            ThreadPool.QueueUserWorkItem((_) =>
            {
                try
                {
                    data = LocalizationDataFileUtils.ReadFromFile(path);
                    data.CurrentLocaleCode = LocalizationDataUtils.FormatToFourCharsCode(locale);
                    _mre.Set();
                }
                catch (Exception ex)
                {
                    Debug.LogError(ex);
                    if (data != null)
                    {
                        data.Dispose();
                        data = null;
                    }
                    _mre.Set();
                }
            });

            // WaitOne(0) checks without blocking, so the main thread keeps running and the
            // coroutine resumes once per frame.
            while(!_mre.WaitOne(0))
            {
                yield return null;
            }

            if (data == null)
            {
                yield break;
            }

            if (_data != null)
            {
                _data.Dispose();
            }

            _data = data;
            ClearCache();

        }

        /// <summary>
        /// Dont cache localized string unless you know the locale wont change 
        /// </summary>
        public static string GetString(string key)
        {
            return GetString(key, false);
        }

        public static bool HasString(string key)
        {
            return _data != null ? _data.HasString(key) : false;
        }
        
        public static string GetString(string key, bool bIgnoreCache)
        {
            string result;

            if (string.IsNullOrEmpty(key))
            {
                result = string.Empty;
            }
            else if (bIgnoreCache || !m_dCachedStrings.TryGetValue(key, out result))
            {
                // Runs on a cache miss or when bIgnoreCache is true; the fresh result is still
                // written to the cache, so bypassing the cache also refreshes it.
                result = ProcessStringKey(key);
                m_dCachedStrings[key] = result;
            }

            return result;
        }

        private static string ProcessStringKey(string key)
        {
            string result;
            if (_data != null)
            {
                string rawString = _data.GetString(key);
                result = ProcessStringValue(rawString);
            }
            else
            {
                result = key;
            }

            return result;
        }

        public static string ProcessStringValue(string sRawString, bool bUseCache = false)
        {
            string result;
            // With bUseCache false the processed cache is neither read nor written.
            if (!bUseCache || !m_dCachedProcessedStrings.TryGetValue(sRawString, out result))
            {
                if (sRawString == kEscapeValue)
                {
                    result = string.Empty;
                }
                else
                {
                    // The pattern is a real newline between brackets, which LocaleData.GetString
                    // produces from stored text with a backslash-n between brackets. It must be
                    // replaced first, or its brackets would become angle brackets around the
                    // newline. Example: "[b]Hi[/b]" becomes "<b>Hi</b>".
                    result = sRawString.Replace("[\n]", "\n").Replace("[", "<").Replace("]", ">");
                    // Tags are applied in list order, each one to the output of the previous one.
                    result = ReplaceDynamicTags(result);
                }

                if (bUseCache)
                {
                    m_dCachedProcessedStrings[sRawString] = result;
                }
            }

            return result;
        }

        public static string[] GetKeys()
        {
            // Returns null when no data is loaded. GetKeysStartsWith returns an empty list in
            // that case.
            return _data != null ? _data.GetKeys() : null;
        }

        /// <summary>
        /// A capacity of 5 is only the starting size. StartsWith(string) compares using the current
        /// culture.
        /// </summary>
        public static List<string> GetKeysStartsWith(string sPrefix)
        {
            List<string> list = new List<string>(5);
            string[] keys = GetKeys();
            if (keys == null)
            {
                return list;
            }
            foreach (string text in keys)
            {
                if (text.StartsWith(sPrefix))
                {
                    list.Add(text);
                }
            }
            return list;
        }

        /// <summary>
        /// Changes and sets the current locale
        /// </summary>
        public static void SetLocale(string locale)
        {
            if (_data != null)
            {
                // With no data loaded the call does nothing, and the requested locale is not
                // remembered.
                _data.CurrentLocaleCode = LocalizationDataUtils.FormatToFourCharsCode(locale);
                ClearCache();
            }
        }

        public static string GetLocale()
        {
            return _data != null ? _data.CurrentLocaleCode : string.Empty;
        }

        public static string GetStringRaw(string key)
        {
            if (string.IsNullOrEmpty(key))
            {
                return string.Empty;
            }

            // Unlike GetString, this skips ProcessStringValue and both caches; it returns the text
            // as stored, apart from the newline conversion that LocaleData performs.
            return _data != null ? _data.GetString(key) : key;
        }

        public static void ClearCache()
        {
            m_dCachedStrings.Clear();
            m_dCachedProcessedStrings.Clear();
        }

        public static void ClearDynamicTags()
        {
            m_lDynamicTags.Clear();
        }

        /// <summary>
        /// Adding or removing tags does not clear the caches, so strings cached earlier keep their
        /// old substitutions until ClearCache runs.
        /// </summary>
        public static void AddDynamicTag(DynamicTag pDynamicTag)
        {
            m_lDynamicTags.Add(pDynamicTag);
        }

        public static DynamicTag AddDynamicTag(string sReplacement, Func<string> pFuntion)
        {
            // The replacement string is passed as both of the first two DynamicTag constructor
            // arguments.
            DynamicTag dynamicTag = new DynamicTag(sReplacement, sReplacement, pFuntion);
            AddDynamicTag(dynamicTag);
            return dynamicTag;
        }

        public static DynamicTag AddDynamicTag(string sReplacement, Func<string, string> pFuntion)
        {
            DynamicTag dynamicTag = new DynamicTag(sReplacement, sReplacement, pFuntion);
            AddDynamicTag(dynamicTag);
            return dynamicTag;
        }

        public static bool RemoveDynamicTag(string sName)
        {
            // Only the first tag with a matching name is removed; other tags added under the same
            // name stay in the list.
            int index = m_lDynamicTags.FindIndex((DynamicTag pItem) => string.Equals(pItem.m_sName, sName));
            bool result;
            if (index == -1)
            {
                result = false;
            }
            else
            {
                result = true;
                m_lDynamicTags.RemoveAt(index);
            }
            return result;
        }

        public static DynamicTag GetDynamicTag(string sName)
        {
            DynamicTag result = m_lDynamicTags.Find((DynamicTag pItem) => string.Equals(pItem.m_sName, sName));
            return result;
        }

        public static string ReplaceDynamicTags(string sText)
        {
            for (int i = 0; i < m_lDynamicTags.Count; i++)
            {
                sText = m_lDynamicTags[i].Replace(sText);
            }
            return sText;
        }

        public static bool ContainsDynamicTags(string sText)
        {
            bool result = false;
            for (int i = 0; i < m_lDynamicTags.Count; i++)
            {
                if (m_lDynamicTags[i].Matches(sText))
                {
                    result = true;
                    break;
                }
            }
            return result;
        }

    }
}
