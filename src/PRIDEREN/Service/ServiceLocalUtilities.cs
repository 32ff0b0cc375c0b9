using System;
using UnityEngine;

namespace PRIDEREN.Service
{
    /// <summary>
    /// Reads the local test switches of a service marked LocalTestSupported: whether it runs locally and
    /// the values of its LocalTestParam* attributes, kept in the player preferences a developer sets.
    /// </summary>
    public static class ServiceLocalUtilities
    {
        private static string Key(Type service, string param = null)
        {
            return "LocalTest." + service.Name + (param == null ? string.Empty : "." + param);
        }

        public static bool IsUsingLocalTest(Type service)
        {
            return Attribute.IsDefined(service, typeof(LocalTestSupportedAttribute)) && PlayerPrefs.GetInt(Key(service), 0) == 1;
        }

        public static bool GetLocalTestParamBool(Type service, string name)
        {
            return PlayerPrefs.GetInt(Key(service, name), 0) == 1;
        }

        public static string GetLocalTestParamString(Type service, string name)
        {
            return PlayerPrefs.GetString(Key(service, name), string.Empty);
        }
    }
}
