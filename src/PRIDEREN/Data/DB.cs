/*
 * Top-level container pairing a list of Entity records with a Components struct, serialized over
 * Thrift as fields 1 and 2. Read builds each Entity and the Components object through their own
 * Read methods, and Write emits them back in the same order when they are flagged and non-null.
 * Clear empties the loaded data in place so the object can be reused.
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
public class DB : StaticDB, TBase
{
  private List<Entity> _entities;
  private Components _components;

  public List<Entity> Entities
  {
    get
    {
      return _entities;
    }
    set
    {
      __isset.entities = true;
      this._entities = value;
    }
  }

  public Components Components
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


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool entities;
    public bool components;
  }

  public DB() {
  }

  /// <summary>
  /// Entities is rebuilt from scratch whenever field 1 is present; if the stream lacks it, the list
  /// left by an earlier Read or by Clear remains.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              Entities = new List<Entity>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Entity _elem3 = null;
                _elem3 = new Entity();
                _elem3.Read(iprot);
                Entities.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            Components = new Components();
            Components.Read(iprot);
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

  /// <summary>
  /// Each condition groups as (present and flagged) or forceIsSet, so passing true requires both
  /// Entities and Components to exist.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DB");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Entities != null && __isset.entities || forceIsSet) {
      field.Name = "entities";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Entities.Count));
        foreach (Entity _iter4 in Entities)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Components != null && __isset.components || forceIsSet) {
      field.Name = "components";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Components.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DB(");
    bool __first = true;
    if (Entities != null && __isset.entities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Entities: ");
      __sb.Append(Entities);
    }
    if (Components != null && __isset.components) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Components: ");
      __sb.Append(Components== null ? "<null>" : Components.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Drops the loaded entities and component tables so a reload starts empty.
  /// </summary>
  public void Clear()
  {
    // The list is emptied in place rather than replaced, so any other holder of this same list
    // instance also sees it empty. The entities flag stays raised, so a later Write still emits
    // field 1 as a zero-length list.
    if (Entities != null)
    {
      Entities.Clear();
    }
    // Assigning null through the setter raises the components flag, yet Write skips Components
    // because it is null, so field 2 is simply omitted.
    Components = null;
  }
}
}
