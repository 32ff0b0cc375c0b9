/*
 * Records one purchase entry as a Thrift struct with fields 1 to 3: an id, a 32-bit quantity and a
 * 64-bit last-purchase time. Setters raise __isset flags, and Read goes through the setters so
 * decoded fields are flagged. Write and ToString include the id only when it is flagged and
 * non-null, and include the two numbers whenever they are flagged.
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
public class PurchaseHistoryInfo : TBase
{
  private string _id;
  /// <summary>
  /// Neither number has an enforced range. Whatever Read decodes or a caller assigns, negatives
  /// included, is stored and written back.
  /// </summary>
  private int _quantityPurchased;
  private long _lastPurchaseTime;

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

  public int QuantityPurchased
  {
    get
    {
      return _quantityPurchased;
    }
    set
    {
      __isset.quantityPurchased = true;
      this._quantityPurchased = value;
    }
  }

  public long LastPurchaseTime
  {
    get
    {
      return _lastPurchaseTime;
    }
    set
    {
      __isset.lastPurchaseTime = true;
      this._lastPurchaseTime = value;
    }
  }


  /// <summary>
  /// The flags tell a number that was never set from one explicitly set to 0. Both hold 0, but only
  /// the set one is written.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool quantityPurchased;
    public bool lastPurchaseTime;
  }

  public PurchaseHistoryInfo() {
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
          if (field.Type == TType.I32) {
            QuantityPurchased = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // The time is accepted only as I64. An I32 sent for field 3 is skipped, not widened, and
          // the value stays unset.
          if (field.Type == TType.I64) {
            LastPurchaseTime = iprot.ReadI64();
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
    TStruct struc = new TStruct("PurchaseHistoryInfo");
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
    // Numeric fields are guarded by their flag alone. With forceIsSet, an unset quantity is
    // written as 0.
    if (__isset.quantityPurchased || forceIsSet) {
      field.Name = "quantityPurchased";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(QuantityPurchased);
      oprot.WriteFieldEnd();
    }
    if (__isset.lastPurchaseTime || forceIsSet) {
      field.Name = "lastPurchaseTime";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(LastPurchaseTime);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PurchaseHistoryInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.quantityPurchased) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("QuantityPurchased: ");
      __sb.Append(QuantityPurchased);
    }
    if (__isset.lastPurchaseTime) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LastPurchaseTime: ");
      // Numbers print as plain integers. For example, with all three fields set the result is
      // PurchaseHistoryInfo(Id: x, QuantityPurchased: 2, LastPurchaseTime: 5).
      __sb.Append(LastPurchaseTime);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
