using UnityEngine;
using System;
using System.Collections.Generic;

using Object = UnityEngine.Object;

namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// Platform-specific implementation of the local notification service should subclass
    /// this definition.
    /// </summary>
    public interface INotificationService
    {
        /// <summary>
        /// Initialize the notification storage source and memory.
        /// </summary>
        void Initialize();

        /// <summary>
        /// Post a notification payload.
        /// </summary>
        /// <param name="notification">Notification.</param>
        void Post(Notification notification);

        /// <summary>
        /// Implementations return their internal list, so changes made by the caller affect the
        /// service.
        /// </summary>
        List<int> GetAllNotifications();

        /// <summary>
        /// Cancel a notification payload.
        /// </summary>
        void Cancel(int notificationId);

        /// <summary>
        /// Cancel all active notifications.
        /// </summary>
        void CancelAll();

        /// <summary>
        /// Clear all notifications.
        /// </summary>
        void ClearAll();

		/// <summary>
		/// Clears the application icon badge.
		/// </summary>
        void ClearApplicationIconBadge();
    }
}
