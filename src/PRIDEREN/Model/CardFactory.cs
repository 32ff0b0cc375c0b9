/*
 * Builds card GameObjects from static database entities and turns cards back into entities that
 * hold only component ids. CreateCard(Entity) first binds one model component per matching data
 * component. It then adds Castable, Tags, a component for the card's category, an
 * EffectController, and the evergreen effect components listed in _evergreenMap. Last, it adds a
 * default Attacker to creatures that lack Defender, Vigilance, Berserker and Attacker. The string
 * overload fetches the entity from the ICardDatabase and stamps the requested id. GetEntity goes
 * the other way, collecting a card's component ids under a new Guid.
 */
using System;
using System.Collections.Generic;
using Lorrorio.Core;
using Lorrorio.UI;
using PRIDEREN.Data;
using PRIDEREN.Effects;
using UnityEngine;
namespace PRIDEREN.Model
{
    public class CardFactory : SingletonBehaviour<CardFactory>
    {
        /// <summary>
        /// Logs and returns null when the id has no entity, because the static overload returns
        /// null for a null entity.
        /// </summary>
        public Card CreateCard(string id)
        {
            var card = CreateCard(ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(id));
            if (card == null)
            {
                Debug.LogError("Card not found : " + id);
                return null;
            }
            // Overwrites the StaticID that the static overload already set from entity.Id.
            card.StaticID = id;
            return card;
        }

        /// <summary>
        /// Returns CardCategory.None when the id has no entity or the entity has no CardData.
        /// Otherwise the category is derived from CardData.Types.
        /// </summary>
        public CardCategory GetCardCategory(string id)
        {
            var entity        = ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(id);
            if (entity == null)
            {
                return CardCategory.None;
            }
            var cardData = entity.GetComponent<CardData>();
            if (cardData == null)
            {
                return CardCategory.None;
            }
            return FilterUtilities.GetCategoryFromTypes(cardData.Types);
        }

        /// <summary>
        /// The new entity's component list holds ids in this order: card, mana, art, then every
        /// Stats and every Ability in GetComponents order. The card must carry Mana, CardArt and
        /// Tags, because their data is read without null checks.
        /// </summary>
        public static Entity GetEntity(Card card)
        {
            Entity entity = new Entity(System.Guid.NewGuid());
            entity.Name = card.Data.Title;

            entity.Components.Add(card.Data.Id);
            entity.Components.Add(card.GetComponent<Mana>().Data.Id);
            entity.Components.Add(card.GetComponent<CardArt>().Data.Id);
            var tags = card.GetComponent<Tags>();
            entity.Tags = tags.TagList;

            var statsArray = card.GetComponents<Stats>();
            foreach (var stats in statsArray)
            {
                entity.Components.Add(stats.Data.Id);
            }

            var abilityArray = card.GetComponents<Ability>();
            foreach (var ability in abilityArray)
            {
                entity.Components.Add(ability.Data.Id);
            }

            return entity;

        }

