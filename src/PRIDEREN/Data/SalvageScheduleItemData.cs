/*
 * Pairs an integer index with a DateRange and serializes them through an Apache Thrift protocol,
 * as field 1 (I32) and field 2 (Struct). The DateRange is read and written as a nested struct by
 * its own Read and Write. The __isset flags raised by the setters decide which of the two fields
 * are emitted.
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
public class SalvageScheduleItemData : TBase
{
  private int _index;
  private DateRange _date;

  public int Index
  {
    get
    {
      return _index;
    }
    set
    {
      __isset.index = true;
      this._index = value;
    }
  }

  public DateRange Date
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


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool index;
    public bool date;
  }

  public SalvageScheduleItemData() {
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
          if (field.Type == TType.I32) {
            Index = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Struct) {
            // A new DateRange is made before reading, so data from an earlier read is not reused.
            // A field 2 that is not a struct is skipped, and Date keeps its old value.
            Date = new DateRange();
            Date.Read(iprot);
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
    TStruct struc = new TStruct("SalvageScheduleItemData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.index || forceIsSet) {
      field.Name = "index";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Index);
      oprot.WriteFieldEnd();
    }
    // A null Date is left out even when flagged, because setting Date to null still raises the
    // flag.
    if (Date != null && __isset.date || forceIsSet) {
      field.Name = "date";
      field.Type = TType.Struct;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      Date.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With Index 2 and a Date set, this gives SalvageScheduleItemData(Index: 2, Date: ...), with the
  /// date part taken from DateRange's own ToString.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("SalvageScheduleItemData(");
    bool __first = true;
    if (__isset.index) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Index: ");
      __sb.Append(Index);
    }
    if (Date != null && __isset.date) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Date: ");
      __sb.Append(Date== null ? "<null>" : Date.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
