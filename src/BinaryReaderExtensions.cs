using System;
using System.IO;
public static class BinaryReaderExtensions
{
    /// <summary>
    /// Reads <see cref="T"/> object from binaryfile
    /// </summary>
    public static T ReadStruct<T>(this BinaryReader reader) where T : struct
    {
        int size = System.Runtime.InteropServices.Marshal.SizeOf(typeof(T));
        byte[] bytes = new byte[size];

        reader.Read(bytes, 0, size);

        return StructUtils.FromBytes<T>(bytes);
    }

    /// <summary>
    /// Writes a structure to a <see cref="BinaryWriter"/>
    /// </summary>
    public static void WriteStruct(this BinaryWriter writer, ValueType structObject)
    {
        writer.Write(structObject.GetBytes());
    }
}
