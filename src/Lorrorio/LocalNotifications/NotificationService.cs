using UnityEngine;
using System;

using Object = UnityEngine.Object;

namespace Lorrorio.LocalNotifications
{
    /// <summary>
    /// Notification service.
    /// </summary>
    public static class NotificationService
    {
        #region Instance
        /// <summary>
        /// The _instance is the INotificationService instance that the static
        /// NotificationService instance wraps. This instance should never be
        /// used outside this class.
        /// </summary>
        private static INotificationService _instance;
        
        /// <summary>
        /// The Instance is the INotificationService instance that the static
        /// NotificationService instance wraps. This will automatically
        /// initialize the platform-specific notification service.
        /// </summary>
        public static INotificationService Instance
        {
            get
            {
                // Created on first access and kept for the rest of the process; Initialize runs
                // once, right after creation.
                if(_instance == null)
                {
                    switch (Application.platform)
                    {
                        case RuntimePlatform.Android:
                            _instance = new AndroidNotificationService();
                            break;
                        case RuntimePlatform.IPhonePlayer:
                            _instance = new iOSNotificationService();
                            break;
                        case RuntimePlatform.WindowsEditor:
                        case RuntimePlatform.OSXEditor:
                        // Editors and any other platform fall through to the mock, so calls there
                        // only log.
                        default:
                            // For the editor and unsupported platforms will go
                            // through the mock service.
							_instance = new MockNotificationService();
                            break;
                    }
                    // Loads stored ids before any caller sees the instance.
                    _instance.Initialize();
                }
                
                return _instance;
            }
        }
        #endregion
    }
}
