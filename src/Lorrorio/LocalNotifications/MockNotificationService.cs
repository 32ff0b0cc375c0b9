using UnityEngine;
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;
using System.Linq;

namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// Mock notification service implementation, just logs the calls and
    /// stores the notification identifiers.
    /// </summary>
    public class MockNotificationService : INotificationService
    {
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
            Debug.Log("[MockNotificationService] Initializing.");
            this._notifications.Clear();
        }

        /// <summary>
        /// Post a notification payload.
        /// </summary>
        /// <param name="notification">Notification.</param>
        public void Post(Notification notification)
        {
            Debug.Log(string.Format("[MockNotificationService] Posting notification ID({0}) Title({1}) Message({2}) Delay({3}).", notification.Id,notification.Title,notification.Message,notification.Delay));
            // Skips ids that are already tracked, so each id appears at most once.
            if(!this._notifications.Contains(notification.Id)){
                this._notifications.Add(notification.Id);
            }
        }

        public List<int> GetAllNotifications (){
            return this._notifications;
        }

        /// <summary>
        /// Cancel a notification payload.
        /// </summary>
        public void Cancel(int notificationId)
        {
            Debug.Log(string.Format("[MockNotificationService] Cancelling notification ID({0}).", notificationId));
            // Remove drops only the first match; duplicates cannot occur here because Post checks
            // for them.
            this._notifications.Remove(notificationId);
        }

        /// <summary>
        /// Cancel all active notifications.
        /// </summary>
        public void CancelAll()
        {
            Debug.Log("[MockNotificationService] Cancelling all notifications.");
            this._notifications.Clear();
        }

        /// <summary>
        /// Clear all notifications.
        /// </summary>
        public void ClearAll()
        {
            // Unlike CancelAll, this leaves the tracked ids in place.
            Debug.Log("[MockNotificationService] Clearing all notifications.");
        }

        public void ClearApplicationIconBadge(){
            Debug.Log("[MockNotificationService] Clear Application Icon Badge.");
        }
    }
}
