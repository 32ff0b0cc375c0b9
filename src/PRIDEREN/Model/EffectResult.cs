/*
 * Holds one settable Source string and nothing else.
 */
namespace PRIDEREN.Model
{
	public class EffectResult
	{
		public EffectResult()
		{
		}
		
		private string _source;

		public string Source
		{
			get { return _source; }
			set { _source = value; }
		}
	}
}
