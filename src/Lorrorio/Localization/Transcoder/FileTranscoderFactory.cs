/*
 * Maps a source file type to its transcoder, either from a path's extension or from a
 * FileTranscoderSource value. Only json has a transcoder; any other enum value returns null.
 */
using System;
using System.IO;

namespace Lorrorio.Localization.Transcoder
{
    public static class FileTranscoderFactory
    {
        public static IFileTranscoder GetTranscoder(string path)
        {
            string extension = Path.GetExtension(path);
            // Example: "strings/en_US.json" gives ".json", then "json", which parses
            // case-insensitively to FileTranscoderSource.json. A path with no extension gives an
            // empty string, which fails to parse and reaches the throw below.
            extension = extension.Replace(".", string.Empty);

            FileTranscoderSource transcoderSource;
            if (!EnumUtils.TryParse<FileTranscoderSource>(extension, true, out transcoderSource))
            {
                throw new Exception(extension + " is not a supported file extention");
            }

            IFileTranscoder transcoder = null;

            switch (transcoderSource)
            {
                case FileTranscoderSource.json:

                    transcoder = new JsonTranscoder();
                    break;
                default:
                    break;
            }

            return transcoder;
        }

        public static IFileTranscoder GetTranscoderBySource(FileTranscoderSource source)
        {
            IFileTranscoder transcoder = null;

            switch (source)
            {
                case FileTranscoderSource.json:

                    transcoder = new JsonTranscoder();
                    break;
                default:
                    break;
            }

            return transcoder;
        }
    }
}
