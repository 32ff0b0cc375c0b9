/*
 * Holds balances for five currencies as int32 fields and serializes them over a Thrift protocol.
 * Each setter flags its field in __isset, and Read assigns through the setters as fields arrive.
 * Write and ToString include only flagged balances unless Write is forced. Field IDs 1 to 5 run in
 * the same order as the CurrencyType members Soft through Premium.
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
public class CurrencyInfo : TBase
{
  /// <summary>
  /// Balances default to 0 and stay unflagged until assigned, so a zero that was never set is not
  /// written.
  /// </summary>
  private int _soft;
  private int _hard;
  private int _elite;
  private int _basic;
  private int _premium;

  public int Soft
  {
    get
    {
      return _soft;
    }
    set
    {
      __isset.soft = true;
      this._soft = value;
    }
  }

  public int Hard
  {
    get
    {
      return _hard;
    }
    set
    {
      __isset.hard = true;
      this._hard = value;
    }
  }

  public int Elite
  {
    get
    {
      return _elite;
    }
    set
    {
      __isset.elite = true;
      this._elite = value;
    }
  }

  public int Basic
  {
    get
    {
      return _basic;
    }
    set
    {
      __isset.basic = true;
      this._basic = value;
    }
  }

  public int Premium
  {
    get
    {
      return _premium;
    }
    set
    {
      __isset.premium = true;
      this._premium = value;
    }
  }


  /// <summary>
  /// Presence flags; assigning through a setter flags a field even when the value equals the
  /// default.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool soft;
    public bool hard;
    public bool elite;
    public bool basic;
    public bool premium;
  }

  public CurrencyInfo() {
  }

  /// <summary>
  /// Reads until TType.Stop, and a field with an unknown ID or a type other than I32 is skipped,
  /// leaving that balance and its flag as they were. Nothing is cleared first, so balances missing
  /// from the stream also keep their earlier values.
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
          if (field.Type == TType.I32) {
            // Values arrive as signed 32-bit ints, so negative balances are accepted unchanged.
            Soft = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Hard = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Elite = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Basic = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Premium = iprot.ReadI32();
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
  /// With forceIsSet every balance is written, so a reader flags all five even where a value was
  /// never assigned.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CurrencyInfo");
    oprot.WriteStructBegin(struc);
    // One TField is reused, and each block overwrites its name, type and ID before
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.soft || forceIsSet) {
      field.Name = "soft";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Soft);
      oprot.WriteFieldEnd();
    }
    if (__isset.hard || forceIsSet) {
      field.Name = "hard";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Hard);
      oprot.WriteFieldEnd();
    }
    if (__isset.elite || forceIsSet) {
      field.Name = "elite";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Elite);
      oprot.WriteFieldEnd();
    }
    if (__isset.basic || forceIsSet) {
      field.Name = "basic";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Basic);
      oprot.WriteFieldEnd();
    }
    if (__isset.premium || forceIsSet) {
      field.Name = "premium";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Premium);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Only flagged balances appear, comma-separated in ID order; with Hard 5 and Premium 2 set the
  /// result is CurrencyInfo(Hard: 5, Premium: 2).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CurrencyInfo(");
    bool __first = true;
    if (__isset.soft) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Soft: ");
      __sb.Append(Soft);
    }
    if (__isset.hard) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Hard: ");
      __sb.Append(Hard);
    }
    if (__isset.elite) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Elite: ");
      __sb.Append(Elite);
    }
    if (__isset.basic) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Basic: ");
      __sb.Append(Basic);
    }
    if (__isset.premium) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Premium: ");
      __sb.Append(Premium);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
