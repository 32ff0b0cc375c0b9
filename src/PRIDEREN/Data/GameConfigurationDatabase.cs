/*
 * Indexes configuration entities by the Name of their GameConfigurationData; entities without that
 * component are skipped. Value lookups return the stored string, or an empty string after logging
 * an error when the key is missing, and a generic overload converts that string.
 */
using System.Collections;
using System.Collections.Generic;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class GameConfigurationDatabase: MonoBehaviour, IGameConfigurationDatabase
    {
        private readonly Dictionary<string, Entity> _configurations = new Dictionary<string, Entity>();

        public bool Initialized { get; private set; }

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            DB db = Export.SerializationFrontEnd.Accept<DB>(ResourcePaths.GameConfigurations);

            db.Init();

            for (int i = 0; i < db.Entities.Count; i++)
            {
                Entity entity = db.Entities[i];

                GameConfigurationData dataComponent = entity.GetComponent<GameConfigurationData>();

                if (dataComponent != null)
                {
                    // Dictionary.Add throws if two entities share a configuration Name.
                    _configurations.Add(dataComponent.Name, entity);
                }
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        /// <summary>
        /// Returns an empty string both for a missing key, which GetConfiguration also logs, and
        /// for an entity without the component.
        /// </summary>
        public string GetConfigurationValue(string key)
        {
            Entity entity = GetConfiguration(key);

            if (entity != null)
            {
                GameConfigurationData component = entity.GetComponent<GameConfigurationData>();
                return component != null ? component.Value : string.Empty;
            }
            return string.Empty;
        }

        /// <summary>
        /// For example, the stored value "42" read as int gives 42. A missing key produces "", so
        /// Convert.ChangeType throws FormatException for numeric T, while for T = string it returns
        /// "".
        /// </summary>
        public T GetConfigurationValue<T>(string key)
        {
            return (T)System.Convert.ChangeType(GetConfigurationValue(key), typeof(T));
        }

        public Entity GetConfiguration(string key)
        {
            Entity result = null;

            if (!_configurations.TryGetValue(key, out result))
            {
                Debug.LogError(string.Format("[GameConfigurationDatabase] Could not find value for key '{0}'", key));
            }

            return result;
        }

        /// <summary>
        /// Keys come back in the dictionary's enumeration order.
        /// </summary>
        public string[] GetConfigurationKeys()
        {
            string[] result = new string[_configurations.Count];

            int i = 0;

            foreach (KeyValuePair<string, Entity> keyEntity in _configurations)
            {
                result[i++] = keyEntity.Key;
            }

            return result;
        }

        public void Reset()
        {
        }
    }
}
