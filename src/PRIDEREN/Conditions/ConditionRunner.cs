/*
 * Maps each ConditionType to one resolver instance found by reflection, then runs and describes
 * conditions through that map. The static constructor scans the Assembly-CSharp assembly for
 * ConditionBase subclasses marked with ConditionResolverAttribute and instantiates each one once.
 * The private Check applies Inverse to a resolver's result. The public Check combines a list of
 * conditions with AND or OR semantics depending on bHasOptionalConditions.
 */
using System;
using System.Collections.Generic;
using System.Reflection;
using UnityEngine;
using PRIDEREN.Controller;
using PRIDEREN.Data;
using PRIDEREN.Model;
using PRIDEREN.Abilities;
using Opencoding.Console;

namespace PRIDEREN.Conditions
{
	public class ConditionResolverAttribute : Attribute
	{
		private ConditionType _type;
		public ConditionResolverAttribute(ConditionType type)
		{
			_type = type;
		}
		
		public ConditionType type
		{
			get { return _type; }
		}
	}

	public class ConditionRunner
	{
		private static Dictionary<ConditionType, ConditionBase> _resolvers;

		static ConditionRunner()
		{
			_resolvers = new Dictionary<ConditionType, ConditionBase>();

			// Activator.CreateInstance needs each resolver to have a public parameterless
			// constructor.
			Assembly asm = Assembly.Load("Assembly-CSharp");
			Type[] types = asm.GetTypes();

			for (int t = 0, max = types.Length; t < max ; ++t )
			{
				Type type = types[t];
				
				if (type.IsSubclassOf(typeof(ConditionBase)))
				{
					object[] attributes = type.GetCustomAttributes(true);
					for (int a = 0, maxattribs = attributes.Length; a < maxattribs; ++a)
					{
						object attribute = attributes[a];
						
						if (attribute is ConditionResolverAttribute)
						{
							ConditionResolverAttribute condition = attribute as ConditionResolverAttribute;

							// When two types claim the same condition type, the first one in
							// GetTypes order is kept and later ones are ignored.
							if (!_resolvers.ContainsKey(condition.type))
							{
								_resolvers.Add(condition.type, Activator.CreateInstance(type) as ConditionBase);
							}
						}
					}
				}
			}
		}

		private static bool Check (AbilityEventData abilityEventData, ConditionData conditionData)
		{


			ConditionBase resolver;

			// An unregistered type logs an error and returns false; Inverse does not apply to that
			// false.
			if (false == _resolvers.TryGetValue (conditionData.Type, out resolver)) 
			{
				Debug.LogError (string.Format ("[ConditionRunner] Unable to resolve type '{0}', No implementation was found.", conditionData.Type));
				
				return false;
			}

			bool bResult = resolver.Check (abilityEventData, conditionData);

			// Inverse flips only a result that the resolver actually computed.
			if (conditionData.Inverse) {
				bResult = !bResult;
			}

			return bResult;
		}

		/// <summary>
		/// Without optional conditions, any failing entry returns false at once, which is AND. With
		/// optional conditions, every entry is evaluated and one passing entry is enough, which is
		/// OR. Example: results [true, false] give false for AND and true for OR. A null or empty
		/// list returns bSucceedIfHasNoConditions.
		/// </summary>
		public static bool Check (AbilityEventData abilityEventData, List<ConditionData> lConditionDatas, bool bHasOptionalConditions, bool bSucceedIfHasNoConditions = true){
			if (null != lConditionDatas && 0 < lConditionDatas.Count)
			{
				bool bResult = false;
				foreach (ConditionData conditionData in lConditionDatas)
				{
					if (ConditionRunner.Check (abilityEventData, conditionData))
					{
						bResult = true;
					}
					else if (false == bHasOptionalConditions)
					{
						return false;
					}
				}	

				return bResult;
			}

			return bSucceedIfHasNoConditions;
		}

		public static string GetDescription (CardData card, ConditionData conditionData)
		{
			ConditionBase resolver;
			if (false == _resolvers.TryGetValue (conditionData.Type, out resolver)) 
			{
				// "NO_IMP" marks a condition type that has no registered resolver.
				return "NO_IMP";
			}
			
			return resolver.GetDescription (card, conditionData);
		}
	}
}
