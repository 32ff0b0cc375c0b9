/*
 * Lazily creates one shared IPurchaseService chosen by the running platform: Google billing on
 * Android, Apple on iPhone, and the mock in the macOS and Windows editors.
 */
using UnityEngine;
using Lorrorio.Unity.BuildTools;

namespace Lorrorio.IAP
{
	public class PurchaseService
	{
		static IPurchaseService _instance = null;
		
		public static IPurchaseService Instance
		{
			get
			{
		    // On any other platform no case matches, so Instance stays null and the check runs
		    // again on every access.
		    if (_instance == null)
		    {
		    	StoreId eStoreId = BuildInfo.AppStoreId;
				
		    	switch (Application.platform)
		    	{
		    		case RuntimePlatform.Android:
						_instance = new GooglePurchaseService();
						break;
		    		case RuntimePlatform.IPhonePlayer:
		    			_instance = new ApplePurchaseService();
		    			break;
		    		case RuntimePlatform.OSXEditor:
		    		case RuntimePlatform.WindowsEditor:
		    			_instance = new MockPurchaseService();
		    			break;
		    	}
		    }
		    
		    return _instance;
			}
		}
	}
}
