/*
 * What every transcoder offers: support checks and export of LocalizationData to a path.
 */
using Lorrorio.Localization.Data;

namespace Lorrorio.Localization.Transcoder
{
    public interface ITranscoder
    {
        bool IsSupported { get; }
        bool ExportData(LocalizationData data, string outputPath);
        bool ValidateSupported();
    }
}
