/*
 * Pairs a card entity with its components and optional ownership info. The components are read
 * once in the constructor and cannot be reassigned later. Owned, Quantity, Xp and CollectionId are
 * all derived from _info and fall back to false, 0, 0 and "-1" when there is none. UpdateInfo
 * either replaces _info or copies values into the existing object. SetCardSet records a single set
 * and logs an error if a different set is assigned later.
 */
using System;
using PRIDEREN.Data;
using Random = UnityEngine.Random;

namespace PRIDEREN.Model
{
    public class CollectionCard
    {
        /// <summary>
        /// Each property is filled once from the entity, and the private setters mean later changes
        /// on the entity are not picked up.
        /// </summary>
        public CollectionCard(Entity entity)
        {
            Entity = entity;
            Data = entity.GetComponent<CardData>();
            CardArtData = entity.GetComponent<CardArtData>();
            EvergreenData = entity.GetComponent<EvergreenData>();
            ManaData = entity.GetComponent<ManaData>();
        }

        public CollectionCard(Entity entity, CardInfo info):this(entity)
        {
            _info = info;
        }


        public Entity Entity 
        { 
            get;
            private set;
        }

        public CardArtData CardArtData
        {
            get;
            private set;
        }

        public EvergreenData EvergreenData
        {
            get;
            private set;
        }

        public CardData Data 
        { 
            get;
            private set; 
        }

        public ManaData ManaData
        {
            get;
            private set;
        }

        public CardSet CardSet
        {
            get;
            private set;
        }

        public bool Owned
        {
            get { return _info != null; }
        }

        public int Quantity
        {
            get { return _info != null ? _info.Quantity : 0; }
        }

        public int Xp
        {                 
            get { return _info !=  null ? _info.Xp : 0; }
        }

        public string StaticId
        {
            get { return Entity.Id; }
        }

        public string CollectionId
        {
            // "-1" marks an unowned card, in step with Owned returning false.
            get { return _info != null ? _info.Id : "-1"; }
        }

        public bool Unreleased
        {
            get; set;
        }

        private CardInfo _info;

        public void SetCardSet(CardSet cardSet)
        {
            if(CardSet != null && CardSet != cardSet)
            {
                UnityEngine.Debug.LogError("[CARDSET] A card is in more than one set!!!");
            }

            CardSet = cardSet;
        }

        public void UpdateInfo(CardInfo newInfo)
        {
            // With no current info, or when the new info is null, the stored object is replaced by
            // whatever GetCopy returns. Otherwise the fields are copied into the existing
            // instance, so a reference obtained earlier from GetInfo sees the new values.
            if (_info == null || newInfo == null)
            {
                _info = CardInfo.GetCopy(newInfo);
            }
            else
            {
                _info.BoosterIds = newInfo.BoosterIds;
                _info.Id = newInfo.Id;
                _info.Quantity = newInfo.Quantity;
                _info.StaticId = newInfo.StaticId;
                _info.Xp = newInfo.Xp;
            }
        }

        /// <summary>
        /// Returns the live instance, so changes made through it alter this card's Quantity and Xp.
        /// </summary>
        public CardInfo GetInfo()
        {
            return _info;
        }

        public void ResetQuantity()
        {
            // Caps the count at one, so 3 becomes 1 while 1 or 0 stay unchanged. This is only
            // valid for owned cards, because _info is dereferenced without a null check.
            if (_info.Quantity >= 2)
            {
                _info.Quantity = 1;
            }
        }
    }
}
