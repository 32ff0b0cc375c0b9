/*
 * Carries one damage amount from a shared static pool. CreateFromPool takes an instance and sets
 * both the initial and final amounts to the given value, the caller adjusts FinalAmount, and
 * Release puts the instance back.
 */
using Lorrorio.Core;
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
    public class DamageInstance : IPoolable
    {
        static ObjectPool<DamageInstance> _pool = new ObjectPool<DamageInstance>();

        int _initialAmount;
        int _finalAmount;

        public int InitialAmount
        {
            get { return _initialAmount; }
            set { _initialAmount = value; }
        }

        public int FinalAmount
        {
            get { return _finalAmount; }
            set { _finalAmount = value; }
        }

        /// <summary>
        /// A zero or negative final amount counts as no damage taken.
        /// </summary>
        public bool DidTakeDamage { get { return _finalAmount > 0; } }

        public static DamageInstance CreateFromPool(int amount = 0)
        {
            DamageInstance instance = _pool.Get();
            // Both fields are set here because a reused instance still holds the amounts from its
            // last use.
            instance._initialAmount = amount;
            instance._finalAmount = amount;
            return instance;
        }

        public void Release()
        {
            // The instance goes back to the shared pool, so the caller must stop using it.
            _pool.Put(this);
        }
    }
}
