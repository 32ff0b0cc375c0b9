/*
 * Flattens the six component collections of a CardDatabaseAsset into one sequence and searches
 * that sequence by id.
 */
using PRIDEREN.Service;
using System.Collections;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

namespace PRIDEREN.Data.Linq
{
    public static class CardDatabaseAssetExtension
    {
        public static IComponent FindComponent(this CardDatabaseAsset thisObject, string id)
        {
            // A linear search returning the first match in this order: abilities, card arts,
            // cards, evergreens, mana, stats. Returns null when nothing matches.
            return thisObject.GetAllComponents().FirstOrDefault(x => x.Id == id);
        }

        public static IEnumerable<IComponent> GetAllComponents(this CardDatabaseAsset thisObject)
        {
            var pTotalList = new List<IComponent>();

            var abilitiesEnum = thisObject.Abilities.Cast<IComponent>();
            var cardArtsEnum = thisObject.CardArts.Cast<IComponent>();
            var cardsEnum = thisObject.Cards.Cast<IComponent>();
            var evergreensEnum = thisObject.Evergreens.Cast<IComponent>();
            var manaEnum = thisObject.Mana.Cast<IComponent>();
            var statsEnum = thisObject.Stats.Cast<IComponent>();

            // The empty list only seeds the chain. Concat is lazy, so the collections are read
            // when the result is enumerated, not when this method returns.
            return pTotalList.Concat(abilitiesEnum)
                             .Concat(cardArtsEnum)
                             .Concat(cardsEnum)
                             .Concat(evergreensEnum)
                             .Concat(manaEnum)
                             .Concat(statsEnum)
                             ;
        }
    }
}
