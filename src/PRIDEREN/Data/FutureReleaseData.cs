/*
 * Holds one record of an id, a default name, a 64-bit date value and two string lists, and moves
 * it to and from a Thrift protocol stream. Every property setter also raises a matching flag in
 * __isset. Those flags decide which fields Write emits and ToString shows, so a field counts as
 * present only after it was assigned or read. Read fills the object through those same setters, so
 * after a read exactly the fields found on the wire are flagged. Clone gives a shallow copy that
 * shares the two lists with the source.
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
/// <summary>
/// Implements Thrift's TBase so it can be nested inside other structs and lists. Field ids 1 to 5
/// fix the wire layout, and Read matches on both id and type, so changing either stops existing
/// data from loading into that property.
/// </summary>
[Serializable]
public class FutureReleaseData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _defaultName;
  private long _date;
  private List<string> _cards;
  private List<string> _planeswalkers;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // The flag is raised before the store and is never cleared here, so assigning null still
      // marks the field as set; Write then leaves it out anyway because of its null check.
      __isset.id = true;
      this._id = value;
    }
  }

  public string DefaultName
  {
    get
    {
      return _defaultName;
    }
    set
    {
      __isset.defaultName = true;
      this._defaultName = value;
    }
  }

  public long Date
  {
    get
    {
      return _date;
    }
    set
    {
      __isset.date = true;
      this._date = value;
    }
  }

  public List<string> Cards
  {
    get
    {
      return _cards;
    }
    set
    {
      __isset.cards = true;
      this._cards = value;
    }
  }

  public List<string> Planeswalkers
  {
    get
    {
      return _planeswalkers;
    }
    set
    {
      __isset.planeswalkers = true;
      this._planeswalkers = value;
    }
  }


  /// <summary>
  /// Public and mutable, so a caller can clear a flag to drop a field from Write and ToString
  /// without touching the stored value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool defaultName;
    public bool date;
    public bool cards;
    public bool planeswalkers;
  }

  public FutureReleaseData() {
  }

  /// <summary>
  /// Reads fields in any order until the Stop marker. Each known id is accepted only with its
  /// expected wire type; otherwise its value is skipped so the stream stays aligned. Fields absent
  /// from the input keep whatever this instance already held, including their flags.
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
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            DefaultName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            Date = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so a repeated field 4 keeps only the last
              // copy's elements. The loop reads exactly the count announced by ReadListBegin.
              Cards = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Cards.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              Planeswalkers = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                Planeswalkers.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids outside 1 to 5 are skipped whole, so the read carries on instead of failing.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the set fields in id order and ends with the Stop marker that Read relies on to finish
  /// its loop.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("FutureReleaseData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so this reads (Id != null && flag) || forceIsSet; with forceIsSet
    // true the field is written whatever its flag or value.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (DefaultName != null && __isset.defaultName || forceIsSet) {
      field.Name = "defaultName";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DefaultName);
      oprot.WriteFieldEnd();
    }
    // A long has no null state, so only the flag decides. A Date left at 0 but flagged is still
    // written.
    if (__isset.date || forceIsSet) {
      field.Name = "date";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(Date);
      oprot.WriteFieldEnd();
    }
    if (Cards != null && __isset.cards || forceIsSet) {
      field.Name = "cards";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        // The element count goes into the list header before the elements, so the list must not
        // change while it is being written.
        oprot.WriteListBegin(new TList(TType.String, Cards.Count));
        foreach (string _iter7 in Cards)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Planeswalkers != null && __isset.planeswalkers || forceIsSet) {
      field.Name = "planeswalkers";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Planeswalkers.Count));
        foreach (string _iter8 in Planeswalkers)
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

  /// <summary>
  /// Lists only flagged, non-null fields, and puts ", " before every entry but the first. With only
  /// Id "a" and Date 5 set, the result is FutureReleaseData(Id: a, Date: 5).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FutureReleaseData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (DefaultName != null && __isset.defaultName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DefaultName: ");
      __sb.Append(DefaultName);
    }
    if (__isset.date) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Date: ");
      __sb.Append(Date);
    }
    if (Cards != null && __isset.cards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Cards: ");
      __sb.Append(Cards);
    }
    if (Planeswalkers != null && __isset.planeswalkers) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Planeswalkers: ");
      __sb.Append(Planeswalkers);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the __isset struct by value but copies only the references to Cards and
  /// Planeswalkers. Changing a list through the clone therefore also changes it in the source.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
