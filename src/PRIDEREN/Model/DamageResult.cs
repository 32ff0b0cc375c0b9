/*
 * Damage dealt to one creature, either a fixed amount or death touch, which takes the target's
 * current toughness.
 */
namespace PRIDEREN.Model
{
	public class DamageResult
	{
		private Creature _targetCreature;
		private int _damage;
		private bool m_bDeathTouch;

		public DamageResult(int damage)
		{
			_damage = damage;
		}
		
		public DamageResult(Creature targetCreature, int damage)
		{
			_targetCreature = targetCreature;
			_damage = damage;
		}

        /// <summary>
        /// _damage stays 0 here; the target must not be null, because the Damage getter reads it.
        /// </summary>
        public DamageResult(Creature targetCreature, bool bDeathTouch)
        {
            _targetCreature = targetCreature;
            m_bDeathTouch = bDeathTouch;
        }

		public Creature TargetCreature
		{
			get { return _targetCreature; }
			set { _targetCreature = value; }
		}

		public int Damage
		{
			// Death touch is read again on every get, so a later change in toughness changes the
			// result, and the setter has no effect while death touch is on.
			get { return m_bDeathTouch ? _targetCreature.CurrentToughness : _damage; }
			set { _damage = value; }
		}
	}
}
