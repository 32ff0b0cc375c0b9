using System.Collections.Generic;
using UnityEngine;

namespace Solmevio.Utils
{
    public static class DebugUtils
    {
        private static readonly HashSet<string> s_pLogged = new HashSet<string>();

        /// <summary>
        /// Logs the formatted warning the first time that text comes; repeats of it are dropped.
        /// </summary>
        public static void LogWarningFormatOnce(string format, params object[] args)
        {
            string message = string.Format(format, args);
            if (s_pLogged.Add(message))
            {
                Debug.LogWarning(message);
            }
        }
    }
}
