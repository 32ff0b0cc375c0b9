/*
 * Maps each rarity to an integer under a string id and serializes the map through an Apache Thrift
 * protocol as field 2, with I32 keys and values. It also answers lookups per card. Read rebuilds
 * the dictionary from the stream, and Write walks its keys. GetValueForCard takes the rarity from
 * card.Data and looks it up. The setters raise __isset flags, which gate what Write and ToString
 * emit.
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
public class SalvageConversionData : TBase, IComponent, ICloneable
{
  private string _id;
  private Dictionary<Rarity, int> _values;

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

  public Dictionary<Rarity, int> Values
  {
    get
    {
      return _values;
    }
    set
    {
      __isset.values = true;
      this._values = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool values;
  }

  public SalvageConversionData() {
  }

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
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Map) {
            {
              // A new dictionary is started on each read, replacing any previous map.
              Values = new Dictionary<Rarity, int>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                Rarity _key3 = default(Rarity);
                int _val4 = default(int);
                // The key is cast from the raw int without a range check.
                _key3 = (Rarity)iprot.ReadI32();
                _val4 = iprot.ReadI32();
                // Uses indexer assignment, not Add, so when a rarity appears twice in the stream
                // the later value wins instead of throwing.
                Values[_key3] = _val4;
              }
              iprot.ReadMapEnd();
            }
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
    TStruct struc = new TStruct("SalvageConversionData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Values != null && __isset.values || forceIsSet) {
      field.Name = "values";
      field.Type = TType.Map;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The count is taken before iterating, and each key is written followed by its value, in
        // the dictionary's enumeration order.
        oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, Values.Count));
        foreach (Rarity _iter5 in Values.Keys)
        {
          oprot.WriteI32((int)_iter5);
          oprot.WriteI32(Values[_iter5]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SalvageConversionData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Values != null && __isset.values) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Values: ");
      // Dictionary's ToString gives its type name, not its entries.
      __sb.Append(Values);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // Shallow copy: the clone shares the Values dictionary with the original.
    return MemberwiseClone();
  }

  /// <summary>
  /// The currency a duplicate of the card converts to, by its rarity; 0 for a rarity not listed.
  /// </summary>
  public int GetValueForCard(PRIDEREN.Model.CollectionCard card)
  {
    int value;
    // A null Values, card or card.Data gives 0, the same as a missing rarity. For example, with
    // Values {Rare: 20} a Mythic card yields 0 and a Rare card yields 20.
    if (Values != null && card != null && card.Data != null && Values.TryGetValue(card.Data.Rarity, out value))
    {
      return value;
    }
    return 0;
  }
}
}
