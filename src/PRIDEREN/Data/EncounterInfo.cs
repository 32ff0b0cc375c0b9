/*
 * Carries one encounter's state as optional fields and reads and writes them over a Thrift
 * protocol. Each setter raises a flag in __isset, and Write and ToString rely on those flags to
 * decide which fields exist. Reference-typed fields must also be non-null to be written, while
 * bool, int and long fields depend on their flag alone. Nested objective entries and the deck are
 * handled by their own Read and Write, called in place on the same protocol.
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
/// As a TBase, this record can itself be read and written as a nested struct.
/// </summary>
[Serializable]
public class EncounterInfo : TBase
{
  private string _id;
  private bool _unlocked;
  private int _completed;
  private List<ObjectiveInfo> _objectives;
  private DeckInfo _deck;
  private string _planeswalkerColors;
  private int _pointsUsed;
  /// <summary>
  /// Stored and sent as a 64-bit integer (Thrift I64), with no unit conversion in this class.
  /// </summary>
  private long _lastRefillTimestamp;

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

  public bool Unlocked
  {
    get
    {
      return _unlocked;
    }
    set
    {
      __isset.unlocked = true;
      this._unlocked = value;
    }
  }

  public int Completed
  {
    get
    {
      return _completed;
    }
    set
    {
      __isset.completed = true;
      this._completed = value;
    }
  }

  public List<ObjectiveInfo> Objectives
  {
    get
    {
      return _objectives;
    }
    set
    {
      __isset.objectives = true;
      this._objectives = value;
    }
  }

  public DeckInfo Deck
  {
    get
    {
      return _deck;
    }
    set
    {
      __isset.deck = true;
      this._deck = value;
    }
  }

  public string PlaneswalkerColors
  {
    get
    {
      return _planeswalkerColors;
    }
    set
    {
      __isset.planeswalkerColors = true;
      this._planeswalkerColors = value;
    }
  }

  public int PointsUsed
  {
    get
    {
      return _pointsUsed;
    }
    set
    {
      __isset.pointsUsed = true;
      this._pointsUsed = value;
    }
  }

  public long LastRefillTimestamp
  {
    get
    {
      return _lastRefillTimestamp;
    }
    set
    {
      __isset.lastRefillTimestamp = true;
      this._lastRefillTimestamp = value;
    }
  }


  /// <summary>
  /// Flags are needed because bool, int and long fields cannot be null. Without them, a default
  /// false or 0 could not be told apart from a value that was never set.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool unlocked;
    public bool completed;
    public bool objectives;
    public bool deck;
    public bool planeswalkerColors;
    public bool pointsUsed;
    public bool lastRefillTimestamp;
  }

  public EncounterInfo() {
  }

  /// <summary>
  /// Uses the same field loop as the list-based reader. Fields are matched by ID and wire type,
  /// mismatches and unknown IDs are skipped, and only fields present in the input overwrite this
  /// instance.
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
          if (field.Type == TType.Bool) {
            Unlocked = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Completed = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Objectives is rebuilt from the list header count, and each ObjectiveInfo reads its own
          // fields. An empty list still sets __isset.objectives.
          if (field.Type == TType.List) {
            {
              Objectives = new List<ObjectiveInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                ObjectiveInfo _elem3 = null;
                _elem3 = new ObjectiveInfo();
                _elem3.Read(iprot);
                Objectives.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // Deck is replaced with a fresh DeckInfo before its Read, so an earlier Deck object held
          // elsewhere is not modified.
          if (field.Type == TType.Struct) {
            Deck = new DeckInfo();
            Deck.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            PlaneswalkerColors = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            PointsUsed = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I64) {
            LastRefillTimestamp = iprot.ReadI64();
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
  /// Emits fields in ID order 1 to 8, then a Stop marker. forceIsSet writes every field regardless
  /// of flags and null checks.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EncounterInfo");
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
    // Value types get no null check, so once Unlocked has been assigned, even false, the field is
    // written. A fresh instance writes no unlocked field, but after Unlocked = false it writes
    // field 2 with value false.
    if (__isset.unlocked || forceIsSet) {
      field.Name = "unlocked";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Unlocked);
      oprot.WriteFieldEnd();
    }
    if (__isset.completed || forceIsSet) {
      field.Name = "completed";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Completed);
      oprot.WriteFieldEnd();
    }
    if (Objectives != null && __isset.objectives || forceIsSet) {
      field.Name = "objectives";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Objectives.Count));
        foreach (ObjectiveInfo _iter4 in Objectives)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // DeckInfo.Write receives the same protocol and places its own fields and Stop marker inside
    // field 5, between WriteFieldBegin and WriteFieldEnd.
    if (Deck != null && __isset.deck || forceIsSet) {
      field.Name = "deck";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Deck.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (PlaneswalkerColors != null && __isset.planeswalkerColors || forceIsSet) {
      field.Name = "planeswalkerColors";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PlaneswalkerColors);
      oprot.WriteFieldEnd();
    }
    if (__isset.pointsUsed || forceIsSet) {
      field.Name = "pointsUsed";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PointsUsed);
      oprot.WriteFieldEnd();
    }
    // After LastRefillTimestamp = 0, this writes field 8 with 0. On a fresh instance the field is
    // omitted, and the reader keeps whatever value it already held.
    if (__isset.lastRefillTimestamp || forceIsSet) {
      field.Name = "lastRefillTimestamp";
      field.Type = TType.I64;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(LastRefillTimestamp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// The output mirrors Write without forceIsSet. If only Id and Completed are set, it reads
  /// "EncounterInfo(Id: x, Completed: 3)", with numbers printed as plain integers.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.unlocked) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Unlocked: ");
      __sb.Append(Unlocked);
    }
    if (__isset.completed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Completed: ");
      __sb.Append(Completed);
    }
    if (Objectives != null && __isset.objectives) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Objectives: ");
      __sb.Append(Objectives);
    }
    if (Deck != null && __isset.deck) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Deck: ");
      __sb.Append(Deck== null ? "<null>" : Deck.ToString());
    }
    if (PlaneswalkerColors != null && __isset.planeswalkerColors) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlaneswalkerColors: ");
      __sb.Append(PlaneswalkerColors);
    }
    if (__isset.pointsUsed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PointsUsed: ");
      __sb.Append(PointsUsed);
    }
    if (__isset.lastRefillTimestamp) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LastRefillTimestamp: ");
      __sb.Append(LastRefillTimestamp);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
