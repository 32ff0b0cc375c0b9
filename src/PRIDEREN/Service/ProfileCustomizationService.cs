/*
 * Adds every profile customization entity from the static database to the user profile's
 * customization items.
 */
namespace PRIDEREN.Service
{
	using Lorrorio;
	using PRIDEREN.Controller;
	using PRIDEREN.Data;
	using PRIDEREN.Model;
	using System;
	using System.Collections.Generic;
	using UnityEngine;
	using PRIDEREN.Utilities;

	public static class ProfileCustomizationService
	{
		public static void UpdateAvailableCustomItems(UserProfile pUserProfile, CustomizationItems pCustomizationItem)
		{
			List<Entity> lCustomizationEntities;
			// Any exception while locating or reading the database counts as no entities, so the
			// profile is left unchanged instead of failing.
			try
			{
				lCustomizationEntities = ApplicationContextProxy.StaticDatabaseLocator.Get<IProfileCustomizationDatabase>().GetProfileCustomizations();
			}
			catch (Exception)
			{
				lCustomizationEntities = null;
			}
			if(lCustomizationEntities != null)
			{
				foreach(Entity current in lCustomizationEntities)
				{
					pUserProfile.CustomizationItems.AddEntity(current);
				}
			}
		}
	}
}
