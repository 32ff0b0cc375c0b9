/*
 * Both methods pin a byte array of the struct's marshalled size, so its address stays fixed while
 * Marshal copies between the array and the struct. A finally block frees the pin even when
 * marshalling throws.
 */
using System.IO;
using System.Runtime.InteropServices;

namespace Lorrorio.Utils
{
    /// <summary>
    /// Reads and writes a struct as its fixed-size marshalled bytes.
    /// </summary>
    public static class BinaryStructExtensions
    {
        public static T ReadStruct<T>(this BinaryReader reader) where T : struct
        {
            var bytes = reader.ReadBytes(Marshal.SizeOf(typeof(T)));
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                return (T)Marshal.PtrToStructure(handle.AddrOfPinnedObject(), typeof(T));
            }
            finally
            {
                handle.Free();
            }
        }

        public static void WriteStruct<T>(this BinaryWriter writer, T value) where T : struct
        {
            var bytes = new byte[Marshal.SizeOf(typeof(T))];
            var handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
            try
            {
                // False because the buffer is new and holds nothing that needs freeing first.
                Marshal.StructureToPtr(value, handle.AddrOfPinnedObject(), false);
            }
            finally
            {
                handle.Free();
            }
            // Written once the pin is released.
            writer.Write(bytes);
        }
    }
}
