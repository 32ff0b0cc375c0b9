/*
 * Wraps customization entities carrying ProfileCustomizationItemData, answering questions from the
 * item's objective conditions. IsVIP, GetCard and GetPlaneswalker each look only at the first
 * EntityIds entry of a matching condition. CustomizationItems collects the wrappers without
 * duplicate entity ids, so call AddEntity first. UpdateUnlockedState then stores each item's
 * unlock result, taken from GameUtility and the user profile. GetItems returns a filtered copy by
 * item type and unlocked state, so unlock filtering depends on UpdateUnlockedState having run.
 */
using PRIDEREN.Data;
using PRIDEREN.Utilities;
using System.Collections.Generic;
using System;
using Lorrorio.Localization;

namespace PRIDEREN.Model
{
    public class CustomizationItem
    {
        private PRIDEREN.Data.Entity m_pEntity;
		/// <summary>
		/// Taken from the entity once in the constructor; every getter below reads it.
		/// </summary>
		private ProfileCustomizationItemData m_pData;
        /// <summary>
        /// Stays false until SetUnlocked runs, which CustomizationItems.UpdateUnlockedState does
        /// for each item.
        /// </summary>
        private bool m_bUnlocked;

        public CustomizationItem(PRIDEREN.Data.Entity pEntity)
        {
            m_pEntity = pEntity;
            m_pData = pEntity.GetComponent<ProfileCustomizationItemData>();
        }

        public string GetEntityId()
        {
            return m_pEntity.Id;
        }

        public string GetId()
        {
            return m_pData.Id;
        }

        public ProfileCustomizationItemData GetData()
        {
            return m_pData;
        }

		public ProfileCustomizationItemType GetItemType()
        {
            return m_pData.ItemType;
        }

        public bool IsUnlocked()
        {
            return m_bUnlocked;
        }

        /// <summary>
        /// Returns true at the first ProfileSegment condition whose first entity id is exactly
        /// "VIP"; false when there are no conditions or none match.
        /// </summary>
        public bool IsVIP()
        {   
            foreach (PRIDEREN.Data.ObjectiveCondition oCond in m_pData.Conditions)
            {   
                 if(oCond.ObjectiveType == PRIDEREN.Data.ObjectiveType.ProfileSegment)
                    if(oCond.EntityIds[0] == "VIP")
                          return true;
            }
            return false;
        }

        public void SetUnlocked(bool bUnlocked)
        {
            m_bUnlocked = bUnlocked;
        }

        public SeriesType GetDisplayAssetSetType()
        {
            // Enum.Parse is case-sensitive and throws ArgumentException when DisplayAssetSet names
            // no SeriesType member, or ArgumentNullException when it is null.
            return (SeriesType)Enum.Parse(typeof(SeriesType), m_pData.DisplayAssetSet);
        }
 
        public string GetDisplayAssetSet()
        {
            return m_pData.DisplayAssetSet;
        }
        
        public string GetDisplayAssetName()
        {
            return m_pData.DisplayAssetName;
        }

        public RectData GetDisplayAssetRectDataGrid()
        {
            return m_pData.DisplayAssetRectDataGrid;
        }

        public RectData GetDisplayAssetRectDataTall()
        {
            return m_pData.DisplayAssetRectDataTall;
        }


        /// <summary>
        /// Tries each ProfileInventory condition in order and returns the first whose first entity
        /// id resolves in the card database; conditions that resolve to null are skipped, and null
        /// comes back if none resolve.
        /// </summary>
        public PRIDEREN.Data.Entity GetCard(ICardDatabase pICardDB)
        {
			foreach (PRIDEREN.Data.ObjectiveCondition oCond in m_pData.Conditions)
            {   
                if(oCond.ObjectiveType == PRIDEREN.Data.ObjectiveType.ProfileInventory)
                {
                    string cardData = oCond.EntityIds[0];
                    PRIDEREN.Data.Entity card = pICardDB.GetCard(cardData); 

                    if(card!=null)
                        return card;
                }                
            }
            return null;
        }

