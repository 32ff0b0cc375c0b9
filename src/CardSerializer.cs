/*
 * Reads and writes card databases, each a CardDatabaseAsset holding one entity plus lists of card,
 * mana, stats, art, evergreen and ability data, stored as "<title>.cardDB" files under SavePath.
 * Saving goes through SaveCardDB, which settles component ids so the entity's Components list
 * names each data object, rebuilds cached values in PreProcessedData, then persists;
 * SaveCardToFile first gathers a live Card's components into such an asset. Loading goes through
 * GetCardDB or TryGetCardDB, which upgrade older file layouts in memory, and LoadEntityFromFile
 * then registers every component that has an id with ComponentManager before returning the entity.
 * Several steps index Entities[0], Cards[0] and Mana[0], so an asset is expected to hold at least
 * one of each.
 */
using PRIDEREN.Data;
using PRIDEREN.Effects;
using PRIDEREN.Model;
using PRIDEREN.Service;
using Newtonsoft.Json;
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class CardSerializer
{
    public static readonly String SaveSubPath = "Cards";

    public static readonly String FileExtension = ".cardDB";

    /// <summary>
    /// Cache behind SavePath; the getter only fills it while null, so because it is public it can
    /// be set before first use to point saves and loads at another folder.
    /// </summary>
    public static String m_sSavePath;

    /// <summary>
    /// Built once from Application.dataPath, e.g. "/proj/Assets" gives
    /// "/proj/Assets/GameData/Cards/"; every card file path in this class is rooted here.
    /// </summary>
    public static String SavePath
    {
        get
        {
            if (m_sSavePath == null)
            {
                m_sSavePath = Path.Combine(Application.dataPath, "GameData/Cards/");
            }
            return m_sSavePath;
        }
    }

    /// <summary>
    /// Builds a new asset for a card named sName without touching disk: one entity plus one empty
    /// card, mana, stats, art and evergreen entry, each with a fresh GUID that is also appended to
    /// entity.Components in that order, so the entity lists five ids and Abilities starts empty.
    /// Every list is created because RegenerateIDs and GenerateMissingIDs iterate them without null
    /// checks, except CardArts in GenerateMissingIDs.
    /// </summary>
    public static CardDatabaseAsset CreateCardAsset( String sName )
    {
        CardDatabaseAsset cardDatabaseAsset = new CardDatabaseAsset();
        cardDatabaseAsset.Entities = new List<PRIDEREN.Data.Entity>();
        cardDatabaseAsset.Cards = new List<CardData>();
        cardDatabaseAsset.Mana = new List<ManaData>();
        cardDatabaseAsset.Stats = new List<StatsData>();
        cardDatabaseAsset.Abilities = new List<AbilityData>();
        cardDatabaseAsset.CardArts = new List<CardArtData>();
        cardDatabaseAsset.Evergreens = new List<EvergreenData>();

        PRIDEREN.Data.Entity entity = new PRIDEREN.Data.Entity(Guid.Parse(Guid.NewGuid().ToString()));
        entity.Name = sName;
        entity.Tags = new List<String>();
        entity.Components = new List<String>();
        cardDatabaseAsset.Entities.Add(entity);

        CardData cardData = new CardData();
        cardData.Id = Guid.NewGuid().ToString();
        cardData.Title = sName;
        cardData.Types = new List<CardType>();
        cardData.SubTypes = new List<CardSubType>();
        cardDatabaseAsset.Cards.Add(cardData);
        entity.Components.Add(cardData.Id);

        ManaData manaData = new ManaData();
        manaData.Id = Guid.NewGuid().ToString();
        cardDatabaseAsset.Mana.Add(manaData);
        entity.Components.Add(manaData.Id);

        StatsData statsData = new StatsData();
        statsData.Id = Guid.NewGuid().ToString();
        cardDatabaseAsset.Stats.Add(statsData);
        entity.Components.Add(statsData.Id);

        CardArtData cardArtData = new CardArtData();
        cardArtData.Id = Guid.NewGuid().ToString();
        cardDatabaseAsset.CardArts.Add(cardArtData);
        entity.Components.Add(cardArtData.Id);

        EvergreenData evergreenData = new EvergreenData();
        evergreenData.Id = Guid.NewGuid().ToString();
        evergreenData.Types = new List<EvergreenType>();
        cardDatabaseAsset.Evergreens.Add(evergreenData);
        entity.Components.Add(evergreenData.Id);

        return cardDatabaseAsset;
    }

    /// <summary>
    /// Deletes "&lt;title&gt;.cardDB" and its ".meta" companion using the same naming as
    /// SaveCardDB, so Cards[0].Title must still match the title the card was saved under.
    /// File.Delete does not throw when a file is absent.
    /// </summary>
    public static void RemoveCardFile(CardDatabaseAsset pCardDatabaseAsset)
    {
        String sCardFullPath = Path.Combine(SavePath, pCardDatabaseAsset.Cards[0].Title + FileExtension);
        File.Delete(sCardFullPath);
        sCardFullPath = sCardFullPath + ".meta";
        File.Delete(sCardFullPath);
    }

    /// <summary>
    /// Snapshots a live Card into a fresh asset and saves it; the card must carry Mana and CardArt
    /// components. The entity comes from CardFactory.GetEntity, and only the art and evergreen ids
    /// are appended to its Components here, while the other data objects are added to the asset as
    /// they are.
    /// </summary>
    public static void SaveCardToFile( Card card )
    {
        CardDatabaseAsset cardDatabaseAsset = new CardDatabaseAsset();
        cardDatabaseAsset.Entities = new List<PRIDEREN.Data.Entity>();
        cardDatabaseAsset.Cards = new List<CardData>();
        cardDatabaseAsset.Stats = new List<StatsData>();
        cardDatabaseAsset.Abilities = new List<AbilityData>();
        cardDatabaseAsset.Mana = new List<ManaData>();
        cardDatabaseAsset.Evergreens = new List<EvergreenData>();
        cardDatabaseAsset.CardArts = new List<CardArtData>();

        PRIDEREN.Data.Entity entity = CardFactory.GetEntity(card);
        cardDatabaseAsset.Entities.Add(entity);
        cardDatabaseAsset.Cards.Add(card.Data);
        cardDatabaseAsset.Mana.Add(card.GetComponent<Mana>().Data);
        CardArtData cardArtData = card.GetComponent<CardArt>().Data;
        entity.Components.Add(cardArtData.Id);
        cardDatabaseAsset.CardArts.Add(cardArtData);

        // Every Stats and Ability component is copied, so a card can save with several of each.
        Stats[] stats = card.GetComponents<Stats>();
        foreach (Stats stat in stats)
        {
            cardDatabaseAsset.Stats.Add(stat.Data);
        }
        Ability[] abilities = card.GetComponents<Ability>();
        foreach (Ability ab in abilities)
        {
            cardDatabaseAsset.Abilities.Add(ab.Data);
        }

        // Maps each evergreen component type to its enum value; the saved evergreen entry is
        // rebuilt from whichever of these components the card carries now, not from stored
        // evergreen data.
        Dictionary<Type, EvergreenType> typesEvergreens = new Dictionary<Type, EvergreenType>()
        {
            { typeof(Deathtouch), EvergreenType.Deathtouch },
            { typeof(Defender), EvergreenType.Defender },
            { typeof(DoubleStrike), EvergreenType.DoubleStrike },
            { typeof(FirstStrike), EvergreenType.FirstStrike },
            { typeof(Flying), EvergreenType.Flying },
            { typeof(Haste), EvergreenType.Haste },
            { typeof(Indestructible), EvergreenType.Indestructible },
            { typeof(Lifelink), EvergreenType.Lifelink },
            { typeof(Reach), EvergreenType.Reach },
            { typeof(Regeneration), EvergreenType.Regeneration },
            { typeof(Trample), EvergreenType.Trample },
            { typeof(Vigilance), EvergreenType.Vigilance },
            { typeof(Protection), EvergreenType.Protection },
            { typeof(Token), EvergreenType.Token },
            { typeof(Reinforced), EvergreenType.Reinforced },
            { typeof(Disabled), EvergreenType.Disabled },
            { typeof(Hexproof), EvergreenType.Hexproof },
            { typeof(CantBeDrained), EvergreenType.CantBeDrained },
            { typeof(Devoid), EvergreenType.Devoid },
            { typeof(Converge), EvergreenType.Converge },
            { typeof(Awaken), EvergreenType.Awaken },
            { typeof(Unblockable), EvergreenType.Unblockable },
            { typeof(Menace), EvergreenType.Menace },
            { typeof(PreventDamage), EvergreenType.PreventDamage },
            { typeof(CantAttack), EvergreenType.CantAttack },
            { typeof(CantBlock), EvergreenType.CantBlock },
            { typeof(CantBeDestroyed), EvergreenType.CantBeDestroyed },
            { typeof(CantBeExiled), EvergreenType.CantBeExiled },
            { typeof(AscendEvergreen), EvergreenType.Ascend },
            { typeof(LegendaryEvergreen), EvergreenType.Legendary },
            { typeof(Flash), EvergreenType.Flash },
            { typeof(GenericEvergreen), EvergreenType.Generic },
            { typeof(HasStoredMana), EvergreenType.HasStoredMana },
            { typeof(CopyEffect), EvergreenType.Copy },
            { typeof(AdaptedEffect), EvergreenType.Adapted },
            { typeof(AddendumEffect), EvergreenType.Addendum },
            { typeof(RiotEffect), EvergreenType.Riot },
            { typeof(FakeRiot), EvergreenType.FakeRiot },
            { typeof(Charmed), EvergreenType.Charmed },
            { typeof(VanguardEffect), EvergreenType.Vanguard },
            { typeof(MarkedToDie), EvergreenType.MarkedToDie },
            { typeof(MarkedToReturn), EvergreenType.MarkedToReturn }
        };

        // A new evergreen entry with a new GUID is made on every save, so its id changes each time
        // the card is saved.
        EvergreenData evergreenData = new EvergreenData();
        evergreenData.Types = new List<EvergreenType>();
        evergreenData.Id = Guid.NewGuid().ToString();
        foreach (KeyValuePair<Type, EvergreenType> type in typesEvergreens)
        {
            // GetComponent(Type) gives null when the component is absent; e.g. a card with Flying
            // and Trample components gets exactly those two values in Types.
            if (null != card.GetComponent(type.Key))
            {
                evergreenData.Types.Add(type.Value);
            }
        }
        entity.Components.Add(evergreenData.Id);
        cardDatabaseAsset.Evergreens.Add(evergreenData);

        // Passing false keeps the gathered ids; GenerateMissingIDs then fills only the empty ones.
        SaveCardDB(cardDatabaseAsset, false);
    }

    /// <summary>
    /// Gives the card's card, mana, art, stats and ability data fresh GUIDs in place. Only the Id
    /// fields change: no entity Components list is updated here and evergreen data is not handled.
    /// </summary>
    public static void RegenerateIDs( Card card )
    {
        card.Data.Id = Guid.NewGuid().ToString();
        card.GetComponent<Mana>().Data.Id = Guid.NewGuid().ToString();
        card.GetComponent<CardArt>().Data.Id = Guid.NewGuid().ToString();
        Stats[] stats = card.GetComponents<Stats>();
        foreach (Stats stat in stats)
        {
            stat.Data.Id = Guid.NewGuid().ToString();
        }
        Ability[] abilities = card.GetComponents<Ability>();
        foreach (Ability ab in abilities)
        {
            ab.Data.Id = Guid.NewGuid().ToString();
        }
    }

    /// <summary>
    /// Replaces every component id and rebuilds Entities[0].Components from scratch in the fixed
    /// order cards, stats, mana, art, evergreens, abilities; e.g. one of each plus two abilities
    /// yields seven new ids with the two ability ids last. Clearing first drops stale ids,
    /// including ones naming data no longer in the lists. Needs a first entity and all six lists
    /// non-null.
    /// </summary>
    public static void RegenerateIDs( CardDatabaseAsset cardDB )
    {
        PRIDEREN.Data.Entity entity = cardDB.Entities[0];
        entity.Components.Clear();

        for (int i = 0; i < cardDB.Cards.Count; i++)
        {
            String id = Guid.NewGuid().ToString();
            cardDB.Cards[i].Id = id;
            entity.Components.Add(id);
        }
        for (int i = 0; i < cardDB.Stats.Count; i++)
        {
            String id = Guid.NewGuid().ToString();
            cardDB.Stats[i].Id = id;
            entity.Components.Add(id);
        }
        for (int i = 0; i < cardDB.Mana.Count; i++)
        {
            String id = Guid.NewGuid().ToString();
            cardDB.Mana[i].Id = id;
            entity.Components.Add(id);
        }
        for ( int i = 0; i < cardDB.CardArts.Count; ++i )
        {
            String id = Guid.NewGuid().ToString();
            cardDB.CardArts[i].Id = id;
            entity.Components.Add(id);
        }
        for (int i = 0; i < cardDB.Evergreens.Count; i++)
        {
            String id = Guid.NewGuid().ToString();
            cardDB.Evergreens[i].Id = id;
            entity.Components.Add(id);
        }
        for (int i = 0; i < cardDB.Abilities.Count; i++)
        {
            String id = Guid.NewGuid().ToString();
            cardDB.Abilities[i].Id = id;
            entity.Components.Add(id);
        }
    }

    /// <summary>
    /// Fills only null or empty ids, appending each new one to Entities[0].Components; ids already
    /// set are kept and not checked against that list. CardArts may be null here, the other lists
    /// must exist. RegenerateIDs leaves no empty id, so in SaveCardDB this pass only matters when
    /// regenerateIds is false.
    /// </summary>
    public static void GenerateMissingIDs( CardDatabaseAsset cardDB )
    {
        PRIDEREN.Data.Entity entity = cardDB.Entities[0];

        for (int i = 0; i < cardDB.Cards.Count; i++)
        {
            if (String.IsNullOrEmpty(cardDB.Cards[i].Id))
            {
                String id = Guid.NewGuid().ToString();
                cardDB.Cards[i].Id = id;
                entity.Components.Add(cardDB.Cards[i].Id);
            }
        }
        for (int i = 0; i < cardDB.Stats.Count; i++)
        {
            if (String.IsNullOrEmpty(cardDB.Stats[i].Id))
            {
                String id = Guid.NewGuid().ToString();
                cardDB.Stats[i].Id = id;
                entity.Components.Add(cardDB.Stats[i].Id);
            }
        }
        for (int i = 0; i < cardDB.Mana.Count; i++)
        {
            if (String.IsNullOrEmpty(cardDB.Mana[i].Id))
            {
                String id = Guid.NewGuid().ToString();
                cardDB.Mana[i].Id = id;
                entity.Components.Add(cardDB.Mana[i].Id);
            }
        }
        if(cardDB.CardArts != null)
        {
            for (int i = 0; i < cardDB.CardArts.Count; ++i)
            {
                if (String.IsNullOrEmpty(cardDB.CardArts[i].Id))
                {
                    String id = Guid.NewGuid().ToString();
                    cardDB.CardArts[i].Id = id;
                    entity.Components.Add(cardDB.CardArts[i].Id);
                }
            }
        }
        
        for (int i = 0; i < cardDB.Evergreens.Count; i++)
        {
            if (String.IsNullOrEmpty(cardDB.Evergreens[i].Id))
            {
                String id = Guid.NewGuid().ToString();
                cardDB.Evergreens[i].Id = id;
                entity.Components.Add(cardDB.Evergreens[i].Id);
            }
        }
        for (int i = 0; i < cardDB.Abilities.Count; i++)
        {
            if (String.IsNullOrEmpty(cardDB.Abilities[i].Id))
            {
                String id = Guid.NewGuid().ToString();
                cardDB.Abilities[i].Id = id;
                entity.Components.Add(cardDB.Abilities[i].Id);
            }
        }
    }

    /// <summary>
    /// Deletes every file in SavePath whose full path contains either "’" or "Æ". A path with both
    /// is passed to File.Delete twice; the second call finds no file and does not throw.
    /// </summary>
    public static void CleanFileName()
    {
        string[] allFiles = Directory.GetFiles(SavePath);

        foreach (var file in allFiles)
        {            
            if (file.Contains("’"))
            {
                File.Delete(file);
            }
            if (file.Contains("Æ"))
            {
                File.Delete(file);
            }
        }
    }

    /// <summary>
    /// The file name is taken from Cards[0].Title first, e.g. title "Grizzly Bears" writes
    /// "&lt;SavePath&gt;/Grizzly Bears.cardDB". Ids are settled before anything else so the
    /// persisted entity lists the final ids; then the entity is renamed to the title, localization
    /// variables are applied to the abilities and PreProcessedData is rebuilt. With the default
    /// regenerateIds true, every component gets a new id on each save.
    /// </summary>
    public static void SaveCardDB( CardDatabaseAsset cardDB, bool regenerateIds = true )
    {   
        String cardFileSavePath = Path.Combine(SavePath, cardDB.Cards[0].Title + FileExtension);
        if ( regenerateIds )
            RegenerateIDs(cardDB);
        GenerateMissingIDs(cardDB);
        cardDB.Entities[0].Name = cardDB.Cards[0].Title;

        AbilitySerializer.ApplyLocalizationVarToAbility(cardDB.Cards[0].LocalizationVariables, cardDB.Abilities);

        ProcessSerializedData(cardDB);

        Export.SerializationBackend.Persist<CardDatabaseAsset>(cardFileSavePath, cardDB);
    }

    /// <summary>
    /// Rebuilds Cards[0].PreProcessedData from the abilities and the first mana entry; clearing
    /// first means keys from an earlier save never linger.
    /// </summary>
    static void ProcessSerializedData(CardDatabaseAsset cardDB)
    {
        var cardData = cardDB.Cards[0];

        if (cardData.PreProcessedData == null)
        {
            cardData.PreProcessedData = new System.Collections.Generic.Dictionary<string, string>();
        }
        cardData.PreProcessedData.Clear();

        // Process vanguard's shield-related texts.
        // This is a very specific case; serializing the localization number for selected actions on selected triggers.
        foreach (var abilityData in cardDB.Abilities)
        {
            // Only abilities triggered on activation whose filter count uses Equal are considered;
            // that filter's value becomes part of the key.
            if (abilityData.TriggerType != TriggerType.OnCardAbilityActivated || abilityData.Filter.Count.ComparisonType != ComparisonType.Equal)
                continue;
            // Find returns the first GainSupportShield action, so a later one in the same ability
            // is not recorded.
            var gainShieldAction = abilityData.Actions.Find((ActionData obj) =>
            {
                return obj.ActionType == ActionType.GainSupportShield;
            });
            if (gainShieldAction != null)
            {
                // E.g. filter value 2 and a shield action Count of 3 store "VanguardShieldModify2"
                // = "3"; two abilities with the same filter value leave the later one's count.
                int id = abilityData.Filter.Count.Value;
                String key = "VanguardShieldModify" + id;
                String value = gainShieldAction.Count.ToString();
                cardData.PreProcessedData[key] = value;
            }
        }

        // Compute the card's colors.
        var manaColors = ManaUtilities.GetCardManaColors(cardDB.Mana[0]);
        // A card with no mana colors is recorded as Colorless, so the list always has at least one
        // entry before it is joined with "," as separator.
        if (manaColors.Count == 0)
        {
            manaColors.Add(ManaColor.Colorless);
        }
        string manaColorsString = Solmevio.Utils.OktArrayUtility.Join<ManaColor>(",", manaColors.ToArray());
        cardData.PreProcessedData["Colors"] = manaColorsString;
    }

    /// <summary>
    /// Appends the extension unless the name already contains it anywhere, then roots it in
    /// SavePath: "Bear" and "Bear.cardDB" both give "&lt;SavePath&gt;/Bear.cardDB". An absolute
    /// name stays absolute, because Path.Combine keeps a rooted second argument.
    /// </summary>
    public static String GetCardFullPath( string cardName )
    {
        String fullPath = cardName;
        if (!fullPath.Contains(FileExtension))
            fullPath += FileExtension;
        fullPath = Path.Combine(SavePath, fullPath);
        return fullPath;
    }

    /// <summary>
    /// Loads and upgrades a card asset, letting any read or parse error propagate; TryGetCardDB is
    /// the variant that returns null instead. The upgrades happen only in memory and reach the file
    /// only if the asset is saved again.
    /// </summary>
    public static CardDatabaseAsset GetCardDB( string cardName )
    {
        String fileLoadPath = GetCardFullPath(cardName);
        CardDatabaseAsset cardDB = Export.SerializationFrontEnd.Accept<CardDatabaseAsset>(fileLoadPath);

        // Backward compability: Convert all the actions from trigger action to data
        foreach ( var ability in cardDB.Abilities )
        {
            var actions = ability.Actions;
            foreach( var action in actions )
            {
                // Older files kept the granted action in Action; for the two trigger-granting
                // types it moves into AdditionalActions and Action is cleared, but only while
                // AdditionalActions is empty, so an action already holding additional actions
                // keeps both. Running this twice changes nothing.
                if( action.Action != null )
                {
                    if (action.ActionType == ActionType.GainAdditionalActionTrigger || action.ActionType == ActionType.GainReplacementTrigger )
                    {
                        if (action.AdditionalActions == null)
                            action.AdditionalActions = new List<ActionData>();
                        if (action.AdditionalActions.Count <= 0)
                        {
                            action.AdditionalActions.Add(action.Action);
                            action.Action = null;
                        }
                    }
                }
            }
        }

        // Backward compability: Generate CardArtData component
        if ( cardDB.CardArts == null )
        {
            cardDB.CardArts = new List<CardArtData>();
        }
        if ( cardDB.CardArts.Count == 0 )
        {
            CardArtData cardArtData = new CardArtData();
            cardArtData.Id = Guid.NewGuid().ToString();
            cardDB.Entities[0].Components.Add(cardArtData.Id);
            cardDB.CardArts.Add(cardArtData);
        }

        return cardDB;
    }

    /// <summary>
    /// Returns null instead of throwing, both when the file is absent and when loading or upgrading
    /// fails; failures log a warning with the card name and the exception message.
    /// </summary>
    public static CardDatabaseAsset TryGetCardDB(string cardName)
    {
        String fileLoadPath = GetCardFullPath(cardName);
        
        if (!File.Exists(fileLoadPath))
            return null;

        try
        {
            CardDatabaseAsset cardDB = Export.SerializationFrontEnd.Accept<CardDatabaseAsset>(fileLoadPath);

            // Backward compability: Convert all the actions from trigger action to data
            foreach (var ability in cardDB.Abilities)
            {
                var actions = ability.Actions;
                foreach (var action in actions)
                {
                    // As in GetCardDB, only trigger-granting action types move their Action.
                    if (action.Action != null && (action.ActionType == ActionType.GainAdditionalActionTrigger || action.ActionType == ActionType.GainReplacementTrigger))
                    {
                        if (action.AdditionalActions == null)
                            action.AdditionalActions = new List<ActionData>();
                        if (action.AdditionalActions.Count <= 0)
                        {
                            action.AdditionalActions.Add(action.Action);
                            action.Action = null;
                        }
                    }
                }
            }

            // Backward compability: Generate CardArtData component
            if (cardDB.CardArts == null)
            {
                cardDB.CardArts = new List<CardArtData>();
            }
            if (cardDB.CardArts.Count == 0)
            {
                CardArtData cardArtData = new CardArtData();
                cardArtData.Id = Guid.NewGuid().ToString();
                cardDB.Entities[0].Components.Add(cardArtData.Id);
                cardDB.CardArts.Add(cardArtData);
            }
            
            return cardDB;
        }
        catch (Exception e)
        {
            Debug.LogWarning(string.Format("Could not return card: {0}. An exception occurred: {1}", cardName, e.Message));
            return null;
        }
    }

    /// <summary>
    /// Iterator that yields exactly one status; since C# iterators run lazily, the file is read
    /// only on the first MoveNext and read errors surface there. It reads raw bytes and skips
    /// GetCardDB's upgrades, so older files load without the action move or art fallback. Unlike
    /// the other members it is an instance method.
    /// </summary>
    public System.Collections.Generic.IEnumerator<ServiceRequestStatus> LoadEntityFromFileAsync(string path)
    {
        // Same extension rule as GetCardFullPath, which this path does not call.
        if (!path.Contains(FileExtension))
            path += FileExtension;
        String fullPath = Path.Combine(SavePath, path);
        Byte[] bytes = File.ReadAllBytes(fullPath);
        CardDatabaseAsset cardDb = Export.SerializationFrontEnd.Accept<CardDatabaseAsset>(bytes);

        // An asset with no entity, or a null first one, yields an error status and registers
        // nothing.
        if (cardDb.Entities.Count > 0 && cardDb.Entities[0] != null)
        {
            RegisterDatabaseComponent(cardDb);
            var cardEntity = cardDb.Entities[0];
            yield return ServiceRequestStatus.CreateSuccess(cardEntity);
        }
        else
        {
            yield return ServiceRequestStatus.CreateError("No entity in file : " + path);
        }
    }

    /// <summary>
    /// Loads through GetCardDB, so upgrades apply and exceptions propagate, registers every
    /// component that has an id, then returns the first entity.
    /// </summary>
    public static PRIDEREN.Data.Entity LoadEntityFromFile(string cardName)
    {
        CardDatabaseAsset cardDb = GetCardDB(cardName);

        RegisterDatabaseComponent(cardDb);

        var cardEntity = cardDb.Entities[0];
        return cardEntity;
    }

    /// <summary>
    /// Builds a Card from its file; for a double-sided card it also builds the other face from the
    /// static card database via Data.TransformId and points each face's DoubleSidedBase.SourceCard
    /// at the other, so the target card is expected to carry DoubleSidedBase as well.
    /// </summary>
    public static Card CreateCardFromFile(string path)
    {
        PRIDEREN.Data.Entity entity = LoadEntityFromFile(path);
        Card sourceCard = CardFactory.CreateCard(entity);

        // Check if the card deal with a transform.
        var doubleSidedEffect = sourceCard.GetComponent<DoubleSidedBase>();
        if (doubleSidedEffect != null)
        {
            Card transformTarget = CardFactory.CreateCard(ApplicationContextProxy.StaticDatabaseLocator.Get<ICardDatabase>().GetCard(sourceCard.Data.TransformId));
            doubleSidedEffect.SourceCard = transformTarget;
            transformTarget.GetComponent<DoubleSidedBase>().SourceCard = sourceCard;
        }
        return sourceCard;
    }

    /// <summary>
    /// Registers each data object that has an id with ComponentManager, list by list; null lists
    /// are skipped, and an entry without an id logs an error naming its type and the first entity's
    /// name, then stays unregistered.
    /// </summary>
    static void RegisterDatabaseComponent(CardDatabaseAsset cardDb)
    {
        if (cardDb.Cards != null)
        {
            for (int i = 0; i < cardDb.Cards.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.Cards[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.Cards[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<CardData>(cardDb.Cards[i]);
                }
            }
        }
        if (cardDb.Stats != null)
        {
            for (int i = 0; i < cardDb.Stats.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.Stats[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.Stats[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<StatsData>(cardDb.Stats[i]);
                }
            }
        }
        if (cardDb.Mana != null)
        {
            for (int i = 0; i < cardDb.Mana.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.Mana[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.Mana[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<ManaData>(cardDb.Mana[i]);
                }
            }
        }
        if (cardDb.CardArts != null)
        {
            for (int i = 0; i < cardDb.CardArts.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.CardArts[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.CardArts[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<CardArtData>(cardDb.CardArts[i]);
                }
            }
        }
        if (cardDb.Abilities != null)
        {
            for (int i = 0; i < cardDb.Abilities.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.Abilities[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.Abilities[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<AbilityData>(cardDb.Abilities[i]);
                }
            }
        }
        if (cardDb.Evergreens != null)
        {
            for (int i = 0; i < cardDb.Evergreens.Count; ++i)
            {
                if (string.IsNullOrEmpty(cardDb.Evergreens[i].Id))
                {
                    Debug.LogError(string.Format("[CardDatabase] Missing ID for '{0}' component on entity '{1}'",
                    cardDb.Evergreens[i].GetType(), cardDb.Entities[0].Name));
                }
                else
                {
                    ComponentManager.Instance.RegisterComponent<EvergreenData>(cardDb.Evergreens[i]);
                }
            }
        }
    }

}
