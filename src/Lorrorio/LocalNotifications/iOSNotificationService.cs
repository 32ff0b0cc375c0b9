using UnityEngine;
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using System.Linq;
using Newtonsoft.Json;

namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// iOS notification service.
    /// </summary>
    public class iOSNotificationService : INotificationService
    {
        /// <summary>
        /// The kNotificationKey is used to store the plugin data in a PlayerPrefs
        /// for all active notifications.
        /// </summary>
        const String kNotificationKey = "LOCAL_NOTIFICATIONS";
        
        /// <summary>
        /// The _notifications is a collection of all the active notification
        /// identifiers.
        /// </summary>
        private List<int> _notifications = new List<int>();

        /// <summary>
        /// Initialize the notification storage source and memory.
        /// </summary>
        public void Initialize()
        {
            var serializedArray = PlayerPrefs.GetString(kNotificationKey);
            this._notifications.Clear();
            if (!string.IsNullOrEmpty(serializedArray))
            {
                var notifications = JsonConvert.DeserializeObject<List<int>>(serializedArray);
                foreach(var notification in notifications)
                {
                    this._notifications.Add(notification);
				}
            }
        }

        public List<int> GetAllNotifications (){
            return this._notifications;
        }

        /// <summary>
        /// Post a notification payload.
        /// </summary>
        /// <param name="notification">Notification.</param>
        public void Post(Notification notification)
        {
            // Each id is stored at most once, unlike on Android.
            if(!this._notifications.Contains(notification.Id)){
                this._notifications.Add(notification.Id);
            }
            Save();
        }

        /// <summary>
        /// Cancel a notification payload.
        /// </summary>
        public void Cancel(int notificationId)
        {
            this._notifications.RemoveAll(n => n == notificationId);
            Save();
        }

        /// <summary>
        /// Cancel all active notifications.
        /// </summary>
        public void CancelAll()
        {
            this._notifications.Clear();
            Save();
        }

        /// <summary>
        /// Clear all notifications.
        /// </summary>
        public void ClearAll()
        {
            // Behaves the same as CancelAll here and empties the tracked list.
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
            PlayerPrefs.Save();
        }
    }
}
