/*
 * Keeps one locale's strings as UTF-8 bytes appended to a single in-memory stream, with a
 * key-to-entry map giving each string's byte offset and byte length in that stream. Add appends a
 * string and records its entry, GetString seeks to the entry and decodes it, and GetBytes
 * serializes the map, the raw blob and a trailing marker string so the locale can be saved. The
 * second constructor rebuilds an instance from a map and a blob read back from a file, so offsets
 * stay relative to the start of the blob. The reader and the writer both wrap the same stream and
 * share its position.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using System.IO;
using System.Text;

namespace Lorrorio.Localization.Data
{
    /// <summary>
    /// Holds a Locale data. Allow the reading and writing of localization strings
    /// </summary>
    public class LocaleData : IDisposable
    {
        /// <summary>
        /// Locates one string inside the blob: Offset is the byte position from the blob start and
        /// Length is the UTF-8 byte count, not the character count.
        /// </summary>
        public struct LocaleEntry
        {
            public string Key;
            public long Offset;
            public int Length;

            public LocaleEntry(string key, long offset, int size)
            {
                Key = key;
                Offset = offset;
                Length = size;
            }
        }

        public enum Mode
        {
            Read = 0,
            Write
        }

        /// <summary>
        /// Written after the blob by GetBytes; the file reader compares the string it finds there
        /// against this value to detect a misaligned or truncated record.
        /// </summary>
        public const string SANITY_CHECK = "sanityCheck";

        protected Dictionary<string, LocaleEntry> _entries;
        protected MemoryStream _stream;
        protected BinaryWriter _writer;
        protected BinaryReader _reader;



        public LocaleData()
        {
            _entries = new Dictionary<string, LocaleEntry>();
            _stream = new MemoryStream();

            _reader = new BinaryReader(_stream);
            _writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// Wraps bytes that the entries already point into, as returned by
        /// LocalizationDataFileUtils.ReadFromFile; no entry is checked against the array's length.
        /// </summary>
        public LocaleData(Dictionary<string, LocaleEntry> entries, byte[] data)
        {
            _entries = entries;

            _stream = new MemoryStream(data);
            _reader = new BinaryReader(_stream);
            _writer = new BinaryWriter(_stream);
        }

        /// <summary>
        /// Each field is set to null after closing, so a second Dispose call does nothing.
        /// </summary>
        public void Dispose()
        {
            if (_reader != null)
            {
                _reader.Close();
                _reader = null;
            }

            if (_writer != null)
            {
                _writer.Close();
                _writer = null;
            }

            if (_stream != null)
            {
                _stream.Close();
                _stream = null;
            }
        }

        /// <summary>
        /// Adds a locale to the current write
        /// </summary>
        public void Add(string key, string value)
        {
            // A key already present keeps its first value and the later one is dropped. Example:
            // Add("a", "hi") then Add("b", "yes") on an empty instance records a at offset 0,
            // length 2, and b at offset 2, length 3.
            if (!_entries.ContainsKey(key))
            {
                var bytes = Encoding.UTF8.GetBytes(value);
                _stream.Seek(0, SeekOrigin.End);
                var entry = new LocaleEntry(key, _stream.Position, bytes.Length);

                _entries.Add(key, entry);

                _writer.Write(bytes);
            }
        }

        public bool HasString(string key)
        {
            return _entries != null && _entries.ContainsKey(key);
        }

        public string GetString(string key)
        {
            // A missing key comes back as its own text, so a miss can only be told apart from a
            // string equal to its key by calling HasString.
            var value = key;

            if (_entries.ContainsKey(key))
            {
                LocaleEntry entry = _entries[key];
                // The reader and the writer share one stream position, so Add seeks back to the
                // end before it writes.
                _reader.BaseStream.Seek(entry.Offset, SeekOrigin.Begin);
                var bytes = _reader.ReadBytes(entry.Length);

                value = Encoding.UTF8.GetString(bytes);
                // Turns a stored two-character backslash-n sequence into a real newline when the
                // string is read, not when it is stored.
                value = value.Replace("\\n", "\n");
            }

            return value;
        }

        public string[] GetKeys()
        {
            var keys = new string[_entries.Count];
            _entries.Keys.CopyTo(keys, 0);

            return keys;
        }

        /// <summary>
        /// Encode the currently built localedata to a byte array so that it can be saved.
        /// </summary>
        public byte[] GetBytes()
        {
            // Layout: an Int32 entry count; then for each entry the key as a BinaryWriter
            // length-prefixed string, an Int64 offset and an Int32 length; then the whole blob;
            // then SANITY_CHECK. The reader sums the lengths to know how many blob bytes to read,
            // so the entries must cover the blob exactly.
            using (var newStream = new MemoryStream())
            {
                using (var newWriter = new BinaryWriter(newStream))
                {
                    newWriter.Write(_entries.Count);

                    foreach (var pair in _entries)
                    {
                        LocaleEntry entry = pair.Value;
                        newWriter.Write(entry.Key);
                        newWriter.Write(entry.Offset);
                        newWriter.Write(entry.Length);
                    }

                    // ToArray copies the whole stream whatever its current position is.
                    byte[] bytes = _stream.ToArray();
                    newWriter.Write(bytes);
                    newWriter.Write(SANITY_CHECK);

                    return newStream.ToArray();
                }
            }
        }

        public string DebugEntries()
        {
            var sb = new StringBuilder();

            foreach (var pair in _entries)
            {
                sb.AppendLine(string.Format("{0} : {1}", pair.Key, GetString(pair.Value.Key)));
            }

            return sb.ToString();
        }
    }
}
