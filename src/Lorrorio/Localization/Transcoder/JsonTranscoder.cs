/*
 * Reads JSON files, each holding a flat object of string keys to string values and named after its
 * locale code, into LocalizationData. A single file gives one locale. A folder gives one locale
 * per *.json file, with subfolders parsed recursively and merged into locales with the same code.
 * IsSupported reports false, which stops ValidateSupported but not FileTranscoder.Transcode.
 */
using Lorrorio.Localization.Data;
using Newtonsoft.Json;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using UnityEngine;

namespace Lorrorio.Localization.Transcoder
{
    public class JsonTranscoder : FileTranscoder
    {
        public override bool IsSupported
        {
            get
            {
                // Logs on every read of the property, so each support check adds an error entry.
                Debug.LogError("JsonTranscoder is still a stub and needs to be implementated");
                return false;
            }
        }

        public override FileTranscoderSource Source
        {
            get { return FileTranscoderSource.json; }
        }

        public void TranscodeDirectory(string path, string destinationFile)
        {
            LocalizationData locData = ParseDirectoryToLocalizationData(path);
            // The return value of ExportData is not used here.
            ExportData(locData, destinationFile);
        }

        public override LocalizationData ParseToLocalizationData(string filePath)
        {
            var fileInfo = new FileInfo(filePath);

            var keyValuePairsByLanguage = new Dictionary<string, Dictionary<string, string>>();

            StreamReader reader = new StreamReader(filePath);

            string jsonString = reader.ReadToEnd();
            reader.Close();

            // The file name is the locale code: "fr_FR.json" gives "fr_FR", which
            // FromKeyValueByLocaleDictionary formats to "frfr".
            string locale = Path.GetFileNameWithoutExtension(fileInfo.Name);

            keyValuePairsByLanguage[locale] = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);

            return LocalizationDataUtils.FromKeyValueByLocaleDictionary(keyValuePairsByLanguage);
        }

        /// <summary>
        /// Handles *.json files in this folder, then recurses into subfolders and merges their
        /// strings into the locales of the same code.
        /// </summary>
        public override LocalizationData ParseDirectoryToLocalizationData(string path)
        {

            LocalizationData locData = new LocalizationData();
            var directoryInfo = new DirectoryInfo(path);

            DirectoryInfo[] directories = directoryInfo.GetDirectories();
            // Files in this folder are handled before any subfolder, so their values win over
            // subfolder values for the same locale and key.
            FileInfo[] fileInfos = directoryInfo.GetFiles("*.json");

            foreach (FileInfo fileInfo in fileInfos)
            {
                string langCode = LocalizationDataUtils.FormatToFourCharsCode(Path.GetFileNameWithoutExtension(fileInfo.Name));
                // Returns null for a language already present.
                Locale locale = locData.CreateAndAddNewLocale(langCode);

                var reader = new StreamReader(fileInfo.FullName);
                string jsonString = reader.ReadToEnd();
                reader.Close();

                Dictionary<string, string> keyValuePairs = JsonConvert.DeserializeObject<Dictionary<string, string>>(jsonString);
                locale.Data = LocalizationDataUtils.FromKeyValueDictionary(keyValuePairs);
            }


            foreach (DirectoryInfo subDirInfo in directories)
            {
                LocalizationData subDirLocData = ParseDirectoryToLocalizationData(subDirInfo.FullName);
                for (int i = 0; i < subDirLocData.LocaleMap.Count; i++)
                {
                    var pair = subDirLocData.LocaleMap.ElementAt(i);
                    // A code already taken from an earlier file or folder gets this folder's strings
                    // added to its locale, because CreateAndAddNewLocale returns null for it.
                    Locale locale = locData.CreateAndAddNewLocale(pair.Key) ?? locData.LocaleMap[pair.Key];
                    foreach (string key in pair.Value.Data.GetKeys())
                    {
                        // Values pass through GetString, which turns stored backslash-n sequences
                        // into real newlines before they are added again. Example: a root
                        // en_US.json with hello=Hi and a sub/en_US.json with hello=Hey and bye=Bye
                        // give enus with hello=Hi and bye=Bye, because Add keeps the first value.
                        locale.Data.Add(key, pair.Value.Data.GetString(key));
                    }
                }
            }

            return locData;
        }
    }
}
