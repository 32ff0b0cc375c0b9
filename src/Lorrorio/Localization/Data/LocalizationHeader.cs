using System.Runtime.InteropServices;

namespace Lorrorio.Localization.Data
{
    /// <summary>
    /// Fixed-size head of a localization file: format version and how many locale definitions
    /// follow it.
    /// </summary>
    [StructLayout(LayoutKind.Sequential, CharSet = CharSet.Ansi, Pack = 1)]
    public struct LocalizationHeader
    {
        public short Version;
        [MarshalAs(UnmanagedType.ByValTStr, SizeConst = 32)]
        public string VersionTag;
        public int LocalesCount;
    }
}
