/*
 * Loads promotion entities from one serialized file and keeps them twice: in a list in file order
 * for filtered scans and in an Id map for direct lookup. The type and component queries walk the
 * list, so their results follow file order.
 */
using System.Collections.Generic;
using Export;
using Lorrorio.Unity.Serialization;
using PRIDEREN;
using PRIDEREN.Data;
using PRIDEREN.Service;
using UnityEngine;

public class PromotionDatabase: MonoBehaviour, IPromotionDatabase
{
    public bool Initialized { get; private set; }

    private DB _db;
    private readonly Dictionary<string, Entity> _entitiesMap = new Dictionary<string, Entity>();
    /// <summary>
    /// The same entities as _entitiesMap, in file order.
    /// </summary>
    private readonly List<Entity> _entities = new List<Entity>();

    public IEnumerator<IServiceRequestStatus> Initialize()
    {
        _db = SerializationFrontEnd.Accept<DB>(ResourcePaths.Promotions);
        _db.Init();

        for (int i = 0; i < _db.Entities.Count; ++i)
        {
            _entities.Add(_db.Entities[i]);
            _entitiesMap.Add(_db.Entities[i].Id, _db.Entities[i]);
        }

        yield return ServiceRequestStatus.Success;
    }

    public void Reset() {}

    public Entity GetPromotionWithId(string id)
    {
        // Guards the lookup, because Dictionary throws on a null key; an empty id also returns
        // null.
        if (string.IsNullOrEmpty(id))
        {
            return null;
        }
        
        Entity entity;
        return _entitiesMap.TryGetValue(id, out entity) ? entity : null;
    }

    public List<Entity> GetPromotionsByType(PromotionType type)
    {
        var entitiesWantedType = new List<Entity>();
        for (int i = 0; i < _entities.Count; ++i)
        {
            // Requires every promotion to carry PromotionData.
            if (_entities[i].GetComponent<PromotionData>().PromotionType == type)
            {
                entitiesWantedType.Add(_entities[i]);
            }
        }

        return entitiesWantedType;
    }

    /// <summary>
    /// Returns the promotions that have a component of type T, in file order, or an empty list when
    /// none match.
    /// </summary>
    public List<Entity> GetPromotionsForData<T>() where T : IComponent
    {
        var entitiesWantedClass = new List<Entity>();
        for (int i = 0; i < _entities.Count; ++i)
        {
            if (_entities[i].GetComponent<T>() != null)
            {
                entitiesWantedClass.Add(_entities[i]);
            }
        }

        return entitiesWantedClass;
    }
}