        /// <summary>
        /// Same search as GetCard, but resolved against the planeswalker database.
        /// </summary>
        public PRIDEREN.Data.Entity GetPlaneswalker(IPlaneswalkerDatabase pIPlaneswalkerDB)
        {
			foreach (PRIDEREN.Data.ObjectiveCondition oCond in m_pData.Conditions)
            {   
                if(oCond.ObjectiveType == PRIDEREN.Data.ObjectiveType.ProfileInventory)
                {
                    string PlaneswalkerData = oCond.EntityIds[0];
                    PRIDEREN.Data.Entity planeswalkerData = pIPlaneswalkerDB.GetPlaneswalker(PlaneswalkerData); 

                    if(planeswalkerData != null)
                        return planeswalkerData;
                }                
            }
            return null;
        }

        public string GetDisplayTitleLocalizedName()
        {
            // Resolves the stored key through the localization lookup each call, so the text
            // follows the current language.
            return Localization.GetString(m_pData.DisplayTitleKeyName);
        }

        public string GetDisplayTitleLocalizedDesc()
        {
            return Localization.GetString(m_pData.DisplayTitleKeyDesc);
        }

        public List<ObjectiveCondition> GetConditions()
        {
            return m_pData.Conditions;
        }
   }

    public class CustomizationItems
    {
        /// <summary>
        /// Both lists receive the same item in AddEntity, so they hold identical contents in the
        /// same order.
        /// </summary>
        private readonly List<CustomizationItem> m_lItems;
        private readonly List<CustomizationItem> m_pCustomizationItems;

        public CustomizationItems()
        {
            m_lItems            = new List<CustomizationItem>();
            m_pCustomizationItems = new List<CustomizationItem>();
        }

        /// <summary>
        /// Null entities are ignored, and an entity whose Id is already present is not added again;
        /// the lookup is a linear Find over all items.
        /// </summary>
        public void AddEntity(Entity pEntity)
        {
            if( pEntity != null )
            {
                CustomizationItem pItem = m_lItems.Find(obj => obj.GetEntityId() == pEntity.Id);

                if( pItem == null )
                {
                    pItem = new CustomizationItem(pEntity);

                    m_lItems.Add(pItem);
                    m_pCustomizationItems.Add(pItem);
                }
            }
        }

        public void UpdateUnlockedState(UserProfile pUserProfile)
        {
            // Each item is independent, so the reverse order has no effect on the result; items
            // are re-evaluated against the given profile every call.
            for( int i = m_pCustomizationItems.Count-1; i >= 0; --i )
            {
                CustomizationItem pItem       = m_pCustomizationItems[i];
                List<ObjectiveCondition> pConds = pItem.GetConditions(); 
                bool isUnlocked               = GameUtility.IsPlayerObjectiveUnlocked(pUserProfile, pConds);

                pItem.SetUnlocked(isUnlocked);
            }
        }

		/// <summary>
		/// Null filters mean no filtering; e.g. a type filter of some type plus bUnlockedFilter
		/// true keeps only unlocked items of that type.
		/// </summary>
		public List<CustomizationItem> GetItems
        (
			ProfileCustomizationItemType? eTypeFilter = null, 
            bool? bUnlockedFilter = null
		)
        {
            // Works on a copy so removals never alter m_lItems; the items themselves are shared,
            // not copied.
            List<CustomizationItem> lItems = new List<CustomizationItem>(m_lItems);

            // Walking backwards keeps the remaining indices valid after RemoveAt.
            for( int i = lItems.Count-1; i >= 0; --i )
            {
                CustomizationItem pCustomizationItem = lItems[i];
                bool bRemove      = false;

                if( bRemove == false && (eTypeFilter != null) && (pCustomizationItem.GetItemType() != eTypeFilter.Value) )
                {
                    bRemove = true;
                }
                if( bRemove == false && (bUnlockedFilter != null) && (bUnlockedFilter.Value != pCustomizationItem.IsUnlocked()) )
                {
                    bRemove = true;
                }                

                if( bRemove )
                {
                    lItems.RemoveAt(i);
                }
            }

            return lItems;
        }
    }
}
