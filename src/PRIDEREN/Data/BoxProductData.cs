/*
 * Holds an id and a list of strings named Boosters, transferred over Thrift as a string field 1
 * and a list-of-string field 2. Setters raise the __isset flags that Write and ToString check, and
 * Clone makes a shallow copy.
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
public class BoxProductData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<string> _boosters;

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

  public List<string> Boosters
  {
    get
    {
      return _boosters;
    }
    set
    {
      __isset.boosters = true;
      this._boosters = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool boosters;
  }

  public BoxProductData() {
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
              // A new list replaces the old one on every field 2, so a repeated field keeps only
              // the last; strings are kept in wire order, duplicates included.
              Boosters = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                // Elements are read as plain strings, with no per-element struct or header.
                _elem3 = iprot.ReadString();
                Boosters.Add(_elem3);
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
    TStruct struc = new TStruct("BoxProductData");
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
    // The list is sent only when non-null and flagged, or when forced; an empty but flagged list
    // is still written, as a header with count 0.
    if (Boosters != null && __isset.boosters || forceIsSet) {
      field.Name = "boosters";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header promises String elements and Boosters.Count of them, matching the WriteString
        // calls that follow.
        oprot.WriteListBegin(new TList(TType.String, Boosters.Count));
        foreach (string _iter4 in Boosters)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("BoxProductData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Boosters != null && __isset.boosters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Boosters: ");
      __sb.Append(Boosters);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // A shallow copy: the clone and the original share one Boosters list, while Id and the flags
    // are copied.
    return MemberwiseClone();
  }
}
}
