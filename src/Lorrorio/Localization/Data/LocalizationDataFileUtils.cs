using System.IO;
using Lorrorio.Utils;
using System;
using System.Collections.Generic;

namespace Lorrorio.Localization.Data
{
    public class LocalizationDataFileUtils
    {
        /// <summary>
        /// Reads only the header and the locale definitions. The string data of each locale is
        /// loaded later through the definition's Offset. Throws when the file is missing.
        /// </summary>
        public static LocalizationData ReadFromFile(string path)
        {
            if (!File.Exists(path))
            {
                throw new FileNotFoundException(path);
            }

            var data = new LocalizationData()
            {
                FilePath = path
            };

            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                LocalizationHeader header = reader.ReadStruct<LocalizationHeader>();

                data.Header = header;

                if (!LocalizationData.IsVersionSupported(header.Version, header.VersionTag))
                {
                    throw new Exception(string.Format("Loc file version {0} {1} is not supported. Please re-import.", header.Version, header.VersionTag));
                }

                if (header.LocalesCount > 0)
                {
                    for (var i = 0; i < header.LocalesCount; i++)
                    {
                        LocaleDefinition locale = reader.ReadStruct<LocaleDefinition>();
                        data.LocaleMap[LocalizationDataUtils.FormatToFourCharsCode(locale.Code)] = new Locale() { Definition = locale };
                    }
                }
            }

            return data;
        }

        /// <summary>
        /// Returns null when the file is missing. Throws if the sanity-check string does not follow
        /// the string bytes.
        /// </summary>
        public static LocaleData ReadFromFile(string path, LocaleDefinition definition)
        {
            if (!File.Exists(path))
            {
                return null;
            }

            LocaleData localeDataReadFromFile = null;

            using (var reader = new BinaryReader(File.OpenRead(path)))
            {
                reader.BaseStream.Seek(definition.Offset, SeekOrigin.Begin);

                var entries = reader.ReadInt32();

                var localeEntries = new Dictionary<string, LocaleData.LocaleEntry>();

                //entries
                var entriesByteLength = 0;
                // The block size is the sum of the entry lengths. With the duplicate-skipping in
                // Add, this matches the written block only when no duplicates were added.
                for (; entries > 0; entries--)
                {
                    var key = reader.ReadString();
                    var offset = reader.ReadInt64();
                    var length = reader.ReadInt32();

                    entriesByteLength += length;

                    localeEntries[key] = new LocaleData.LocaleEntry(key, offset, length);
                }

                //resources
                var bytes = reader.ReadBytes(entriesByteLength);
                var sanityCheckRead = reader.ReadString();

                if (sanityCheckRead != LocaleData.SANITY_CHECK)
                {
                    throw new Exception(string.Format("Invalid LocaleData. Sanity check read {0} does not match expected value of {1}", sanityCheckRead, LocaleData.SANITY_CHECK));
                }

                localeDataReadFromFile = new LocaleData(localeEntries, bytes);

            }
            return localeDataReadFromFile;
        }

        /// <summary>
        /// Upgrades the header version before writing it. File layout: header, then one
        /// LocaleDefinition per locale, then each locale's block in the same map order.
        /// </summary>
        public static void SaveToFile(LocalizationData data, string path)
        {
            PathUtils.CreateFolderIfNeeded(path);
            data.UpgradeVersion();

            // Locales whose string data is not in memory are read from the source file before it is opened for writing.
            var storedBytesByLocaleCode = new Dictionary<string, byte[]>();
            foreach (var pair in data.LocaleMap)
            {
                if (pair.Value.Data == null)
                {
                    storedBytesByLocaleCode[pair.Key] = ReadFromFile(data.FilePath, pair.Value.Definition).GetBytes();
                }
            }

            // File.OpenWrite does not truncate, so leftover bytes from a longer earlier file
            // remain after the written end.
            using (var writer = new BinaryWriter(File.OpenWrite(path)))
            {
                var byteArraysByLocaleCode = new Dictionary<string, byte[]>();

                writer.WriteStruct(data.Header);

                //this position is the offset of locale defined in definitions
                //because of locale..LocaleDefinition location being unknown before writing all key value pairs to the bytearray for each language
                //we will first just keep track of the length of the array
                //then rewrite each definition with the correct position again after piping the bytearrays together
                //example : first locale will contain its offset position = this positio
                //          second locale will contain the first locale's arraylength added to it's own offset
                //
                long offset = writer.BaseStream.Position + (System.Runtime.InteropServices.Marshal.SizeOf(typeof(LocaleDefinition)) * data.LocaleMap.Count);

                foreach (var pair in data.LocaleMap)
                {
                    // This assignment to Definition only persists if Definition is a field, not a
                    // property returning a struct copy.
                    pair.Value.Definition.Offset = offset;

                    var bytes = pair.Value.Data != null ? pair.Value.Data.GetBytes() : storedBytesByLocaleCode[pair.Key];
                    offset += bytes.LongLength;

                    byteArraysByLocaleCode[pair.Key] = bytes;

                    //prefill the LocaleDefinition so we have the proper offset after each locale/lang
                    writer.WriteStruct(pair.Value.Definition);
                }

                // Blocks must be written in the same order the offsets were computed in, so both
                // loops enumerate the same dictionary unmodified.
                foreach (var pair in data.LocaleMap)
                {
                    writer.Write(byteArraysByLocaleCode[pair.Key]);

                }


            }
        }
    }
}
