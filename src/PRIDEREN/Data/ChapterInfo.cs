/*
 * Holds a chapter id alongside a games-won count, points used and a refill timestamp, and reads or
 * writes them through a Thrift protocol. Setters flag each field in __isset, and Read fills fields
 * by ID until Stop. Write sends only flagged fields, and Id only when non-null, unless forceIsSet
 * is true, and ToString prints the flagged ones.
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
public class ChapterInfo : TBase
{
  private string _id;
  private int _nbGamesWon;
  private int _pointsUsed;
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

  public int NbGamesWon
  {
    get
    {
      return _nbGamesWon;
    }
    set
    {
      __isset.nbGamesWon = true;
      this._nbGamesWon = value;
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
  /// The three numeric fields cannot hold null, so their flags alone record whether they were
  /// assigned; a count of 0 set explicitly is written, but an unassigned one is not.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool nbGamesWon;
    public bool pointsUsed;
    public bool lastRefillTimestamp;
  }

  public ChapterInfo() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // The Stop field ends the loop; until it arrives, Read keeps consuming fields from the
      // stream.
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
          // NbGamesWon and PointsUsed accept only I32 fields; a field with the right ID but
          // another type is skipped and leaves the value unchanged.
          if (field.Type == TType.I32) {
            NbGamesWon = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            PointsUsed = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // The timestamp is a 64-bit I64 field, stored as a long without conversion.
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

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ChapterInfo");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field, with its name, type and ID reset before each
    // WriteFieldBegin.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.nbGamesWon || forceIsSet) {
      field.Name = "nbGamesWon";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // Under forceIsSet the current value is written even if it was never assigned, so a fresh
      // instance writes NbGamesWon as 0.
      oprot.WriteI32(NbGamesWon);
      oprot.WriteFieldEnd();
    }
    if (__isset.pointsUsed || forceIsSet) {
      field.Name = "pointsUsed";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(PointsUsed);
      oprot.WriteFieldEnd();
    }
    // Fields are written in ID order 1 to 4 and then the Stop marker, matching the IDs Read
    // dispatches on.
    if (__isset.lastRefillTimestamp || forceIsSet) {
      field.Name = "lastRefillTimestamp";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(LastRefillTimestamp);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ChapterInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.nbGamesWon) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NbGamesWon: ");
      __sb.Append(NbGamesWon);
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
      // The timestamp is appended as its raw number.
      __sb.Append(LastRefillTimestamp);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
