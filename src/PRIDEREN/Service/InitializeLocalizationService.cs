/*
 * Works out a locale code from the device's system language, keeps only the TextMeshPro font that
 * locale needs, and loads the localization table. InitializeLocalization is a coroutine that
 * yields Active while it waits. It takes the table from an asset bundle and writes it to
 * persistent data, or else falls back to a copy from streaming assets. It then loads that
 * persistent file for the current locale and registers the dynamic tags. Those tags' callbacks
 * expand markup inside localized strings into other localized keys, game configuration values,
 * card links and url links.
 */
using System.Collections;
using System.Collections.Generic;
using System.IO;
using System.Text;
using System.Text.RegularExpressions;
using Lorrorio.Core;
using Lorrorio.Core.ApplicationStates;
using Lorrorio.Localization;
using Lorrorio.Unity.AssetBundleManager;
using Lorrorio.Unity.BuildTools;
using PRIDEREN.Data;
using Solmevio.Localization;
using Solmevio.Utils;
using TMPro;
using UnityEngine;

namespace PRIDEREN.Service
{
    public class InitializeLocalizationService : MonoBehaviour, IService
    {
        /// <summary>
        /// File name under Application.persistentDataPath. The bundle write, the streaming-assets
        /// copy and the final load all use this same name, so they must stay in step.
        /// </summary>
        const string persistentDataFileName = "Localization.hiberloc";

        public string m_sForceLanguage;

        /// <summary>
        /// The five font fields are set in the inspector. GetSpecialFont keeps at most one of them
        /// and nulls the rest.
        /// </summary>
        [SerializeField] TMP_FontAsset _japaneseFont;

        [SerializeField] TMP_FontAsset _koreanFont;

        [SerializeField] TMP_FontAsset _russianFont;

        [SerializeField] TMP_FontAsset _chineseTraditionalFont;

        [SerializeField] TMP_FontAsset _chineseSimplifiedFont;

        /// <summary>
        /// Drops this component's references to all five fonts. GetSpecialFont calls it for any
        /// locale that needs no special font.
        /// </summary>
        void UnloadUnusedFont()
        {
            this._japaneseFont       = null;
            this._koreanFont         = null;
            this._russianFont        = null;
            this._chineseTraditionalFont = null;
            this._chineseSimplifiedFont = null;
        }

        /// <summary>
        /// True only for Korean, Japanese and the three Chinese variants. Russian is not included,
        /// even though GetSpecialFont has a Russian font.
        /// </summary>
        public bool IsAsian()
        {
            return (Application.systemLanguage == SystemLanguage.Korean)                      ||
                   (Application.systemLanguage == SystemLanguage.ChineseTraditional)    ||
                   (Application.systemLanguage == SystemLanguage.Chinese)               ||
                   (Application.systemLanguage == SystemLanguage.Japanese)              ||
                   (Application.systemLanguage == SystemLanguage.ChineseSimplified);
        }

        /// <summary>
        /// Uses the device's current system language, so the result depends on the device and not
        /// on any stored setting.
        /// </summary>
        public string GetLocalCode()
        {
            string sCode = GetLocalCode(Application.systemLanguage);
            return sCode;
        }

        /// <summary>
        /// Starts from "en-us", so English and every language not listed below fall through to it.
        /// ChineseTraditional maps to "zh-hk", not "zh-tw". Plain Chinese is settled by the
        /// platform's preferred language string.
        /// </summary>
        public static string GetLocalCode(SystemLanguage eLanguage)
        {
            string sCode = "en-us";
            switch (eLanguage)
            {
                case SystemLanguage.French:
                {
                    sCode = "fr-fr";
                    break;
                }
                case SystemLanguage.Japanese:
                {
                    sCode = "ja-jp";
                    break;
                }
                case SystemLanguage.Korean:
                {
                    sCode = "ko-kr";
                    break;
                }
                case SystemLanguage.Spanish:
                {
                    sCode = "es-es";
                    break;
                }
                case SystemLanguage.Portuguese:
                {
                    sCode = "pt-br";
                    break;
                }
                case SystemLanguage.Russian:
                {
                    sCode = "ru-ru";
                    break;
                }
                case SystemLanguage.Italian:
                {
                    sCode = "it-it";
                    break;
                }
                case SystemLanguage.ChineseSimplified:
                {
                    sCode = "zh-cn";
                    break;
                }
                case SystemLanguage.ChineseTraditional:
                {
                    sCode = "zh-hk";
                    break;
                }
                case SystemLanguage.Chinese:
                {
                    // The string is lowercased first, so the match ignores case. For example
                    // "zh-Hant-TW" becomes "zh-hant-tw", which contains "hant" and gives zh-hk.
                    // "zh-Hans-CN" matches neither test and gives zh-cn.
                    string sLang = NativeBridge.GetPreferredLanguage().ToLower();
                    if (sLang.Contains("hant") || sLang.Contains("hk"))
                    {
                        sCode = "zh-hk";
                    }
                    else
                    {
                        sCode = "zh-cn";
                    }
                    break;
                }
                case SystemLanguage.German:
                {
                    sCode = "de-de";
                    break;
                }
            }
            return sCode;
        }

