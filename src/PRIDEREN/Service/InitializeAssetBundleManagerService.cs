/*
 * Exposes the asset bundle manager's initialization as a service request that reports Active while
 * it runs and then yields the manager's own final result.
 */
using Lorrorio.Core;
using Lorrorio.Unity.AssetBundleManager;
using PRIDEREN.Service.Generic;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Service
{
	public class InitializeAssetBundleManagerService : MonoBehaviour, IService
	{
		[SerializeField]
		private AssetBundleManager _assetBundleManager;
		public IEnumerator<IServiceRequestStatus> InitializeAssetBundleManager()
		{	
			var enumerator = _assetBundleManager.Init();
			while(enumerator.MoveNext())
			{	
				yield return ServiceRequestStatus.Active;
			}
			
			// After Init finishes, its last Current becomes this request's final status.
			yield return enumerator.Current;
		}		

		public IServiceRequestFactory InitializeAssetBundleManagerFactory()
		{
			// The lambda calls InitializeAssetBundleManager each time it is invoked, so each
			// request gets a new enumerator.
			return ServiceRequestFactory.CreateFactory(() => InitializeAssetBundleManager());
		}
	}

}
