/*
 * Joins each item's ToString text with the separator between items.
 */
namespace Solmevio.Utils
{
    public static class OktArrayUtility
    {
        public static string Join<T>(string separator, T[] items)
        {
            return string.Join(separator, items);
        }
    }
}
