/*
 * Configuration by key, as a raw string, a converted T or the whole entity, plus all keys.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data
{
    public interface IGameConfigurationDatabase : IDatabase
    {
        string GetConfigurationValue(string key);
        T GetConfigurationValue<T>(string key);
        Entity GetConfiguration(string key);
        string[] GetConfigurationKeys();
    }
}
