/*
 * Gives a null test that can be used as a chained call on any object reference.
 */
namespace Lorrorio.Core.Extensions
{
    public static class ObjectExtensions
    {
        public static bool IsNotNull(this object self)
        {
            return self != null;
        }
    }
}
