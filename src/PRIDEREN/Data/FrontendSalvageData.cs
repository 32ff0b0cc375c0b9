/*
 * Holds an Id and a list of maps from FormatType to FormatTypeViewData, exchanged as a Thrift
 * struct. Read builds the list and then each map, reading every key as an I32 enum number and
 * every value by calling FormatTypeViewData.Read. Write walks the same shape and writes list and
 * map headers with their counts before the entries. Setters flag __isset, and the flag together
 * with a null test decides what Write and ToString include.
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
public class FrontendSalvageData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// Each list entry is a separate dictionary, so a FormatType may appear once in every entry but
  /// only once within a single entry.
  /// </summary>
  private List<Dictionary<FormatType, FormatTypeViewData>> _formatViewMapping;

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

  public List<Dictionary<FormatType, FormatTypeViewData>> FormatViewMapping
  {
    get
    {
      return _formatViewMapping;
    }
    set
    {
      __isset.formatViewMapping = true;
      this._formatViewMapping = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool formatViewMapping;
  }

  public FrontendSalvageData() {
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
          if (field.Type == TType.List) {
            {
              FormatViewMapping = new List<Dictionary<FormatType, FormatTypeViewData>>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Dictionary<FormatType, FormatTypeViewData> _elem3 = null;
                {
                  // Read creates a new dictionary for each list element; an empty map on the wire
                  // gives an empty dictionary, not null.
                  _elem3 = new Dictionary<FormatType, FormatTypeViewData>();
                  TMap _map4 = iprot.ReadMapBegin();
                  for( int _i5 = 0; _i5 < _map4.Count; ++_i5)
                  {
                    FormatType _key6 = default(FormatType);
                    FormatTypeViewData _val7 = null;
                    _key6 = (FormatType)iprot.ReadI32();
                    _val7 = new FormatTypeViewData();
                    _val7.Read(iprot);
                    // The indexer assigns rather than adds, so a repeated key in one map keeps the
                    // last value instead of throwing.
                    _elem3[_key6] = _val7;
                  }
                  iprot.ReadMapEnd();
                }
                FormatViewMapping.Add(_elem3);
              }
              iprot.ReadListEnd();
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
    TStruct struc = new TStruct("FrontendSalvageData");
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
    if (FormatViewMapping != null && __isset.formatViewMapping || forceIsSet) {
      field.Name = "formatViewMapping";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The headers use TType.Map for the list elements, and I32 keys with Struct values for
        // each map, matching what Read expects.
        oprot.WriteListBegin(new TList(TType.Map, FormatViewMapping.Count));
        foreach (Dictionary<FormatType, FormatTypeViewData> _iter8 in FormatViewMapping)
        {
          {
            oprot.WriteMapBegin(new TMap(TType.I32, TType.Struct, _iter8.Count));
            // Keys are written in the dictionary's enumeration order, which Dictionary does not
            // guarantee to match insertion order.
            foreach (FormatType _iter9 in _iter8.Keys)
            {
              oprot.WriteI32((int)_iter9);
              // Each value is written with forceIsSet false, so forcing the outer struct does not
              // force nested fields.
              _iter8[_iter9].Write(oprot);
            }
            oprot.WriteMapEnd();
          }
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FrontendSalvageData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (FormatViewMapping != null && __isset.formatViewMapping) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FormatViewMapping: ");
      // List's default ToString prints its type name, not the nested maps.
      __sb.Append(FormatViewMapping);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // The copy is shallow: the clone refers to the same list and dictionaries, so a map changed
    // through either object is seen by both.
    return MemberwiseClone();
  }
}
}
