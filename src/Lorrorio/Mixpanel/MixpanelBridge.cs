/*
 * Static facade that forwards analytics calls to a Java object created with the current Android
 * activity and a token. Init must run first, because every other method calls straight into the
 * cached Java object and throws a NullReferenceException while it is null. Event properties cross
 * the bridge as the comma-delimited string from MixpanelEvent.Properties.
 */
using Lorrorio.Core;
using Lorrorio.Unity.BuildTools;
using UnityEngine;

namespace Lorrorio.Mixpanel
{	
	public static class MixpanelBridge
	{
		#region AndroidJavaBridges
		static AndroidJavaObject _mixpanelBridge = null;
		#endregion
				
		#region MixpanelBridg
		public static void Init()
		{
			// The token comes from BuildInfo. Calling Init again replaces the cached Java object
			// with a new one.
			InitJavaObject(BuildInfo.ServiceMixpanelToken);
		}
			
		static void InitJavaObject(string token)
		{
			#region Android
			{
				using(var c = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
				{
					var activity = c.GetStatic<AndroidJavaObject>("currentActivity");
					_mixpanelBridge = new AndroidJavaObject("com.lorrorio.mixpanel.MixpanelBridge", activity, token);                        
				}
			}
			#endregion		
		}		
		#endregion
		#region Mixpanel functions
		public static void TrackEvent(MixpanelEvent mpEvent)
		{		
			#region Native library
			{
			  	// Passes the flattened string, for example "level,3,won,true,", not a dictionary,
			  	// so keys and values alternate in one argument.
			  	_mixpanelBridge.Call("TrackEventWithProperties", mpEvent.Name, mpEvent.Properties);
			}
			#endregion
		}
				
		public static void AddSuperProperties(MixpanelEvent mpEvent)
		{		
			#region Native library
			{
			  	_mixpanelBridge.Call("AddSuperProperties", mpEvent.Properties);
			}
			#endregion
		}
		
		public static void IdentifyUser(string userId)
		{		
			#region Native library
			{
			  	_mixpanelBridge.Call("IdentifyUser", userId);
			}
			#endregion
		}
		
		public static void Alias(string alias, string userId)
		{		
			#region Native library
			{
			  	_mixpanelBridge.Call("Alias", alias, userId);
			}
			#endregion
		}
		
		public static void Flush()
		{		
			#region Native library
			{
			  	_mixpanelBridge.Call("Flush");
			}
			#endregion
		}
		#endregion
		#region Mixpanel people functions
		public static void SetValue(string propertyName, string value)
		{		
			#region Native library
			{
				_mixpanelBridge.Call("SetPeopleStringValue",propertyName,value);
			}
			#endregion
		}
		
		public static void SetValue(string propertyName, int value)
		{		
			#region Native library
			{
				// The int is widened to double for the double-valued Java method; for example, 5
				// is sent as 5.0.
				_mixpanelBridge.Call("SetPeopleDoubleValue",propertyName,(double)value);
			}
			#endregion
		}
		
		public static void IncrementValue(string propertyName, int value)
		{		
			#region Native library
			{
				_mixpanelBridge.Call("IncrementPeopleValue",propertyName,(double)value);
			}
			#endregion
		}
		
		public static void TrackRevenue(double value)
		{		
			#region Native library
			{
				_mixpanelBridge.Call("TrackRevenue",value);
			}
			#endregion
		}
		#endregion
		#region Notifications
		public static void InitPushNotification(string senderID)
		{		
			#region Native library
			{
				_mixpanelBridge.Call("InitPushNotification",senderID);
			}
			#endregion
		}
		
		public static string GetAdvertiserID()
		{	
			#region Native library
			{
				return _mixpanelBridge.Call<string>("GetUserAAID");
			}
			#endregion
		}
		
		public static bool IsAdvertiserIDEnabled()
		{	
			#region Native library
			{
				// True only when the Java call returns a non-null, non-empty id. Each call makes a
				// fresh call across the bridge.
				return !string.IsNullOrEmpty( GetAdvertiserID() );
			}
			#endregion
		}
		
		#endregion
	}
}
