/*
 * Describes a VIP plan state and serializes it over Thrift: a plan ID string, an integer tier, two
 * 64-bit start and expiry values and an auto-renew switch. Setters mark fields present in __isset,
 * and Read assigns through those same setters. Write and ToString emit only marked fields unless
 * Write is forced. Field IDs 1 to 5 tie each property to its wire type: String, I32, I64, I64 and
 * Bool.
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
public class PlayerVipInfo : TBase
{
  /// <summary>
  /// Presence is tracked separately in __isset; reading a property never reveals whether it was
  /// ever set.
  /// </summary>
  private string _planId;
  private int _tier;
  private long _startAt;
  private long _expireAt;
  private bool _autoRenew;

  public string PlanId
  {
    get
    {
      return _planId;
    }
    set
    {
      __isset.planId = true;
      this._planId = value;
    }
  }

  public int Tier
  {
    get
    {
      return _tier;
    }
    set
    {
      __isset.tier = true;
      this._tier = value;
    }
  }

  public long StartAt
  {
    get
    {
      return _startAt;
    }
    set
    {
      __isset.startAt = true;
      this._startAt = value;
    }
  }

  public long ExpireAt
  {
    get
    {
      return _expireAt;
    }
    set
    {
      __isset.expireAt = true;
      this._expireAt = value;
    }
  }

  public bool AutoRenew
  {
    get
    {
      return _autoRenew;
    }
    set
    {
      __isset.autoRenew = true;
      this._autoRenew = value;
    }
  }


  /// <summary>
  /// For Tier, StartAt, ExpireAt and AutoRenew the value alone cannot show absence, since 0 and
  /// false are ordinary values; these flags carry that difference. Setting Tier to 0 still raises
  /// tier, so Write sends the 0.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool planId;
    public bool tier;
    public bool startAt;
    public bool expireAt;
    public bool autoRenew;
  }

  public PlayerVipInfo() {
  }

  /// <summary>
  /// Each known ID is accepted only with its expected wire type, for example I64 for IDs 3 and 4. A
  /// mismatch or an unknown ID is skipped, leaving the property and its flag untouched.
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
            PlanId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Tier = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I64) {
            StartAt = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I64) {
            ExpireAt = iprot.ReadI64();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Bool) {
            AutoRenew = iprot.ReadBool();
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
    TStruct struc = new TStruct("PlayerVipInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // PlanId is the only reference-typed field, so it alone also needs a non-null check before
    // writing.
    if (PlanId != null && __isset.planId || forceIsSet) {
      field.Name = "planId";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PlanId);
      oprot.WriteFieldEnd();
    }
    // Value-typed fields are gated only by their flag, not by their value, so a deliberately set
    // false or 0 still goes out.
    if (__isset.tier || forceIsSet) {
      field.Name = "tier";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tier);
      oprot.WriteFieldEnd();
    }
    if (__isset.startAt || forceIsSet) {
      field.Name = "startAt";
      field.Type = TType.I64;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(StartAt);
      oprot.WriteFieldEnd();
    }
    if (__isset.expireAt || forceIsSet) {
      field.Name = "expireAt";
      field.Type = TType.I64;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI64(ExpireAt);
      oprot.WriteFieldEnd();
    }
    if (__isset.autoRenew || forceIsSet) {
      field.Name = "autoRenew";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(AutoRenew);
      oprot.WriteFieldEnd();
    }
    // Ends the field list so a reader's loop stops.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists marked fields in ID order, separated by commas. With only PlanId "p" and Tier 2 set, it
  /// returns PlayerVipInfo(PlanId: p, Tier: 2).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayerVipInfo(");
    bool __first = true;
    if (PlanId != null && __isset.planId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlanId: ");
      __sb.Append(PlanId);
    }
    if (__isset.tier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tier: ");
      __sb.Append(Tier);
    }
    if (__isset.startAt) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("StartAt: ");
      __sb.Append(StartAt);
    }
    if (__isset.expireAt) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExpireAt: ");
      __sb.Append(ExpireAt);
    }
    if (__isset.autoRenew) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AutoRenew: ");
      __sb.Append(AutoRenew);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
