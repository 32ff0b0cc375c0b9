/*
 * Pairs a promotion id with its PromotionType and serializes both as a Thrift struct, fields 1 and
 * 2. Setters raise __isset flags. Read triggers them through assignment, and Write and ToString
 * check them. Clone returns a shallow copy.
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
public class PromotionData : TBase, IComponent, ICloneable
{
  private string _id;
  private PromotionType _promotionType;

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

  public PromotionType PromotionType
  {
    get
    {
      return _promotionType;
    }
    set
    {
      __isset.promotionType = true;
      this._promotionType = value;
    }
  }


  /// <summary>
  /// The flag matters for PromotionType. Its only member has the value 0, the same as an unset
  /// field, so only promotionType tells the two apart.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool promotionType;
  }

  public PromotionData() {
  }

  /// <summary>
  /// Reads fields by ID until the stop marker, skipping mismatched types and unknown IDs. Fields
  /// that are not present keep their current values.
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
            // The int is cast without validation, so a value other than 0 is kept even though
            // PromotionType names no such member.
            PromotionType = (PromotionType)iprot.ReadI32();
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
    TStruct struc = new TStruct("PromotionData");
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
    // Guarded by the flag alone, since an enum cannot be null. With forceIsSet, 0 is written even
    // when the type was never set.
    if (__isset.promotionType || forceIsSet) {
      field.Name = "promotionType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)PromotionType);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PromotionData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.promotionType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PromotionType: ");
      __sb.Append(PromotionType);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
