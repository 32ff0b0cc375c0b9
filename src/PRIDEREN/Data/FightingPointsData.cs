/*
 * Carries an Id plus three int values, MaxFightingPoints, StartingFightingPoints and RefillTime,
 * exchanged as Thrift fields 1 to 4. Setters record assignment in __isset. Write emits an int only
 * when it is flagged (or when forceIsSet is true) and emits the Id only when it is flagged and
 * non-null. Read passes decoded values back through the setters, and Clone makes a member-wise
 * copy that includes the flags.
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
public class FightingPointsData : TBase, IComponent, ICloneable
{
  private string _id;
  private int _maxFightingPoints;
  /// <summary>
  /// No relation to _maxFightingPoints is enforced here; a starting value above the maximum is
  /// stored and sent as it is.
  /// </summary>
  private int _startingFightingPoints;
  private int _refillTime;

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

  public int MaxFightingPoints
  {
    get
    {
      return _maxFightingPoints;
    }
    set
    {
      __isset.maxFightingPoints = true;
      this._maxFightingPoints = value;
    }
  }

  public int StartingFightingPoints
  {
    get
    {
      return _startingFightingPoints;
    }
    set
    {
      __isset.startingFightingPoints = true;
      this._startingFightingPoints = value;
    }
  }

  public int RefillTime
  {
    get
    {
      return _refillTime;
    }
    set
    {
      __isset.refillTime = true;
      this._refillTime = value;
    }
  }


  /// <summary>
  /// Public and mutable: code can clear a flag directly to drop a field from the next Write without
  /// changing its value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool maxFightingPoints;
    public bool startingFightingPoints;
    public bool refillTime;
  }

  public FightingPointsData() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Fields may arrive in any order or be missing; the loop reads until the Stop header and
    // applies each known ID every time it appears, so a repeated ID leaves the last value.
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
          if (field.Type == TType.I32) {
            MaxFightingPoints = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            StartingFightingPoints = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // Here ID 4 is RefillTime, whereas FightingNodeData uses ID 3 for it; IDs are numbered
          // per struct.
          if (field.Type == TType.I32) {
            RefillTime = iprot.ReadI32();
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
    TStruct struc = new TStruct("FightingPointsData");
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
    if (__isset.maxFightingPoints || forceIsSet) {
      field.Name = "maxFightingPoints";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaxFightingPoints);
      oprot.WriteFieldEnd();
    }
    // Example: StartingFightingPoints = 0 sets the flag, so field 3 carries 0; without the
    // assignment the field is absent and Read on the other side leaves that property unflagged.
    if (__isset.startingFightingPoints || forceIsSet) {
      field.Name = "startingFightingPoints";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(StartingFightingPoints);
      oprot.WriteFieldEnd();
    }
    if (__isset.refillTime || forceIsSet) {
      field.Name = "refillTime";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RefillTime);
      oprot.WriteFieldEnd();
    }
    // WriteFieldStop closes the field sequence that Read loops over.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FightingPointsData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.maxFightingPoints) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MaxFightingPoints: ");
      __sb.Append(MaxFightingPoints);
    }
    if (__isset.startingFightingPoints) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StartingFightingPoints: ");
      __sb.Append(StartingFightingPoints);
    }
    if (__isset.refillTime) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RefillTime: ");
      __sb.Append(RefillTime);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // All members are strings, ints or the Isset struct, so the shallow copy shares nothing
    // mutable with its source.
    return MemberwiseClone();
  }
}
}