        /// <summary>
        /// Returns null for a null entity before any GameObject is created.
        /// </summary>
        public static Card CreateCard(Entity entity)
        {
            if (entity == null)
            {
                return null;
            }
            GameObject card = new GameObject(entity.Name);
            // Bind adds one component per matching data entry, so two StatsData give two Stats
            // components and none gives none. The category lookup below reads Card's data, so the
            // entity needs a CardData.
            Bind<Card, CardData>(card, entity);
            Bind<Mana, ManaData>(card, entity);
            Bind<CardArt, CardArtData>(card, entity);
            Bind<Stats, StatsData>(card, entity);
            Bind<Ability, AbilityData>(card, entity);

            Castable castable = card.AddComponent<Castable>();

            Tags tags = card.AddComponent<Tags>();
            tags.TagList = entity.Tags;

            CardCategory category = FilterUtilities.GetCategoryFromTypes(card.GetComponent<Card>().Data.Types);
            // Creature, Support and Land each add their matching component. Spell and any other
            // category add none.
            switch (category)
            {
                case CardCategory.Creature:
                    card.AddComponent<Creature>();
                    break;
                case CardCategory.Support:
                    card.AddComponent<Support>();
                    break;
                case CardCategory.Spell:
                    break;
                case CardCategory.Land:
                    card.AddComponent<Land>();
                    break;
                default:
                    break;
            }

            // The EffectController is added before the evergreen loop so that each recognized
            // evergreen type can be recorded on it as original.
            EffectController effectController = card.AddComponent<EffectController>();
            EvergreenData evergreenData = entity.GetComponent<EvergreenData>();
            if (evergreenData != null && evergreenData.Types != null)
            {
                for (int i = 0; i < evergreenData.Types.Count; i++)
                {
                    Type type;
                    // A type with no entry in _evergreenMap is skipped entirely: no component is
                    // added and nothing is recorded on the EffectController.
                    if (_evergreenMap.TryGetValue(evergreenData.Types[i], out type))
                    {
                        Component comp = card.AddComponent(type);
                        effectController.AddOriginalEvergreenEffect(evergreenData.Types[i]);
                        if (comp is IEvergreenBase)
                        {
                            (comp as IEvergreenBase).SetEvergreenType(evergreenData.Types[i]);
                        }
                        // The costs for Cycle and ConvokeEffect are copied from the entity's
                        // CardData.
                        if (comp is Cycle)
                        {
                            (comp as Cycle).Cost = entity.GetComponent<CardData>().CycleCost;
                        }
                        if (comp is ConvokeEffect)
                        {
                            (comp as ConvokeEffect).Cost = entity.GetComponent<CardData>().ConvokeCost;
                        }
                    }
                }
            }

            // Set attacker on the creature by default
            if (category == CardCategory.Creature)
            {
                // Runs after the evergreen loop, so an evergreen Defender, Vigilance, Berserker or
                // Attacker already on the card prevents the default Attacker.
                Creature creature = card.GetComponent<Creature>();
                if(null == creature.GetComponent<PRIDEREN.Effects.Defender>()
                    &&
                    null == creature.GetComponent<PRIDEREN.Effects.Vigilance>()
                    &&
                    null == creature.GetComponent<PRIDEREN.Effects.Berserker>()
                    &&
                    null == creature.GetComponent<PRIDEREN.Effects.Attacker>())
                    creature.gameObject.AddComponent<Attacker>();
            }

            Card c = card.GetComponent<Card>();
            // This id is the entity's own; CreateCard(string) then replaces it with the id it was
            // asked for.
            c.StaticID = entity.Id;
   
            return card.GetComponent<Card>();
        }

        /// <summary>
        /// Each D in the entity, in list order, gets its own newly added T, which receives that
        /// data through SetData.
        /// </summary>
        private static void Bind<T, D>(GameObject obj, Entity entity)
            where T : DataModelBase<D>
            where D : IComponent, ICloneable
        {
            List<D> list = entity.GetComponents<D>();
            for (int i = 0; i < list.Count; i++)
            {
                T component = obj.AddComponent<T>();
                component.SetData(list[i]);
            }
        }

