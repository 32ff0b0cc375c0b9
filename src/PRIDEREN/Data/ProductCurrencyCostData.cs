/*
 * Describes what a product costs in three currencies, its original price and the rewards it
 * grants, and serializes that over Thrift. Setters mark fields in __isset, and Read assigns
 * through those setters by field IDs 1 to 6. Write and ToString emit only marked fields. Rewards
 * are RewardData structs read and written through their own methods. Clone gives a shallow copy
 * that shares the Rewards list.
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
public class ProductCurrencyCostData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// The currency amounts and original price are 32-bit signed integers. Nothing here checks their
  /// range or sign, so a negative value serializes like any other.
  /// </summary>
  private int _softCurrency;
  private int _hardCurrency;
  private int _eliteCurrency;
  private int _originalPrice;
  /// <summary>
  /// Each element is a RewardData read separately; the list is null until field 6 is read or the
  /// property is assigned.
  /// </summary>
  private List<RewardData> _rewards;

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

  public int SoftCurrency
  {
    get
    {
      return _softCurrency;
    }
    set
    {
      __isset.softCurrency = true;
      this._softCurrency = value;
    }
  }

  public int HardCurrency
  {
    get
    {
      return _hardCurrency;
    }
    set
    {
      __isset.hardCurrency = true;
      this._hardCurrency = value;
    }
  }

  public int EliteCurrency
  {
    get
    {
      return _eliteCurrency;
    }
    set
    {
      __isset.eliteCurrency = true;
      this._eliteCurrency = value;
    }
  }

  public int OriginalPrice
  {
    get
    {
      return _originalPrice;
    }
    set
    {
      __isset.originalPrice = true;
      this._originalPrice = value;
    }
  }

  public List<RewardData> Rewards
  {
    get
    {
      return _rewards;
    }
    set
    {
      __isset.rewards = true;
      this._rewards = value;
    }
  }


  /// <summary>
  /// Flags are the only way to tell an amount set to 0 from one never set. For example, setting
  /// HardCurrency to 0 still makes Write send field 3 with value 0.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool softCurrency;
    public bool hardCurrency;
    public bool eliteCurrency;
    public bool originalPrice;
    public bool rewards;
  }

  public ProductCurrencyCostData() {
  }

  /// <summary>
  /// Reads by field ID until Stop. Each amount is accepted only as I32 and skipped otherwise, as
  /// are unknown IDs, so unmatched data leaves the property and its flag as they were.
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
            SoftCurrency = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            HardCurrency = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            EliteCurrency = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            OriginalPrice = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // A new list replaces any prior Rewards on each read, and its length comes from the
              // list header.
              Rewards = new List<RewardData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                RewardData _elem3 = null;
                _elem3 = new RewardData();
                _elem3.Read(iprot);
                Rewards.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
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
  /// Without forceIsSet, Id and Rewards need a flag and a non-null value, while the four amounts
  /// need only their flag. With forceIsSet all six are written.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ProductCurrencyCostData");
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
    if (__isset.softCurrency || forceIsSet) {
      field.Name = "softCurrency";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(SoftCurrency);
      oprot.WriteFieldEnd();
    }
    if (__isset.hardCurrency || forceIsSet) {
      field.Name = "hardCurrency";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(HardCurrency);
      oprot.WriteFieldEnd();
    }
    if (__isset.eliteCurrency || forceIsSet) {
      field.Name = "eliteCurrency";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EliteCurrency);
      oprot.WriteFieldEnd();
    }
    if (__isset.originalPrice || forceIsSet) {
      field.Name = "originalPrice";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(OriginalPrice);
      oprot.WriteFieldEnd();
    }
    if (Rewards != null && __isset.rewards || forceIsSet) {
      field.Name = "rewards";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        // The header records Rewards.Count as it stands when writing starts, so the list must not
        // change until the loop ends. Each RewardData writes itself without receiving a forceIsSet
        // argument.
        oprot.WriteListBegin(new TList(TType.Struct, Rewards.Count));
        foreach (RewardData _iter4 in Rewards)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Terminates the field list so the reading loop stops.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With only SoftCurrency 100 and HardCurrency 5 set, this returns
  /// ProductCurrencyCostData(SoftCurrency: 100, HardCurrency: 5).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ProductCurrencyCostData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.softCurrency) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SoftCurrency: ");
      __sb.Append(SoftCurrency);
    }
    if (__isset.hardCurrency) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("HardCurrency: ");
      __sb.Append(HardCurrency);
    }
    if (__isset.eliteCurrency) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EliteCurrency: ");
      __sb.Append(EliteCurrency);
    }
    if (__isset.originalPrice) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("OriginalPrice: ");
      __sb.Append(OriginalPrice);
    }
    if (Rewards != null && __isset.rewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rewards: ");
      // Append(object) prints List<T>.ToString, the list's type name, not the rewards themselves.
      __sb.Append(Rewards);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Makes a shallow copy: the amounts, the Id reference and the __isset flags are copied. Both
  /// objects share one Rewards list, so adding or changing a reward through either is visible in
  /// both.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
