/*
 * Holds one discount promotion as a Thrift struct of ten optional fields and moves it to and from
 * any TProtocol. Setters store a value and raise its flag in __isset. Write and ToString include
 * only flagged fields, and for reference types only non-null ones. Read raises flags only for
 * fields that arrive with the expected wire type. The enum travels as an I32, the two double
 * fields as doubles, and RewardsData as a nested struct handled by its own Read and Write. Clone
 * gives a shallow copy.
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
public class DiscountPromotionData : TBase, IComponent, ICloneable
{
  private string _id;
  private DiscountType _type;
  private double _discount;
  private int _discountAbsolute;
  private double _bonusCost;
  private string _iconName;
  private string _iconPath;
  private List<string> _products;
  private RewardsData _rewardsData;
  private string _segment;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // As in every setter here, the flag is raised even for null; Write and ToString still leave
      // out a null string, list or RewardsData unless Write is forced.
      __isset.id = true;
      this._id = value;
    }
  }

  public DiscountType Type
  {
    get
    {
      return _type;
    }
    set
    {
      // Any DiscountType value is accepted; the flag, not the value, decides whether field 2 is
      // written, so a value of 0 is still sent once set explicitly.
      __isset.type = true;
      this._type = value;
    }
  }

  public double Discount
  {
    get
    {
      return _discount;
    }
    set
    {
      __isset.discount = true;
      this._discount = value;
    }
  }

  public int DiscountAbsolute
  {
    get
    {
      return _discountAbsolute;
    }
    set
    {
      __isset.discountAbsolute = true;
      this._discountAbsolute = value;
    }
  }

  public double BonusCost
  {
    get
    {
      return _bonusCost;
    }
    set
    {
      __isset.bonusCost = true;
      this._bonusCost = value;
    }
  }

  public string IconName
  {
    get
    {
      return _iconName;
    }
    set
    {
      __isset.iconName = true;
      this._iconName = value;
    }
  }

  public string IconPath
  {
    get
    {
      return _iconPath;
    }
    set
    {
      __isset.iconPath = true;
      this._iconPath = value;
    }
  }

  public List<string> Products
  {
    get
    {
      return _products;
    }
    set
    {
      __isset.products = true;
      this._products = value;
    }
  }

  public RewardsData RewardsData
  {
    get
    {
      return _rewardsData;
    }
    set
    {
      __isset.rewardsData = true;
      this._rewardsData = value;
    }
  }

  public string Segment
  {
    get
    {
      return _segment;
    }
    set
    {
      __isset.segment = true;
      this._segment = value;
    }
  }


  /// <summary>
  /// Flags are public struct fields, so a caller can clear one in place, e.g. __isset.bonusCost =
  /// false, to keep field 5 out of Write and ToString without changing the stored number.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool type;
    public bool discount;
    public bool discountAbsolute;
    public bool bonusCost;
    public bool iconName;
    public bool iconPath;
    public bool products;
    public bool rewardsData;
    public bool segment;
  }

  public DiscountPromotionData() {
  }

  /// <summary>
  /// Matches fields by ID in a loop until the stop marker. It skips unknown IDs or wrong wire types
  /// without raising flags, and it does not clear values that the input omits.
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
            // The cast does not check that the number is a named DiscountType member, so an
            // unknown number is stored as is and goes back out unchanged in Write.
            Type = (DiscountType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            Discount = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            DiscountAbsolute = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Double) {
            BonusCost = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            IconName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            IconPath = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              // A new list is made on each occurrence of field 8, so a repeated field replaces
              // Products rather than extending it; an empty wire list gives a non-null empty list.
              Products = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                Products.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Struct) {
            // A fresh RewardsData replaces any earlier one on each occurrence. Its Read must
            // consume the whole nested struct, so that ReadFieldEnd below lines up with this
            // struct's fields.
            RewardsData = new RewardsData();
            RewardsData.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.String) {
            Segment = iprot.ReadString();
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
  /// Writes fields in ID order 1 to 10 and then the stop marker; &amp;&amp; binds tighter than ||,
  /// so forceIsSet alone enters each block. E.g. with only Type and Discount = 0.25 set, the output
  /// is field 2 as an I32, then field 3 as a double 0.25, then stop.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DiscountPromotionData");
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
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, the same form the I32 case in Read casts back, so
      // both sides must agree on DiscountType's numbering.
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (__isset.discount || forceIsSet) {
      field.Name = "discount";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Discount);
      oprot.WriteFieldEnd();
    }
    if (__isset.discountAbsolute || forceIsSet) {
      field.Name = "discountAbsolute";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(DiscountAbsolute);
      oprot.WriteFieldEnd();
    }
    if (__isset.bonusCost || forceIsSet) {
      field.Name = "bonusCost";
      field.Type = TType.Double;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(BonusCost);
      oprot.WriteFieldEnd();
    }
    if (IconName != null && __isset.iconName || forceIsSet) {
      field.Name = "iconName";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(IconName);
      oprot.WriteFieldEnd();
    }
    if (IconPath != null && __isset.iconPath || forceIsSet) {
      field.Name = "iconPath";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(IconPath);
      oprot.WriteFieldEnd();
    }
    if (Products != null && __isset.products || forceIsSet) {
      field.Name = "products";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Products.Count));
        foreach (string _iter4 in Products)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (RewardsData != null && __isset.rewardsData || forceIsSet) {
      field.Name = "rewardsData";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      // Writing is handed to RewardsData.Write, which must emit a complete struct so the reader's
      // RewardsData.Read stays in step.
      RewardsData.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Segment != null && __isset.segment || forceIsSet) {
      field.Name = "segment";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Segment);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Uses the same presence rules as unforced Write; e.g. Id = "a" and Discount = 0.25 give
  /// DiscountPromotionData(Id: a, Discount: 0.25).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DiscountPromotionData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (__isset.discount) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Discount: ");
      // Append(double) formats with the current culture, so 0.25 can appear as 0,25 on some
      // systems.
      __sb.Append(Discount);
    }
    if (__isset.discountAbsolute) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DiscountAbsolute: ");
      __sb.Append(DiscountAbsolute);
    }
    if (__isset.bonusCost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BonusCost: ");
      __sb.Append(BonusCost);
    }
    if (IconName != null && __isset.iconName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IconName: ");
      __sb.Append(IconName);
    }
    if (IconPath != null && __isset.iconPath) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IconPath: ");
      __sb.Append(IconPath);
    }
    if (Products != null && __isset.products) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Products: ");
      __sb.Append(Products);
    }
    if (RewardsData != null && __isset.rewardsData) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardsData: ");
      __sb.Append(RewardsData== null ? "<null>" : RewardsData.ToString());
    }
    if (Segment != null && __isset.segment) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Segment: ");
      __sb.Append(Segment);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // MemberwiseClone copies each field one level deep. Numbers, the enum and the __isset struct
    // are copied by value, but the clone shares the same Products list and RewardsData object with
    // the original. Changing their contents through either object shows in both.
    return MemberwiseClone();
  }
}
}
