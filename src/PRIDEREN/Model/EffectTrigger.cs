/*
 * Mutable record of a trigger's player, source and source card type, set through plain properties
 * with no checks.
 */
using PRIDEREN.Data;

namespace PRIDEREN.Model
{
	public class EffectTrigger
	{		
		public EffectTrigger()
		{
		}
		
		private string _player;

		public string Player
		{
			get { return _player; }
			set { _player = value; }
		}
		private string _source;

		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}
		private CardType _sourceType;

		public CardType SourceType
		{
			get { return _sourceType; }
			set { _sourceType = value; }
		}
	}
}