        /// <summary>
        /// Accepts the eleven languages GetLocalCode maps to their own code, plus English. Every
        /// other value returns false.
        /// </summary>
        public static bool IsValidSystemLanguage(SystemLanguage eLanguage)
        {
            switch (eLanguage)
            {
                case SystemLanguage.Italian:
                case SystemLanguage.Japanese:
                case SystemLanguage.Korean:
                case SystemLanguage.Portuguese:
                case SystemLanguage.Russian:
                case SystemLanguage.French:
                case SystemLanguage.German:
                case SystemLanguage.Chinese:
                case SystemLanguage.ChineseSimplified:
                case SystemLanguage.ChineseTraditional:
                case SystemLanguage.English:
                case SystemLanguage.Spanish:

                    return true;
            }
            return false;
        }

        /// <summary>
        /// Returns the font for the current locale and nulls the other four fields. For any other
        /// locale it clears all five and returns null. The discarded fonts are gone after this
        /// call, so a later call can only return the one that was kept.
        /// </summary>
        public TMP_FontAsset GetSpecialFont()
        {
            string local = GetLocalCode();
            if (local == "ja-jp")
            {
                _koreanFont = null;
                _russianFont = null;
                _chineseTraditionalFont = null;
                _chineseSimplifiedFont = null;
                return _japaneseFont;
            }
            else if (local == "ko-kr")
            {
                _japaneseFont = null;
                _russianFont = null;
                _chineseTraditionalFont = null;
                _chineseSimplifiedFont = null;
                return _koreanFont;
            }
            else if (local == "ru-ru")
            {
                _japaneseFont = null;
                _koreanFont = null;
                _chineseTraditionalFont = null;
                _chineseSimplifiedFont = null;
                return _russianFont;
            }
            else if (local == "zh-cn")
            {
                _japaneseFont = null;
                _koreanFont = null;
                _russianFont = null;
                _chineseTraditionalFont = null;
                return _chineseSimplifiedFont;
            }
            else if (local == "zh-hk")
            {
                _japaneseFont = null;
                _koreanFont = null;
                _russianFont = null;
                _chineseSimplifiedFont = null;
                return _chineseTraditionalFont;
            }
            else
            {
                UnloadUnusedFont();
                return null;
            }
        }

