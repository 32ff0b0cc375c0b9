namespace Solmevio.Utils
{
    /// <summary>
    /// A value kept once it has been worked out; made from the value and read back by a cast.
    /// </summary>
    public class RenrenorCacheValue<T>
    {
        private readonly T _value;

        public RenrenorCacheValue(T value)
        {
            _value = value;
        }

        public bool HasCache()
        {
            return true;
        }

        public static implicit operator RenrenorCacheValue<T>(T value)
        {
            return new RenrenorCacheValue<T>(value);
        }

        public static explicit operator T(RenrenorCacheValue<T> cache)
        {
            return cache._value;
        }
    }
}
