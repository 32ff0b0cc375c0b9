/*
 * Wraps a bool as a Mixpanel property whose text is lowercase "true" or "false".
 */
namespace Lorrorio.Mixpanel
{
	public class MixpanelBool : IMixpanelProperty
	{	
		private bool _value;
				
		public MixpanelBool(bool value)
		{
			_value = value;
		}		
		
		public string GetPropertyValue()
		{
			return (_value ? "true" : "false");
		}

		public object GetRawValue()
		{
			return _value;
		}
	}
}