        /// <summary>
        /// Coroutine driven by the caller's MoveNext. allowLocal permits falling back to files on
        /// the device when the bundle gives nothing. forceLocal skips the bundle and always
        /// recopies the file from streaming assets. The last item yielded is Success or an error.
        /// </summary>
        public IEnumerator<IServiceRequestStatus> InitializeLocalization(bool allowLocal, bool forceLocal = false)
        {
            AssetBundleManager assetBundleManager = ApplicationContextProxy.AssetBundleManager;
            TextAsset fileData = null;
            bool reloadLocalization = false;

            // The bundle is tried only when the manager is initialized and the local path is not
            // forced. The promise is polled once per step.
            if (assetBundleManager.IsInitialized && !forceLocal)
            {
                var loadTextAssetPromise = assetBundleManager.LoadAsset<TextAsset>("staticdata/localization", "Localization");
                while (!loadTextAssetPromise.IsDone)
                {
                    yield return ServiceRequestStatus.Active;
                }

                fileData = loadTextAssetPromise.Payload;
            }

            // Bundle data overwrites the persistent file. reloadLocalization tells the loader that
            // the file changed during this call.
            if(fileData != null)
            {
                File.WriteAllBytes(Path.Combine( Application.persistentDataPath, persistentDataFileName), fileData.bytes);
                reloadLocalization = true;
            }
            else if (allowLocal || forceLocal)
            {
                string path = Application.persistentDataPath + "/" + persistentDataFileName;
                // Copies when the file is missing or the copy is forced. Otherwise a file already
                // in persistent data is reused as it is.
                if (!File.Exists(path) || forceLocal)
                {
                    IEnumerator copy = IOUtility.CopyFromStreamingAssetsToPersistantData(persistentDataFileName);
                    while (copy.MoveNext())
                    {
                        yield return ServiceRequestStatus.Active;
                    }
                }
            }
            else
            {
                // With no bundle data and no local fallback allowed, the error is yielded and the
                // coroutine stops before loading or registering tags.
                yield return ServiceRequestStatus.CreateError("Service_Localization_Initialize_Error");
                yield break;
            }

            string local = GetLocalCode();
            IEnumerator load = LocalizationHelper.LoadFromPersistantData(persistentDataFileName, local, reloadLocalization);
            while (load.MoveNext())
            {
                yield return ServiceRequestStatus.Active;
            }

            // Tags are registered only after the table has loaded.
            InitializeDynamicTags();
            
            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Returns false when the bundle's major.minor.patch version is lower than the app's: a
        /// lower major, or an equal major and lower minor, or equal major and minor and a lower
        /// patch. It also returns false when the version strings are identical and the bundle build
        /// number is lower. For example, bundle "1.2.3" against app "1.3.0" gives false, and
        /// "1.4.0" against "1.3.9" gives true. Both strings need at least three numeric
        /// dot-separated parts, or indexing or int.Parse throws.
        /// </summary>
        private bool ShouldUpdateLocalization()
        {
            string bundleVersion = BuildInfo.ConfiguredItemVersionId(ConfiguredItem.bundle);
            int bundleBuildNo = BuildInfo.ConfiguredItemBuildId(ConfiguredItem.bundle);

            string[] bundleId = bundleVersion.Split('.');
            string[] appId = BuildInfo.AppVersionId.Split('.');
            if (int.Parse(bundleId[0]) < int.Parse(appId[0]) ||
                ((bundleId[0] == appId[0]) && int.Parse(bundleId[1]) < int.Parse(appId[1])) ||
                ((bundleId[0] == appId[0]) && (bundleId[1] == appId[1]) && int.Parse(bundleId[2]) < int.Parse(appId[2])) ||
                ((bundleVersion == BuildInfo.AppVersionId) && (bundleBuildNo < BuildInfo.AppBuildId)))
            {
                return false;
            }

            return true;
        }

        /// <summary>
        /// Clears the existing tags first, so calling this again replaces the set instead of adding
        /// duplicates. ClearCache runs last, after the set has changed.
        /// </summary>
        private static void InitializeDynamicTags()
        {
            Lorrorio.Localization.Localization.ClearDynamicTags();

            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("LocalizationLink", "<key=N>", GetLocalizationKey));
            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("LocalizationLink", "<autokey=N>", GetLocalizationKeyAuto));
            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("GameConfigVar", "<gameconfig=N>", GetGameConfigValue));
            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("CardLink", "<card=N>", GetCardLinkValue));
            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("UrlLink", "<url=N>", GetUrlValueBegin));
            Lorrorio.Localization.Localization.AddDynamicTag(new DynamicTag("UrlLinkEnd", "</url>", GetUrlValueEnd));

            Lorrorio.Localization.Localization.ClearCache();
        }

        /// <summary>
        /// Accepts "key", "key/line", "key:offset" or "key/line:offset". For "intro/2:1", '/' is at
        /// 5 and ':' at 7. The text of "intro" is looked up, then GetStringMatch is called with
        /// separator '\n' and index 1, and then every {n} placeholder is shifted up by 1. If
        /// nothing set sValue and there is no offset, the whole parameter is looked up as a plain
        /// key.
        /// </summary>
        private static string GetLocalizationKey(string sParam)
        {
            string sValue = null;

            // Check if param includes a line etc.
            int iLineNumIndex = sParam.IndexOf('/');
            int iOffsetIndex = sParam.IndexOf(':');

            // Check if the format is correct
            bool isLineFormatted = (iLineNumIndex >= 0);
            bool isOffsetChanged = (iOffsetIndex >= 0);

            // Line selector must come before offset selector
            if (isLineFormatted && isOffsetChanged && iLineNumIndex > iOffsetIndex)
            {
                // For example "key:1/2" comes back as "key:1/2 (WRONG_FORMAT)" and is not looked
                // up.
                return sParam + " (WRONG_FORMAT)";
            }

            // A separator at index 0 means an empty key, so the lookup is skipped here.
            if (iLineNumIndex > 0 || iOffsetIndex > 0)
            {
                // Get the full string first and work with that
                int iSubstringLength = iLineNumIndex != -1 ? iLineNumIndex : iOffsetIndex;
                string sParamWithoutDecoration = sParam.Substring(0, iSubstringLength);

                sValue = Lorrorio.Localization.Localization.GetString(sParamWithoutDecoration);
            }

            if (iLineNumIndex > 0)
            {
                // Line is specified
                int iLineNum;
                string sLineNumParam;

                if (iOffsetIndex >= 0)
                {
                    // Takes the characters between '/' and ':', such as "2" in "intro/2:1".
                    sLineNumParam = sParam.Substring(iLineNumIndex + 1, iOffsetIndex - iLineNumIndex - 1);
                }
                else
                {
                    sLineNumParam = sParam.Substring(iLineNumIndex + 1);
                }

                // A line that does not parse leaves iLineNum at 0, so -1 is passed as the index.
                int.TryParse(sLineNumParam, out iLineNum);
                sValue = OktGeneralUtility.GetStringMatch(sValue, '\n', iLineNum - 1);
            }

            // Check if offset is given
            if (iOffsetIndex > 0)
            {
                int iOffset = 0;
                // An offset that does not parse leaves 0, so the placeholders keep their numbers.
                int.TryParse(sParam.Substring(iOffsetIndex + 1), out iOffset);
                sValue = ReplaceStringOffsets(sValue, iOffset);
            }
            else if (sValue == null)
            {
                // So the code above either failed or was never here to begin with.
                // Try to get the string normally.
                sValue = Lorrorio.Localization.Localization.GetString(sParam);
            }

            return sValue;
        }

        /// <summary>
        /// Replaces all the string offsets in an already localized string.
        /// </summary>
        private static string ReplaceStringOffsets(string sText, int iOffset)
        {
            // Only digits inside braces match, so "{a}" and "{0:N}" pass through unchanged. For
            // example "Deal {0} to {1}" with offset 2 becomes "Deal {2} to {3}".
            string sPattern = @"\{\d+\}";  // matches "{0}", "{1}" etc...
            MatchCollection mMatches = Regex.Matches(sText, sPattern);

            StringBuilder sbAdjustedString = new StringBuilder(string.Empty);
            int iLastMatch = 0;

            foreach (Match m in mMatches)
            {
                // Append everything up to the {n}
                sbAdjustedString.Append(sText.Substring(iLastMatch, m.Index - iLastMatch));

                // Extract the number from the {n}
                string sMatch = m.Value.Substring(1, m.Value.Length - 2);
                // A digit run too long for int makes int.Parse throw OverflowException.
                int iMatch = int.Parse(sMatch) + iOffset;

                // Append the new number and update the last number we saw
                sbAdjustedString.Append("{").Append(iMatch).Append("}");
                // iLastMatch marks the end of the previous match, so the text between matches is
                // copied exactly once.
                iLastMatch = m.Index + m.Length;
            }

            // Append the remaining text
            sbAdjustedString.Append(sText.Substring(iLastMatch));

            sText = sbAdjustedString.ToString();
            return sText;
        }

        /// <summary>
        /// Returns an empty string for every parameter, so &lt;autokey=N&gt; expands to nothing.
        /// </summary>
        private static string GetLocalizationKeyAuto(string sParam)
        {
            return string.Empty;
        }

        /// <summary>
        /// Empty outside play mode, or when no configuration database is found.
        /// </summary>
        private static string GetGameConfigValue(string sParam)
        {
            string localGameConfig = string.Empty;
            if (Application.isPlaying)
            {
                IGameConfigurationDatabase gameConfigDB = ApplicationContextProxy.StaticDatabaseLocator.Get<IGameConfigurationDatabase>();
                if (gameConfigDB != null)
                {
                    localGameConfig = gameConfigDB.GetConfigurationValue(sParam);
                }
            }
            
            return localGameConfig;
        }

        private static string GetCardLinkValue(string sParam)
        {
            string localCardLinkValue = string.Empty;

            // For sParam "fireball" this produces <b><u><link=fireball_desc>, then the text of
            // "fireball_title" resolved through GetLocalizationKey, then </link></u></b>.
            localCardLinkValue = string.Format("<b><u><link={0}_desc>{1}</link></u></b>", sParam, GetLocalizationKey(sParam+"_title"));
            
            return localCardLinkValue;
        }

        private static string GetUrlValueBegin(string sParam)
        {
            string localUrlValue = string.Empty;

            // Opens the bold, underline and link tags with the parameter as the link id. The
            // "</url>" tag, whose callback is GetUrlValueEnd, closes them.
            localUrlValue = string.Format("<b><u><link={0}>", sParam);
            
            return localUrlValue;
        }

        /// <summary>
        /// Takes no parameter because the closing tag carries no value.
        /// </summary>
        private static string GetUrlValueEnd()
        {
            return "</link></u></b>";
        }
    }
}
