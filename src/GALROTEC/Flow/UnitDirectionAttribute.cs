/*
 * Property attribute with an optional sub-property name, which stays null when the parameterless
 * constructor is used.
 */
using UnityEngine;

namespace GALROTEC.Flow
{
	public class UnitDirectionAttribute : PropertyAttribute
	{
		
		public UnitDirectionAttribute()
        {
			
        }

		public UnitDirectionAttribute(string subPropertyName)
        {
			this.SubPropertyName = subPropertyName;
        }

		public string SubPropertyName { get; private set; }
	}
}
