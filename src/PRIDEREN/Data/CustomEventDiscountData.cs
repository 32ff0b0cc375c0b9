/*
 * Carries the discount part of a custom event as two Thrift list fields, string tiers and double
 * discounts, and round-trips them through a protocol stream. Setters flag each list in __isset,
 * Read fills them from fields 1 and 2, and Write emits only lists that are flagged and non-null.
 * Nothing here ties the two lists together: they are read and written separately, and their
 * lengths are never compared.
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
public class CustomEventDiscountData : TBase
{
  /// <summary>
  /// Not paired with Discounts by anything in this class; for example, tiers ["a","b"] with
  /// discounts [0.1] serialize exactly as given.
  /// </summary>
  private List<string> _discountTiers;
  private List<double> _discounts;

  public List<string> DiscountTiers
  {
    get
    {
      return _discountTiers;
    }
    set
    {
      __isset.discountTiers = true;
      this._discountTiers = value;
    }
  }

  public List<double> Discounts
  {
    get
    {
      return _discounts;
    }
    set
    {
      __isset.discounts = true;
      this._discounts = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool discountTiers;
    public bool discounts;
  }

  public CustomEventDiscountData() {
  }

  /// <summary>
  /// Replaces each list with a new one when its field appears, reading the element count from the
  /// list header. A field of the wrong type, or any unknown ID, is skipped and leaves the existing
  /// list in place.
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
          if (field.Type == TType.List) {
            {
              DiscountTiers = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                DiscountTiers.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              Discounts = new List<double>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                // default(double) is 0.0 and is overwritten at once by the value read.
                double _elem6 = default(double);
                _elem6 = iprot.ReadDouble();
                Discounts.Add(_elem6);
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
  /// Field 1 is written before field 2, then the Stop marker. With forceIsSet true, both lists are
  /// written regardless of their flags, so both must be non-null.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CustomEventDiscountData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (DiscountTiers != null && __isset.discountTiers || forceIsSet) {
      field.Name = "discountTiers";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, DiscountTiers.Count));
        foreach (string _iter7 in DiscountTiers)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Discounts != null && __isset.discounts || forceIsSet) {
      field.Name = "discounts";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Double, Discounts.Count));
        foreach (double _iter8 in Discounts)
        {
          oprot.WriteDouble(_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Shows only flagged, non-null lists. Each is rendered by List.ToString, which gives its type
  /// name, so the output shows which lists are present, not their contents. An object with nothing
  /// set yields "CustomEventDiscountData()".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CustomEventDiscountData(");
    bool __first = true;
    if (DiscountTiers != null && __isset.discountTiers) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DiscountTiers: ");
      __sb.Append(DiscountTiers);
    }
    if (Discounts != null && __isset.discounts) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Discounts: ");
      __sb.Append(Discounts);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
