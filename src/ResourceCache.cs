/*
 * Keyed store of resources that stamps each entry with the local time it was last read, the value
 * ArtManager's soft clear sorts by.
 */
using System;
using System.Collections.Generic;

public class ResourceCache<T>
{
    public class Item
    {
        public Item(T resource, string sKey)
        {
            Resource = resource;
            Key = sKey;
            m_stLatestAccess = GetTimeNow();
        }

        public string Key
        {
            get;
            private set;
        }

        public T Resource
        {
            get;
            set;
        }

        public DateTime m_stLatestAccess;
    }

    private Dictionary<string, Item> _items = new Dictionary<string, Item>();

    public ResourceCache()
    {

    }

    /// <summary>
    /// Returns the live dictionary, so reads or changes made through it skip the access stamps.
    /// </summary>
    public Dictionary<string, Item> Items
    {
        get
        {
            return _items;
        }
    }
    
    public bool Contains(string key)
    {
        return _items.ContainsKey(key);
    }
    
    /// <summary>
    /// Throws KeyNotFoundException for an absent key; this read refreshes the access time, and
    /// Contains does not.
    /// </summary>
    public T Get(string key)
    {
        Item item = _items[key];

        item.m_stLatestAccess = GetTimeNow();
        return item.Resource;
    }
    
    /// <summary>
    /// Throws ArgumentException if the key is already present, so callers check Contains first.
    /// </summary>
    public void Add(string key, T resource)
    {
        _items.Add(key, new Item(resource, key));
    }

    public void Remove(string key)
    {
        _items.Remove(key);
    }

    public void Clear()
    {
        _items.Clear();
    }

    static private DateTime GetTimeNow()
    {
        DateTime stTimeNow = DateTime.Now;
        return stTimeNow;
    }
}
