using System.Runtime.InteropServices;

namespace Lorrorio.Localization.Data
{
    /// <summary>
    /// Fixed-size record of one locale in a localization file: its code and where its strings
    /// start.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct LocaleDefinition
    {
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 16)]
        public string Code;
        public long Offset;
    }
}
