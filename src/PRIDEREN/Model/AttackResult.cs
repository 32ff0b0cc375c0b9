using System.Collections.Generic;

namespace PRIDEREN.Model
{
	/// <summary>
	/// Groups the attacking creature with its damage entries; Damage stays null until a list is
	/// assigned.
	/// </summary>
	public class AttackResult
	{
		private Creature _attacker;
		private List<DamageResult> _damage;

		public AttackResult()
		{
		}

		public Creature Attacker
		{
			get { return _attacker; }
			set { _attacker = value; }
		}
		
		public List<DamageResult> Damage
		{
			get { return _damage; }
			set { _damage = value; }
		}
	}
}