        /// <summary>
        /// Maps each evergreen type to the effect component CreateCard adds for it. An
        /// EvergreenType value with no entry here gets no component and no EffectController record.
        /// </summary>
        private static Dictionary<EvergreenType, Type> _evergreenMap = new Dictionary<EvergreenType, Type>()
        {
            { EvergreenType.Deathtouch,         typeof(Effects.Deathtouch) },
            { EvergreenType.Defender,           typeof(Effects.Defender) },
            { EvergreenType.DoubleStrike,       typeof(Effects.DoubleStrike) },
            { EvergreenType.FirstStrike,        typeof(Effects.FirstStrike) },
            { EvergreenType.Flying,             typeof(Effects.Flying) },
            { EvergreenType.Haste,              typeof(Effects.Haste) },
            { EvergreenType.Indestructible,     typeof(Effects.Indestructible) },
            { EvergreenType.Lifelink,           typeof(Effects.Lifelink) },
            { EvergreenType.Reach,              typeof(Effects.Reach) },
            { EvergreenType.Regeneration,       typeof(Effects.Regeneration) },
            { EvergreenType.Trample,            typeof(Effects.Trample) },
            { EvergreenType.Vigilance,          typeof(Effects.Vigilance) },
            { EvergreenType.Flash,              typeof(Effects.Flash) },

            { EvergreenType.Protection, typeof(PRIDEREN.Effects.Protection) },
            { EvergreenType.Disabled,   typeof(PRIDEREN.Effects.Disabled) },
            { EvergreenType.Token,      typeof(PRIDEREN.Effects.Token) },
            {EvergreenType.Reinforced,  typeof(PRIDEREN.Effects.Reinforced) },
            { EvergreenType.Hexproof,   typeof(PRIDEREN.Effects.Hexproof) },
            { EvergreenType.Berserker,   typeof(PRIDEREN.Effects.Berserker) },
            { EvergreenType.CantBeDrained,   typeof(PRIDEREN.Effects.CantBeDrained) },
            { EvergreenType.PreventModifyCost,   typeof(PRIDEREN.Effects.PreventModifyCost) },
            { EvergreenType.Devoid,   typeof(PRIDEREN.Effects.Devoid) },
            { EvergreenType.Converge,   typeof(PRIDEREN.Effects.Converge) },
            { EvergreenType.Awaken,   typeof(PRIDEREN.Effects.Awaken) },
            { EvergreenType.Unblockable,   typeof(PRIDEREN.Effects.Unblockable) },
            { EvergreenType.Menace,   typeof(PRIDEREN.Effects.Menace) },
            { EvergreenType.PreventDamage,   typeof(PRIDEREN.Effects.PreventDamage) },

            // Mecanics
            { EvergreenType.CantAttack, typeof(PRIDEREN.Effects.CantAttack) },
            { EvergreenType.Transform, typeof(PRIDEREN.Effects.EvergreenTransform) },
            { EvergreenType.Meld, typeof(PRIDEREN.Effects.Meld) },
            { EvergreenType.Madness, typeof(PRIDEREN.Effects.Madness) },
            { EvergreenType.Delirium, typeof(PRIDEREN.Effects.Delirium) },
            { EvergreenType.CantBlock, typeof(PRIDEREN.Effects.CantBlock) },
            { EvergreenType.Cycle, typeof(PRIDEREN.Effects.Cycle) },
            { EvergreenType.Embalm, typeof(PRIDEREN.Effects.Embalm) },
            { EvergreenType.Aftermath, typeof(PRIDEREN.Effects.Aftermath) },
            { EvergreenType.Eternalize, typeof(PRIDEREN.Effects.Eternalize) },
            { EvergreenType.Generic, typeof(PRIDEREN.Effects.GenericEvergreen) },
            { EvergreenType.DoubleFace, typeof(PRIDEREN.Effects.DoubleFace) },
            { EvergreenType.CantBeDestroyed, typeof(PRIDEREN.Effects.CantBeDestroyed) },
            { EvergreenType.CantBeExiled, typeof(PRIDEREN.Effects.CantBeExiled) },
            { EvergreenType.Ascend, typeof(PRIDEREN.Effects.AscendEvergreen) },
            { EvergreenType.Legendary, typeof(PRIDEREN.Effects.LegendaryEvergreen) },
            { EvergreenType.PreventRaiseManaCost, typeof(PRIDEREN.Effects.PreventRaiseManaCost) },
            { EvergreenType.PreventReinforcedStats, typeof(PreventReinforcedStats) },
            { EvergreenType.HasStoredMana, typeof(PRIDEREN.Effects.HasStoredMana) },
            { EvergreenType.Copy, typeof(PRIDEREN.Effects.CopyEffect) },
            { EvergreenType.SplitCard, typeof(PRIDEREN.Effects.SplitCard) },
            { EvergreenType.Mentor, typeof(PRIDEREN.Effects.MentorEffect) },
            { EvergreenType.Convoke, typeof(PRIDEREN.Effects.ConvokeEffect) },
            { EvergreenType.JumpStart, typeof(PRIDEREN.Effects.JumpStartEffect) },
            { EvergreenType.CantEnterBattlefield, typeof(PRIDEREN.Effects.CantEnterBattlefieldEffect) },
            { EvergreenType.EventCard, typeof(PRIDEREN.Effects.EventCard) },
            { EvergreenType.Adapted, typeof(PRIDEREN.Effects.AdaptedEffect) },
            { EvergreenType.Riot, typeof(PRIDEREN.Effects.RiotEffect) },
            { EvergreenType.FakeRiot, typeof(PRIDEREN.Effects.FakeRiot) },
            { EvergreenType.Charmed, typeof(Charmed) },
            { EvergreenType.Vanguard, typeof(VanguardEffect) },
            { EvergreenType.MarkedToDie, typeof(MarkedToDie) },
            { EvergreenType.MarkedToReturn, typeof(MarkedToReturn) },
        };
    }

}
