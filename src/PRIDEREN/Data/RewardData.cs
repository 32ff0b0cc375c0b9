/*
 * Describes one reward: a string id, a reward type, an integer amount and a string product id,
 * serialized through an Apache Thrift protocol as field IDs 1 to 4. Each setter flags its field in
 * __isset. Write and ToString emit a field only when it is flagged, and the string fields must
 * also be non-null. RewardsData reads and writes a list of these, one struct per element, and
 * Clone gives a shallow copy.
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
public class RewardData : TBase, IComponent, ICloneable
{
  private string _id;
  private RewardType _rewardType;
  private int _amount;
  private string _productId;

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

  public RewardType RewardType
  {
    get
    {
      return _rewardType;
    }
    set
    {
      __isset.rewardType = true;
      this._rewardType = value;
    }
  }

  public int Amount
  {
    get
    {
      return _amount;
    }
    set
    {
      __isset.amount = true;
      this._amount = value;
    }
  }

  public string ProductId
  {
    get
    {
      return _productId;
    }
    set
    {
      __isset.productId = true;
      this._productId = value;
    }
  }


  /// <summary>
  /// Assigned flags. Setting Id or ProductId to null still raises the flag, which is why Write and
  /// ToString also test those strings for null.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool rewardType;
    public bool amount;
    public bool productId;
  }

  public RewardData() {
  }

  /// <summary>
  /// Reads until Stop: strings under IDs 1 and 4, I32 under 2 and 3, and anything else skipped.
  /// RewardType is cast from the raw int without a check, so a value the enum lacks is kept as a
  /// number.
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
          if (field.Type == TType.I32) {
            RewardType = (RewardType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Amount = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            ProductId = iprot.ReadString();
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
  /// Writes flagged fields in ID order, followed by Stop. With forceIsSet all four are emitted, and
  /// the type and amount go out as 0 when unassigned.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("RewardData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Since && binds before ||, this reads as (Id non-null and flagged) or forceIsSet, so
    // forceIsSet alone overrides the null test.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.rewardType || forceIsSet) {
      field.Name = "rewardType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)RewardType);
      oprot.WriteFieldEnd();
    }
    if (__isset.amount || forceIsSet) {
      field.Name = "amount";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Amount);
      oprot.WriteFieldEnd();
    }
    if (ProductId != null && __isset.productId || forceIsSet) {
      field.Name = "productId";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductId);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Skips null or unflagged fields: with only Id gold and Amount 3 set, the text is RewardData(Id:
  /// gold, Amount: 3). RewardType prints by its enum name.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RewardData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.rewardType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardType: ");
      __sb.Append(RewardType);
    }
    if (__isset.amount) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Amount: ");
      __sb.Append(Amount);
    }
    if (ProductId != null && __isset.productId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductId: ");
      __sb.Append(ProductId);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies every field and the Isset struct by value. The strings are immutable,
  /// so the copy changes independently of the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
