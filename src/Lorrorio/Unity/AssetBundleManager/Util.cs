/*
 * Derives a bundle name from a file name. When BuildInfo says bundle builds append a hash, the
 * last 33 characters are cut, so a shorter name throws ArgumentOutOfRangeException.
 */
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.Unity.AssetBundleManager
{
    public static class Util
    {

        private const int _suffixLength = 33;

        public static string ParseBundleName(string fileName)
        {
            if (BuildInfo.ConfiguredItemBuildNeedsAppendHashToAssetId(ConfiguredItem.bundle))
            {

                return fileName.Substring(0, fileName.Length - _suffixLength);
            }
            else
            {
                return fileName;
            }

        }

        private static int GetSuffixLength(string fileName)
        {
            return fileName.Length - fileName.LastIndexOf('_');
        }
    }
}
