/*
 * Loads the profile customization file and keeps, in file order, only the entities that carry
 * ProfileCustomizationItemData; the other entities are dropped.
 */
using System.Collections;
using System.Collections.Generic;
using Export;
using Lorrorio.Unity.Serialization;
using UnityEngine;
using PRIDEREN.Service;
using PRIDEREN.Data;

namespace PRIDEREN.Data
{
    public class ProfileCustomizationDataBase : MonoBehaviour, IProfileCustomizationDatabase
    {
        /// <summary>
        /// Null before Initialize; rebuilt from scratch each time Initialize runs.
        /// </summary>
        private List<Entity> m_lProfileCustomizationItems;

        public IEnumerator<IServiceRequestStatus> Initialize()
        {
            var db = SerializationFrontEnd.Accept<DB>(ResourcePaths.ProfileCustomizationItem);
            db.Init();

            m_lProfileCustomizationItems = new List<Entity>();
            for (var i = 0; i < db.Entities.Count; ++i)
            {
                var entity = db.Entities[i];
                var profileCustomizationItemData = entity.GetComponent<ProfileCustomizationItemData>();
                if (profileCustomizationItemData != null)
                {
                    m_lProfileCustomizationItems.Add(entity);
                }
            }

            Initialized = true;

            yield return ServiceRequestStatus.Success;
        }

        public bool Initialized { get; private set; }

        public List<Entity> GetProfileCustomizations()
        {
            // Returns the stored list itself, so changes made by a caller alter what later callers
            // see.
            return m_lProfileCustomizationItems;
        }

        public void Reset() {}
    }
}
