/*
 * Wraps a string as a Mixpanel property; the text and the raw value are the same object.
 */
namespace Lorrorio.Mixpanel
{
	public class MixpanelString : IMixpanelProperty
	{	
		private string _value;
				
		public MixpanelString(string value)
		{
			_value = value;
		}		
		
		public string GetPropertyValue()
		{
			return _value;
		}
		
		public object GetRawValue()
		{
			return _value;
		}
	}
}
