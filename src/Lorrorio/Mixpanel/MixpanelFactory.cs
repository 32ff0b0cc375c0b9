/*
 * Wraps any value in the matching property type, chosen by the full name of its runtime type.
 */
using UnityEngine;
using System.Collections.Generic;

namespace Lorrorio.Mixpanel
{
	public static class MixpanelFactory 
	{
		public static KeyValuePair<string, IMixpanelProperty> CreateMixpanelProperty(string propertyName, object propertyValue)
		{	
			IMixpanelProperty mixpanelProperty;
			if (propertyValue != null) {
	            // Only exact string, int and bool types get typed wrappers. Anything else, such as
	            // a long or a float, becomes a MixpanelString of its ToString text, so its raw
	            // value is that string too.
	            switch (propertyValue.GetType().ToString()) {
	                case "System.String":                
	                    mixpanelProperty = new MixpanelString((string) propertyValue);
	                    break;

	                case "System.Int32":
	                    mixpanelProperty = new MixpanelInt((int) propertyValue);
	                    break;

	                case "System.Boolean":
	                	mixpanelProperty = new MixpanelBool((bool) propertyValue);
	                    break;
	            
	                default:
	                    mixpanelProperty = new MixpanelString(propertyValue.ToString());
	                    break;
	            }
	        } else {
	            // A null value is stored as the literal text "null".
	            mixpanelProperty = new MixpanelString("null");
	        }
			return new KeyValuePair<string, IMixpanelProperty>(propertyName, mixpanelProperty);
		}
	}
}
