/*
 * Schedules and cancels Android local notifications through a Java bridge class, and keeps a saved
 * list of the notification ids it has posted. Initialize loads that id list from PlayerPrefs as
 * JSON. Post, Cancel, CancelAll and ClearAll first make the native call, then update the list and
 * write it back through Save, so the stored list follows every change. Each native call fetches
 * and caches the Unity activity, then queues a runnable on the Android UI thread that creates the
 * bridge object if needed and invokes one static Java method. The activity and bridge handles are
 * static, so every instance shares them.
 */
using UnityEngine;
using System;
using System.Collections;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using Newtonsoft.Json;

namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// Android notification service.
    /// </summary>
    public class AndroidNotificationService : INotificationService
    {
        #region PlayerPrefs Keys
        /// <summary>
        /// These strings are the JSON property names of the payload that CreateNotificationPayload
        /// builds and PostNative hands to scheduleLocalNotification.
        /// </summary>
        public const String kFireDate            = "fire-date";
        public const String kAlertBody           = "alert-body";
        public const String kRepeatIntervalKey   = "repeat-interval";
        public const String kIsRemoteNotification= "is-remote-notification";
        public const String kUserInfo            = "user-info";
        public const String kTickerText          = "ticker-text";
        public const String kContentTitle        = "content-title";
        public const String kContentText         = "content-text";
        public const String kNotificationTag     = "notification-tag";
        public const String kNotificationTypeId  = "notification-type";
        public const String kNotificationId      = "notification-identifier";
        #endregion
        
        #region Notification storage
        /// <summary>
        /// The kNotificationKey is used to store the plugin data in a PlayerPrefs
        /// for all active notifications.
        /// </summary>
        const String kNotificationKey      = "LOCAL_NOTIFICATIONS";

        /// <summary>
        /// The _notifications is a collection of all the active notification
        /// identifiers.
        /// </summary>
        private List<int> _notifications = new List<int>();
        #endregion 

		/// <summary>
		/// Cached Android activity. Because it is static, it is fetched from
		/// UnityPlayer.currentActivity once, on the first native call of any instance, and reused
		/// afterwards.
		/// </summary>
		private static AndroidJavaObject        _activityContext = null;

        /// <summary>
        /// Initialize the notification storage source and memory.
        /// </summary>
        public void Initialize()
        {
            // GetString returns an empty string when the key is absent, so a first run skips
            // deserialization and leaves the list empty.
            var serializedArray = PlayerPrefs.GetString(kNotificationKey);
            // Clearing first makes a repeated Initialize replace the in-memory list rather than
            // append to it.
            this._notifications.Clear();
            if (!string.IsNullOrEmpty(serializedArray))
            {
                // The stored value is the JSON array written by Save; for example, "[3,7]"
                // restores ids 3 and 7.
                var notifications = JsonConvert.DeserializeObject<List<int>>(serializedArray);
                foreach(var notification in notifications)
                {
                    this._notifications.Add(notification);
				}
            }
        }

        /// <summary>
        /// Returns the live list, not a copy. A caller that edits it changes this service's state,
        /// and the next Save persists that change.
        /// </summary>
        public List<int> GetAllNotifications (){
            return this._notifications;
        }

        /// <summary>
        /// Post a notification payload.
        /// </summary>
        /// <param name="notification">Notification.</param>
        public void Post(Notification notification)
        {
            // Native scheduling runs first and swallows its own exceptions, so the id is recorded
            // and saved even when the native call fails.
            PostNative(notification);
            // The id is appended without a duplicate check, so posting the same id twice stores it
            // twice. Cancel's RemoveAll drops every copy.
            this._notifications.Add(notification.Id);
            Save();
        }

        /// <summary>
        /// Cancel a notification payload.
        /// </summary>
        public void Cancel(int notificationId)
        {
			CancelNative(notificationId);
            // RemoveAll removes every occurrence of the id. An unknown id leaves the list
            // unchanged but still triggers a save.
            this._notifications.RemoveAll(n => n == notificationId);
            Save();
        }

        /// <summary>
        /// Cancel all active notifications.
        /// </summary>
        public void CancelAll()
        {
			// CancelAll and ClearAll differ only in the Java method they call; both empty the
			// stored list.
			CancelAllNative();
            this._notifications.Clear();
            Save();
        }

        /// <summary>
        /// Clear all notifications.
        /// </summary>
        public void ClearAll()
        {
            ClearAllNative();
            this._notifications.Clear();
            Save();
        }

        public void ClearApplicationIconBadge(){
        }

        /// <summary>
        /// Save all the currently active notifications as a JSON string.
        /// </summary>
        void Save()
        {

            // Update the PlayerPrefs serialized list
            PlayerPrefs.SetString(kNotificationKey, JsonConvert.SerializeObject(this._notifications));
            // PlayerPrefs.Save writes to disk now rather than waiting for the application to quit.
            PlayerPrefs.Save();
        }

        #region Native integration
        /// <summary>
        /// Creates the notification payload for the native SDK.
        /// </summary>
        public static IDictionary CreateNotificationPayload(Notification notification)
        {
            // Builds a string-keyed dictionary that JsonConvert later turns into a JSON object for
            // the Java side. The message is sent as both content text and ticker text.
            IDictionary notificationParams = new Dictionary<string, object>();
            notificationParams[AndroidNotificationService.kContentText]  = notification.Message;
        
            IDictionary userInfoDic = new Dictionary<string, object>();
            // The id is nested under the user-info key, not placed at the top level. CancelNative
            // later passes the same integer as a string.
            userInfoDic[AndroidNotificationService.kNotificationId] = notification.Id;
            notificationParams[AndroidNotificationService.kUserInfo]     = userInfoDic;
            // The fire-date key carries the notification's Delay value unchanged; nothing here
            // converts it to an absolute time.
            notificationParams[AndroidNotificationService.kFireDate]     = notification.Delay;
            notificationParams[AndroidNotificationService.kRepeatIntervalKey] = notification.RepeatInterval;
            notificationParams[AndroidNotificationService.kContentTitle]    = notification.Title;
            notificationParams[AndroidNotificationService.kTickerText]   = notification.Message;
            notificationParams[AndroidNotificationService.kNotificationTag]  = notification.Tag;
            notificationParams[AndroidNotificationService.kNotificationTypeId] = notification.TypeId;

            return notificationParams;
        }

        /// <summary>
        /// Bridge handle, created on the UI thread on first use and shared by all instances.
        /// CallStatic invokes static methods of its Java class.
        /// </summary>
        private static AndroidJavaObject _localNotificationsBridge = null;
        private void PostNative(Notification notification)
        {
            try
            {
                // The payload is built on the calling thread and captured by the runnable, which
                // serializes it to JSON when it runs on the UI thread.
                IDictionary androidPayload = CreateNotificationPayload(notification);
                // The using block disposes only the UnityPlayer class handle; the activity taken
                // from it stays cached in the static field.
                using (var unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    // The try block covers only creating and queuing the runnable. Code inside the
                    // delegate runs later on the Android UI thread, outside this catch.
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        _localNotificationsBridge.CallStatic("scheduleLocalNotification", JsonConvert.SerializeObject(androidPayload));
                    }));
                }
            }
            catch
            {
                // Any exception is logged and swallowed, so callers never see a native failure.
                UnityEngine.Debug.LogError("[AndroidNotificationService] Post native notification failed.");
            }
        }

        private void CancelNative(int notificationId)
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        // The id is sent as its decimal string; for example, 42 becomes "42".
                        _localNotificationsBridge.CallStatic("cancelLocalNotification", notificationId.ToString());
                    }));
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("[AndroidNotificationService] Cancel native notification failed.");
            }
        }

        private void CancelAllNative()
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        _localNotificationsBridge.CallStatic("cancelAllLocalNotifications");
                    }));
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("[AndroidNotificationService] Cancel all native notifications failed.");
            }            
        }

        private void ClearAllNative()
        {
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        _localNotificationsBridge.CallStatic("clearAllNotifications");
                    }));
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("[AndroidNotificationService] Clean all native notifications failed.");
            }              
        }

        /// <summary>
        /// Forwards the Unity pause state to the Java bridge: true calls onApplicationPause and
        /// false calls onApplicationResume. The runnable captures the flag.
        /// </summary>
        public void OnApplicationPause(bool isPaused){
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        if (isPaused) {
                            _localNotificationsBridge.CallStatic("onApplicationPause");
                        } else {
                            _localNotificationsBridge.CallStatic("onApplicationResume");
                        }
                    }));
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("[AndroidNotificationService] Application Pause failed.");
            }          
        }

        /// <summary>
        /// Tells the Java bridge the application is quitting, using the same UI-thread runnable
        /// path as the other native calls.
        /// </summary>
        public void OnApplicationQuit(){
            try
            {
                using (AndroidJavaClass unityPlayer = new AndroidJavaClass("com.unity3d.player.UnityPlayer"))
                {
                    if(_activityContext == null) _activityContext = unityPlayer.GetStatic<AndroidJavaObject>("currentActivity");
                    _activityContext.Call("runOnUiThread", new AndroidJavaRunnable(delegate () {
                        if(_localNotificationsBridge == null) _localNotificationsBridge = new AndroidJavaObject("com.lorrorio.localnotifications.NotificationHandler");
                        _localNotificationsBridge.CallStatic("onApplicationQuit");
                    }));
                }
            }
            catch
            {
                UnityEngine.Debug.LogError("[AndroidNotificationService] Application Quit failed.");
            }
        }
        #endregion
    }
}
