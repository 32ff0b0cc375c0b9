/*
 * Opens the app's store page so the user can rate it, building a Google Play market link or an
 * Amazon link from the bundle identifier.
 */
using UnityEngine;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.Social
{
	public static class RateMyApp
	{
		public static void ShowUI()
		{
			string sBundleBuildIdentifier = BuildInfo.BundleBuildIdentifier;
			string sLinkUrl = string.Empty;

			if ( BuildInfo.AppStoreId == StoreId.GooglePlay )
				sLinkUrl = string.Format( "market://details?id={0}", sBundleBuildIdentifier );
			else if ( BuildInfo.AppStoreId == StoreId.Amazon )
				sLinkUrl = string.Format( "http://www.amazon.com/gp/mas/dl/android?p={0}", sBundleBuildIdentifier );

			// Nothing opens for other stores, whose link stays empty, or when the bundle
			// identifier is empty.
			if ( string.IsNullOrEmpty( sBundleBuildIdentifier ) == false &&
				string.IsNullOrEmpty( sLinkUrl ) == false )
			{
				Application.OpenURL( sLinkUrl );
			}
		}
	}
}
