using System;
using System.Runtime.InteropServices;

public static class StructUtils
{
    /// <summary>
    /// Converts a struct to it's byte array representation
    /// </summary>
    public static byte[] GetBytes(ValueType stuctObject)
    {
        return stuctObject.GetBytes();
    }

    /// <summary>
    /// Converts a byte array to a <see cref="T"/> struct
    /// </summary>
    public static T FromBytes<T>(byte[] bytes) where T : struct
    {
        T result;
        GCHandle handle = GCHandle.Alloc(bytes, GCHandleType.Pinned);
        try
        {
            IntPtr intPtr = handle.AddrOfPinnedObject();
            result = (T)Marshal.PtrToStructure(intPtr, typeof(T));
        }
        finally
        {
            handle.Free();
        }

        return result;
    }
}
