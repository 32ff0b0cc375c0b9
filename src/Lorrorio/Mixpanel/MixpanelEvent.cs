/*
 * Holds an event name plus named property wrappers built by MixpanelFactory. It exposes them as a
 * flat comma-delimited string, as string-valued or raw-valued dictionaries, or as the live
 * dictionary.
 */
using System.Collections.Generic;

namespace Lorrorio.Mixpanel
{
	public class MixpanelEvent
	{
		#region Structures		
		string _eventKey;
		Dictionary<string,IMixpanelProperty>   _properties;
		char delimiter = ',';

		public MixpanelEvent(string eventName)
		{
			_eventKey = eventName;
			_properties = new Dictionary<string, IMixpanelProperty>();
		}

		public void AddProperty(string propertyName, object propertyValue)
		{
			var kvp = MixpanelFactory.CreateMixpanelProperty(propertyName,propertyValue);
			// Dictionary.Add throws ArgumentException when the name already exists; use
			// ReplaceProperty to overwrite.
			_properties.Add(kvp.Key, kvp.Value);
		}

		public void ReplaceProperty(string propertyName, object propertyValue)
		{
			// Remove does nothing for a missing name, so ReplaceProperty also works for new
			// properties.
			_properties.Remove(propertyName);
			this.AddProperty(propertyName, propertyValue);
		}

		/// <summary>
		/// Returns the IMixpanelProperty wrapper, not its raw value, or null when the name is
		/// absent.
		/// </summary>
		public object GetProperty(string sKey)
		{
			if (_properties.ContainsKey(sKey))
				return _properties[sKey];
			return null;
		}

		#endregion

		#region Accessors
				
		public string Properties
		{
			get {
				// Each pair adds key, comma, value, comma, so level=3 and won=true give
				// "level,3,won,true," with a trailing comma. An event with no properties gives an
				// empty string.
				string props = string.Empty;
				foreach (KeyValuePair<string, IMixpanelProperty> pair in _properties){
					props += pair.Key;
					props += delimiter;
					props += pair.Value.GetPropertyValue();
					props += delimiter;
				}

			    return props;
			}
		}

		public Dictionary<string,string> PropertiesDict
		{
			get {
				var dict = new Dictionary<string, string>();
				foreach (KeyValuePair<string, IMixpanelProperty> pair in _properties){
					dict[pair.Key] = pair.Value.GetPropertyValue();
				}

			    return dict;
			}
		}

		public Dictionary<string,object> PropertiesDictRaw
        {
            get {
                var dict = new Dictionary<string, object>();
                foreach (KeyValuePair<string, IMixpanelProperty> pair in _properties){
                    dict[pair.Key] = pair.Value.GetRawValue ();
                }

                return dict;
            }
        }
        
        public Dictionary<string,IMixpanelProperty> PropertiesRaw
        {
            get {
                return _properties;
            }
        }
        
        public string Name
        {
			get { return _eventKey; }
        }

		public override string ToString ()
		{
			var str = this.Name + ": ";
			foreach (KeyValuePair<string, IMixpanelProperty> pair in _properties){
					// Each pair is appended after a comma, so an event named Buy with level=3
					// gives "Buy: , level[3]".
					str = string.Format("{0}, {1}[{2}]", str, pair.Key, pair.Value.GetPropertyValue());
			}
			return str;
		}
		#endregion
	}
}
