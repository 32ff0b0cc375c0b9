/*
 * A Thrift struct for a daily reward activity entry: an id (field 1) and a list of string entries
 * (field 2). Setters raise __isset flags, and Write emits the list as a typed list header with its
 * count, followed by each string. Read rebuilds the list from that header, reading exactly the
 * announced count of strings. Unknown fields and types are skipped.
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
public class ActivityLogDailyRewardData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<string> _entries;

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

  /// <summary>
  /// The list is exposed by reference; adding to it does not touch the flag, which only the setter
  /// raises.
  /// </summary>
  public List<string> Entries
  {
    get
    {
      return _entries;
    }
    set
    {
      __isset.entries = true;
      this._entries = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool entries;
  }

  public ActivityLogDailyRewardData() {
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
              // A new list replaces any existing one, so entries from a previous Read are not
              // kept.
              Entries = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              // The loop runs for the element count in the list header; a count of 0 yields an
              // empty but flagged list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Entries.Add(_elem3);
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
    TStruct struc = new TStruct("ActivityLogDailyRewardData");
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
    if (Entries != null && __isset.entries || forceIsSet) {
      field.Name = "entries";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The header records the element type and Entries.Count, so Read on the other side knows
        // how many strings follow.
        oprot.WriteListBegin(new TList(TType.String, Entries.Count));
        foreach (string _iter4 in Entries)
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
    StringBuilder __sb = new StringBuilder("ActivityLogDailyRewardData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Entries != null && __isset.entries) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Entries: ");
      // Append uses List's own ToString, which gives the type name rather than the elements.
      __sb.Append(Entries);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// A shallow copy: the clone and the original share the same Entries list, so changes to one list
  /// show in both.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
