using System;
using System.Runtime.InteropServices;

public static class StructExtensions
{
	/// <summary>
	/// Converts a struct to it's byte array representation
	/// </summary>
    public static byte[] GetBytes(this ValueType value)
    {
        int size = Marshal.SizeOf(value);
        IntPtr ptr = Marshal.AllocHGlobal(size);
        byte[] bytes = new byte[size];

        Marshal.StructureToPtr(value, ptr, false);
        Marshal.Copy(ptr, bytes, 0, size);
        Marshal.FreeHGlobal(ptr);

        return bytes;
    }
}
