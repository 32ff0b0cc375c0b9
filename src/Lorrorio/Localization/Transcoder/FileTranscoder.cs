/*
 * Base for transcoders that read a localization source file or folder and save it as a binary
 * localization file. Transcode parses inputPath and exports the result to outputPath, and unlike
 * ExternalSourceTranscoder it does not call ValidateSupported first.
 */
using Lorrorio.Localization.Data;
using UnityEngine;

namespace Lorrorio.Localization.Transcoder
{
    public abstract class FileTranscoder : BaseTranscoder, IFileTranscoder
    {
        public abstract FileTranscoderSource Source { get;  }

        public abstract LocalizationData ParseToLocalizationData(string filePath);

        public abstract LocalizationData ParseDirectoryToLocalizationData(string directoryPath);

        public virtual bool Transcode(string inputPath, string outputPath)
        {
            bool success = ExportData(ParseToLocalizationData(inputPath), outputPath);
            if (!success)
            {
                Debug.LogError("Could not export data from file " + inputPath);
            }

            return success;
        }
    }
}
