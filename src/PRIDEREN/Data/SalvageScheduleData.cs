/*
 * Holds a string id and an ordered list of SalvageScheduleItemData entries, and serializes both
 * through an Apache Thrift protocol. Read replaces Items with a new list and has each entry parse
 * itself as a nested struct. Write sends the list count, then calls each entry's own Write. The
 * setters raise __isset flags, and only flagged, non-null fields reach the wire or ToString. Clone
 * is shallow.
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
public class SalvageScheduleData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<SalvageScheduleItemData> _items;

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

  public List<SalvageScheduleItemData> Items
  {
    get
    {
      return _items;
    }
    set
    {
      __isset.items = true;
      this._items = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool items;
  }

  public SalvageScheduleData() {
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
              // A fresh list on each read. Entries keep their stream order, and their Index values
              // are not consulted here.
              Items = new List<SalvageScheduleItemData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                SalvageScheduleItemData _elem3 = null;
                _elem3 = new SalvageScheduleItemData();
                // The entry reads its own fields up to its Stop marker, leaving the stream at the
                // next element.
                _elem3.Read(iprot);
                Items.Add(_elem3);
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
    TStruct struc = new TStruct("SalvageScheduleData");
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
    // A null list is left out unless forceIsSet is given; an empty list still writes a header with
    // count 0.
    if (Items != null && __isset.items || forceIsSet) {
      field.Name = "items";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Items.Count));
        foreach (SalvageScheduleItemData _iter4 in Items)
        {
          // Each entry is written with its own flags; forceIsSet does not reach it.
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SalvageScheduleData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Items != null && __isset.items) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Items: ");
      // Appends the list's type name, not its entries.
      __sb.Append(Items);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // Shallow copy: both objects share one Items list and the same entries.
    return MemberwiseClone();
  }
}
}
