/*
 * A transcoder that writes its output without being given an input path.
 */
namespace Lorrorio.Localization.Transcoder
{
    public interface IExternalSourceTranscoder : ITranscoder
    {
        bool Transcode(string outputPath);
    }
}
