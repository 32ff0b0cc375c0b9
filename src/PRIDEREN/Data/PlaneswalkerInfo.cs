/*
 * Stores seven fields (two string ids, two 32-bit counters, a 64-bit timestamp and two lists of
 * strings) and serializes them over a Thrift protocol. Every setter raises an __isset flag, Read
 * fills fields through the setters in whatever order they arrive, and Write and ToString include
 * only flagged fields, leaving out null references. The two string lists are read element by
 * element into new List<string> instances and written back with their count first.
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
public class PlaneswalkerInfo : TBase
{
  private string _id;
  private string _staticId;
  private int _xp;
  private int _damageTaken;
  /// <summary>
  /// Carried as I64 on the wire; Read skips any other wire type for field 5, so an I32 sent under
  /// that ID leaves the property unchanged.
  /// </summary>
  private long _damageTakenTimestamp;
  private List<string> _themeDecks;
  private List<string> _customDecks;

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

  public string StaticId
  {
    get
    {
      return _staticId;
    }
    set
    {
      __isset.staticId = true;
      this._staticId = value;
    }
  }

  public int Xp
  {
    get
    {
      return _xp;
    }
    set
    {
      __isset.xp = true;
      this._xp = value;
    }
  }

  public int DamageTaken
  {
    get
    {
      return _damageTaken;
    }
    set
    {
      __isset.damageTaken = true;
      this._damageTaken = value;
    }
  }

  public long DamageTakenTimestamp
  {
    get
    {
      return _damageTakenTimestamp;
    }
    set
    {
      __isset.damageTakenTimestamp = true;
      this._damageTakenTimestamp = value;
    }
  }

  public List<string> ThemeDecks
  {
    get
    {
      return _themeDecks;
    }
    set
    {
      __isset.themeDecks = true;
      this._themeDecks = value;
    }
  }

  public List<string> CustomDecks
  {
    get
    {
      return _customDecks;
    }
    set
    {
      __isset.customDecks = true;
      this._customDecks = value;
    }
  }


  /// <summary>
  /// Setters only ever turn flags on and nothing in the class turns them off, so once a field is
  /// set it stays in Write's output until its flag is cleared directly.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool staticId;
    public bool xp;
    public bool damageTaken;
    public bool damageTakenTimestamp;
    public bool themeDecks;
    public bool customDecks;
  }

  public PlaneswalkerInfo() {
  }

  /// <summary>
  /// Assumes the protocol is at the start of a struct and consumes through its end marker.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Repeats until the Stop field; fields missing from the stream keep their earlier values, and
    // a field sent twice ends up with its last value.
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
          if (field.Type == TType.String) {
            StaticId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Xp = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            DamageTaken = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I64) {
            DamageTakenTimestamp = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // Each List field starts a fresh list, so reading replaces ThemeDecks rather than
              // extending it; an empty list on the wire leaves an empty but flagged list.
              ThemeDecks = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                // Elements are read as strings whatever element type the list header names; only
                // the header's count is used.
                _elem3 = iprot.ReadString();
                ThemeDecks.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              // Follows the same pattern as field 6 and produces a list object separate from
              // ThemeDecks.
              CustomDecks = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                CustomDecks.Add(_elem6);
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
    TStruct struc = new TStruct("PlaneswalkerInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Id and StaticId are written only when non-null and flagged, so assigning null to either
    // suppresses it even though the setter raised its flag.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (StaticId != null && __isset.staticId || forceIsSet) {
      field.Name = "staticId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(StaticId);
      oprot.WriteFieldEnd();
    }
    // Xp and DamageTaken depend only on their flags; for example, after Xp = 0 alone, Write emits
    // field 3 with value 0 and then just the stop marker.
    if (__isset.xp || forceIsSet) {
      field.Name = "xp";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Xp);
      oprot.WriteFieldEnd();
    }
    if (__isset.damageTaken || forceIsSet) {
      field.Name = "damageTaken";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DamageTaken);
      oprot.WriteFieldEnd();
    }
    if (__isset.damageTakenTimestamp || forceIsSet) {
      field.Name = "damageTakenTimestamp";
      field.Type = TType.I64;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(DamageTakenTimestamp);
      oprot.WriteFieldEnd();
    }
    if (ThemeDecks != null && __isset.themeDecks || forceIsSet) {
      field.Name = "themeDecks";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        // The header records String elements and ThemeDecks.Count, and the loop must write exactly
        // that many strings for a reader to stay aligned.
        oprot.WriteListBegin(new TList(TType.String, ThemeDecks.Count));
        foreach (string _iter7 in ThemeDecks)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (CustomDecks != null && __isset.customDecks || forceIsSet) {
      field.Name = "customDecks";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, CustomDecks.Count));
        foreach (string _iter8 in CustomDecks)
        {
          oprot.WriteString(_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlaneswalkerInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (StaticId != null && __isset.staticId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StaticId: ");
      __sb.Append(StaticId);
    }
    if (__isset.xp) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Xp: ");
      __sb.Append(Xp);
    }
    if (__isset.damageTaken) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DamageTaken: ");
      __sb.Append(DamageTaken);
    }
    if (__isset.damageTakenTimestamp) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DamageTakenTimestamp: ");
      __sb.Append(DamageTakenTimestamp);
    }
    if (ThemeDecks != null && __isset.themeDecks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ThemeDecks: ");
      // Appends the List object, whose ToString is its type name, so the deck entries themselves
      // are not listed.
      __sb.Append(ThemeDecks);
    }
    if (CustomDecks != null && __isset.customDecks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CustomDecks: ");
      __sb.Append(CustomDecks);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
