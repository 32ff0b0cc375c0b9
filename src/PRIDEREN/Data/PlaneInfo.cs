/*
 * Holds one record with an id, an unlocked flag and a list of EncounterInfo entries, and converts
 * it to and from a Thrift protocol stream. Every property setter raises a matching flag in
 * __isset, and Write and ToString use those flags to decide which fields exist. Read walks the
 * incoming fields by numeric ID, assigns them through the setters so the flags come on, and hands
 * each list element to EncounterInfo.Read. A new instance has every flag off, so writing it emits
 * only the struct framing and a stop marker.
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
public class PlaneInfo : TBase
{
  private string _id;
  private bool _unlocked;
  private List<EncounterInfo> _encounters;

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

  public List<EncounterInfo> Encounters
  {
    get
    {
      return _encounters;
    }
    set
    {
      __isset.encounters = true;
      this._encounters = value;
    }
  }


  /// <summary>
  /// Public and mutable: clearing a flag here hides a field from Write and ToString while the
  /// backing value stays in place.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool unlocked;
    public bool encounters;
  }

  public PlaneInfo() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Fields absent from the stream keep their current values and flags, so reading into an
    // instance that is already filled merges rather than replaces.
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
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any existing one, so elements are never appended to earlier
              // contents; a zero-count list on the wire leaves Encounters empty but flagged as
              // set.
              Encounters = new List<EncounterInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                EncounterInfo _elem3 = null;
                _elem3 = new EncounterInfo();
                _elem3.Read(iprot);
                Encounters.Add(_elem3);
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
    TStruct struc = new TStruct("PlaneInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Reference fields need both a non-null value and a raised flag, while the bool needs only its
    // flag, so Unlocked = false is still written as field 2; because && binds before ||,
    // forceIsSet alone enters each block.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.unlocked || forceIsSet) {
      field.Name = "unlocked";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Unlocked);
      oprot.WriteFieldEnd();
    }
    if (Encounters != null && __isset.encounters || forceIsSet) {
      field.Name = "encounters";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the element type Struct and the current count, and the loop must
        // write exactly that many nested structs for a reader to stay aligned.
        oprot.WriteListBegin(new TList(TType.Struct, Encounters.Count));
        foreach (EncounterInfo _iter4 in Encounters)
        {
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
    StringBuilder __sb = new StringBuilder("PlaneInfo(");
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
    if (Encounters != null && __isset.encounters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Encounters: ");
      // Appends the List object itself, whose ToString is its type name, so the encounter entries
      // do not appear in the output.
      __sb.Append(Encounters);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
