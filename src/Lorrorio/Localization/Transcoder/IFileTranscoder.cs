/*
 * Reads files: parses one file or a whole directory into LocalizationData, or transcodes an input
 * path to an output path.
 */
using Lorrorio.Localization.Data;

namespace Lorrorio.Localization.Transcoder
{
    public interface IFileTranscoder : ITranscoder
    {
        FileTranscoderSource Source { get; }
        LocalizationData ParseToLocalizationData(string filePath);
        LocalizationData ParseDirectoryToLocalizationData(string directoryPath);
        bool Transcode(string inputPath, string outputPath);
    }
}
