namespace Solmevio.Utils
{
    /// <summary>
    /// A cooldown of a set length that runs from its creation or its last Reset.
    /// </summary>
    public abstract class OktCooldownBase
    {
        private readonly float _duration;
        private float _startedAt;

        protected OktCooldownBase(float duration)
        {
            _duration = duration;
            _startedAt = Now;
        }

        protected abstract float Now { get; }

        public void Reset()
        {
            _startedAt = Now;
        }

        public float GetRemaining()
        {
            var remaining = _duration - (Now - _startedAt);
            return remaining > 0f ? remaining : 0f;
        }

        public bool IsInCooldown()
        {
            return GetRemaining() > 0f;
        }
    }
}
