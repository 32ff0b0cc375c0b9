/*
 * Holds a pair of 64-bit values, start and end, as a Thrift struct with fields 1 and 2. Each
 * setter raises its flag, Read assigns through the setters, and Write and ToString emit only
 * flagged values. Nothing checks that the start is at or before the end, and no unit conversion is
 * applied; the numbers pass through unchanged.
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
public class DateRange : TBase
{
  private long _startDate;
  private long _endDate;

  public long StartDate
  {
    get
    {
      return _startDate;
    }
    set
    {
      __isset.startDate = true;
      this._startDate = value;
    }
  }

  public long EndDate
  {
    get
    {
      return _endDate;
    }
    set
    {
      __isset.endDate = true;
      this._endDate = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool startDate;
    public bool endDate;
  }

  public DateRange() {
  }

  /// <summary>
  /// A field whose wire type is not I64 is skipped, so on a fresh object the corresponding value
  /// stays 0 and its flag stays clear.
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
          if (field.Type == TType.I64) {
            StartDate = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I64) {
            EndDate = iprot.ReadI64();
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
  /// Both values are longs, so output depends on the flags alone; with forceIsSet, unset values are
  /// written as 0.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DateRange");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.startDate || forceIsSet) {
      field.Name = "startDate";
      field.Type = TType.I64;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(StartDate);
      oprot.WriteFieldEnd();
    }
    if (__isset.endDate || forceIsSet) {
      field.Name = "endDate";
      field.Type = TType.I64;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(EndDate);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Example: with only EndDate set to 5, the result is "DateRange(EndDate: 5)", with no leading
  /// comma because __first is still true when EndDate is reached.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DateRange(");
    bool __first = true;
    if (__isset.startDate) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StartDate: ");
      __sb.Append(StartDate);
    }
    if (__isset.endDate) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EndDate: ");
      __sb.Append(EndDate);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
