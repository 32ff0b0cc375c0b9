/*
 * Wraps an int as a Mixpanel property whose property value is its ToString text.
 */
namespace Lorrorio.Mixpanel
{
	public class MixpanelInt : IMixpanelProperty
	{	
		private int _value;
				
		public MixpanelInt(int value)
		{
			_value = value;
		}		
		
		public string GetPropertyValue()
		{
			return _value.ToString();
		}

		public object GetRawValue()
		{
			return _value;
		}
	}
}
