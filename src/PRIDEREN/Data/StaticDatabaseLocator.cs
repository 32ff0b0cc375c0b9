/*
 * Finds database components attached to the same GameObject as this locator, by interface or class
 * type, and logs an error when the single lookup finds nothing.
 */
using System.Collections.Generic;
using PRIDEREN.Service;
using UnityEngine;

namespace PRIDEREN.Data
{
    public class StaticDatabaseLocator : MonoBehaviour
    {
        public T Get<T>() where T : IDatabase
        {
            var db = GetComponent<T>();
            if (db == null)
            {
                Debug.LogError(string.Format("[StaticDBLocator] Failed to locate db '{0}'", typeof(T)));
            }
            return db;
        }

        public IList<T> GetList<T>() where T : IDatabase
        {
            // Returns every attached component matching T, as an array typed as IList<T>.
            T[] dbs = GetComponents<T>();
            if (dbs == null)
            {
                Debug.LogError(string.Format("[StaticDBLocator] Failed to locate db '{0}'", typeof(T)));
            }
            return dbs;
        }
    } //class
} //namespace
