/*
 * Holds what a finished encounter yields: earned currencies and experience, the encounter that
 * follows, mastered card ids and progress parameters.
 */
using PRIDEREN.Controller;
using PRIDEREN.Service;
using System.Collections.Generic;

namespace PRIDEREN.Model
{
	public class EncounterResult
	{
		public int SoftCurrencyEarned { get; set; }
		public int HardCurrencyEarned { get; set; }
		public int EliteCurrencyEarned { get; set; }
		public int ExperienceEarned { get; set; }

		public Encounter NextEncounter { get; set; }
        public List<int> MasteredCardIds { get; set; }
		public PlayerProgressParameters PlayerProgressParameters { get; set; }
	}
}
