/*
 * Represents an entity as an id, a name, a tag list and a list of component id strings, serialised
 * over Thrift. The component objects live in ComponentManager.Instance. The entity stores only
 * their ids and resolves them through the manager on every lookup, skipping ids the manager does
 * not return. AddComponent registers a component and then appends its id, so later lookups find
 * it. Setters mark __isset flags, and Write and ToString emit a field only when it is non-null and
 * flagged.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
[Serializable]
public class Entity : TBase
{
  private string _id;
  private string _name;
  /// <summary>
  /// Read replaces Tags and Components with fresh lists rather than appending to the existing ones.
  /// </summary>
  private List<string> _tags;
  private List<string> _components;
  private string _mixpanelTracker;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      __isset.id = true;
      this._id = value;
    }
  }

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public List<string> Tags
  {
    get
    {
      return _tags;
    }
    set
    {
      __isset.tags = true;
      this._tags = value;
    }
  }

  public List<string> Components
  {
    get
    {
      return _components;
    }
    set
    {
      __isset.components = true;
      this._components = value;
    }
  }

  public string MixpanelTracker
  {
    get
    {
      return _mixpanelTracker;
    }
    set
    {
      __isset.mixpanelTracker = true;
      this._mixpanelTracker = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool tags;
    public bool components;
    public bool mixpanelTracker;
  }

  public Entity() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Fields are dispatched by ids 1 to 5. A mismatched wire type or an unknown id is skipped,
      // which leaves that property and its flag untouched.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A fresh list is created before reading, so a repeated field 3 replaces earlier
              // tags. An empty wire list yields an empty, non-null Tags that is marked as set.
              Tags = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Tags.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              Components = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                Components.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            MixpanelTracker = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("Entity");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so the field is written when it is non-null and flagged, or
    // whenever forceIsSet is true.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Tags != null && __isset.tags || forceIsSet) {
      field.Name = "tags";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the element type and count before the elements. For example,
        // Tags [a, b] goes out as a String list of 2 followed by the two strings.
        oprot.WriteListBegin(new TList(TType.String, Tags.Count));
        foreach (string _iter7 in Tags)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Components != null && __isset.components || forceIsSet) {
      field.Name = "components";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Components.Count));
        foreach (string _iter8 in Components)
        {
          oprot.WriteString(_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (MixpanelTracker != null && __isset.mixpanelTracker || forceIsSet) {
      field.Name = "mixpanelTracker";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(MixpanelTracker);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("Entity(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (Tags != null && __isset.tags) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tags: ");
      __sb.Append(Tags);
    }
    if (Components != null && __isset.components) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Components: ");
      __sb.Append(Components);
    }
    if (MixpanelTracker != null && __isset.mixpanelTracker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MixpanelTracker: ");
      __sb.Append(MixpanelTracker);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Sets Id to the guid's string form and Components to an empty list, and both setters flag their
  /// fields. AddComponent and the lookups then start from a non-null list, while Name and Tags stay
  /// unset.
  /// </summary>
  public Entity(Guid guid)
  {
    Id = guid.ToString();
    Components = new List<string>();
  }

  /// <summary>
  /// The first of this entity's components that the component manager holds under T, or null.
  /// </summary>
  public T GetComponent<T>() where T : IComponent
  {
    if (Components == null)
    {
      return default(T);
    }
    // Ids are tried in list order and the first one the manager resolves for T wins. If two
    // components match, the earlier-added one is returned.
    for (int i = 0; i < Components.Count; i++)
    {
      T component;
      if (ComponentManager.Instance.TryGetComponent(Components[i], out component))
      {
        return component;
      }
    }
    return default(T);
  }

  /// <summary>
  /// The type comes in as a Type value rather than a generic argument. Each listed id is passed to
  /// the manager with that type, and null results are left out, so the result is never null but may
  /// be empty.
  /// </summary>
  public IList<IComponent> GetComponents(Type type)
  {
    List<IComponent> components = new List<IComponent>();
    if (Components != null)
    {
      for (int i = 0; i < Components.Count; i++)
      {
        IComponent component = ComponentManager.Instance.GetComponent(type, Components[i]);
        if (component != null)
        {
          components.Add(component);
        }
      }
    }
    return components;
  }

  /// <summary>
  /// Builds T through its parameterless constructor, then registers and lists it through the other
  /// overload. It returns that same instance.
  /// </summary>
  public T AddComponent<T>() where T : IComponent, new()
  {
    T component = new T();
    AddComponent(component, true);
    return component;
  }

  /// <summary>
  /// Creates the list on demand, so an entity read without field 4 can still gain components.
  /// Registration runs before the id is appended, so if it throws, no id is added. Passing false
  /// skips registration and only appends the id. Nothing checks for duplicates: adding a component
  /// twice lists its id twice, and the plural lookups then return it twice.
  /// </summary>
  public void AddComponent(IComponent component, bool registerComponent = true)
  {
    if (Components == null)
    {
      Components = new List<string>();
    }
    if (registerComponent)
    {
      ComponentManager.Instance.RegisterComponent(component);
    }
    Components.Add(component.Id);
  }

  /// <summary>
  /// Unlike GetComponent&lt;T&gt;, this collects every id the manager resolves for T, in list
  /// order. It always returns a new list, which is never null.
  /// </summary>
  public List<T> GetComponents<T>() where T : IComponent
  {
    List<T> components = new List<T>();
    if (Components != null)
    {
      for (int i = 0; i < Components.Count; i++)
      {
        T component;
        if (ComponentManager.Instance.TryGetComponent(Components[i], out component))
        {
          components.Add(component);
        }
      }
    }
    return components;
  }

  /// <summary>
  /// Every component this entity lists that the component manager holds, in list order.
  /// </summary>
  public IEnumerable<IComponent> GetComponents()
  {
    List<IComponent> components = new List<IComponent>();
    if (Components != null)
    {
      for (int i = 0; i < Components.Count; i++)
      {
        // This is an untyped lookup by id alone, and ids the manager cannot resolve are dropped.
        IComponent component = ComponentManager.Instance.GetComponent(Components[i]);
        if (component != null)
        {
          components.Add(component);
        }
      }
    }
    return components;
  }
}
}
