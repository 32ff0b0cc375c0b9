/*
 * Pairs one special rule's data with the encounter it belongs to; Create wraps the data, and the
 * Encounter constructor sets the back-reference.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
	public class EncounterSpecialRule
    {
        private Encounter _encounter;

        private EncounterSpecialRuleData _data;

        #region Constructors
        public EncounterSpecialRule(EncounterSpecialRuleData data)
		{
            _data = data;
        }

        /// <summary>
        /// Stays null until the owning encounter's constructor assigns it.
        /// </summary>
        public Encounter Encounter
        {
            get { return _encounter; }
            set { _encounter = value; }
        }

        public EncounterSpecialRuleData Data
        {
            get { return _data; }
        }

        public static EncounterSpecialRule Create(EncounterSpecialRuleData data)
        {
            return new EncounterSpecialRule(data);
        }
        #endregion
    }
}
