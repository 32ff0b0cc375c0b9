/*
 * Holds the Mixpanel token in a ScriptableObject, loaded on first use from a Resources asset named
 * MixpanelSettings.
 */
using System;

using UnityEngine;

using Object = UnityEngine.Object;

namespace Lorrorio.Mixpanel
{
	public class MixpanelSettings : ScriptableObject
	{
		#region Constants
		private const string mixpanelSettingsAssetName = "MixpanelSettings";
		private const string mixpanelSettingsPath = "Resources";
		private const string mixpanelSettingsAssetExtension = ".asset";
		private const string mixpanelSuffix = "Scripts/MixpanelSettings.cs";

		private static MixpanelSettings instance;
		#endregion

		#region Properties
		[SerializeField]
		private string token = string.Empty;
		
		private static MixpanelSettings Instance
		{
			get
			{
				if (instance == null)
				{
					// Resources.Load returns null when no such asset exists, and the as cast also
					// gives null for an asset of another type.
					instance = Resources.Load(mixpanelSettingsAssetName) as MixpanelSettings;
					// When nothing is found, an in-memory instance with an empty token is created;
					// it is not saved as an asset.
					if (instance == null)
					{
						// If not found, autocreate the asset object.
						instance = CreateInstance<MixpanelSettings>();
					}
				}

				return instance;
			}
		}
		#endregion
		public string Token
		{
			get { return token; }
			// The editor hook runs only when the value actually changes.
			set { if (token != value) {token = value; DirtyEditor();} }
		}

		public static string GetToken {
			get { return Instance.Token; }
		}


		static void DirtyEditor()
		{
		}
	}
}
