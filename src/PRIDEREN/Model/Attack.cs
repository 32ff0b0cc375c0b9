namespace PRIDEREN.Model
{
    /// <summary>
    /// Represents an Attack against another Creature
    /// </summary>
	public class Attack
    {
		/// <summary>
		/// The constructor does not check either creature for null, and both can be replaced later
		/// through the setters.
		/// </summary>
		private Creature _attacker;
		private Creature _blocker;

        /// <summary>
        /// Default constructor
        /// </summary>
		public Attack(Creature attacker, Creature blocker)
        {
            _attacker = attacker;
            _blocker = blocker;
        }

        /// <summary>
        /// The <see cref="Creature"/> attacking
        /// </summary>>
		public Creature Attacker
		{
			get { return _attacker; }
			set { _attacker = value; }
		}

        /// <summary>
        /// The <see cref="Creature"/> being attacked by the <see cref="Attack.Attacker"/>
        /// </summary>
		public Creature Blocker
		{
			get { return _blocker; }
			set { _blocker = value; }
		}
	}
}
