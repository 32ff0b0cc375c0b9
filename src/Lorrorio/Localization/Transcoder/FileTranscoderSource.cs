namespace Lorrorio.Localization.Transcoder
{
    /// <summary>
    /// Source file kinds, named as their file extensions.
    /// </summary>
    public enum FileTranscoderSource
    {
        json,
    }
}
