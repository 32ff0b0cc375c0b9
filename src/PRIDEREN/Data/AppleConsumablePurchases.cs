/*
 * Carries a list of purchase records and converts it to and from the Thrift wire format. Assigning
 * Purchases raises its flag in __isset. Write emits the list only when it is non-null and flagged
 * or forced, and always ends with a Stop marker. Read rebuilds the list element by element,
 * delegating each element to AppleConsumableInfo.Read, until it reaches that Stop marker.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift.Protocol;

namespace PRIDEREN.Data
{
  /// <summary>
  /// used to send back a list of apple iap purchases to be verified
  /// </summary>
  [Serializable]
  public class AppleConsumablePurchases : TBase
  {

    /// <summary>
    /// Public and mutable, so clearing purchases here keeps a non-null list out of Write (unless
    /// forceIsSet is passed) and out of ToString.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool purchases;
    }

    public AppleConsumablePurchases() {
    }

    private List<AppleConsumableInfo> _purchases;
    public List<AppleConsumableInfo> Purchases
    {
      get
      {
        return _purchases;
      }
      set
      {
        __isset.purchases = true;
        this._purchases = value;
      }
    }

    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // Stop is the end-of-struct marker that Write emits last; without it this loop would keep
        // reading past the struct.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.List) {
              {
                // A fresh list replaces any earlier one, so a repeated field 1 keeps only its last
                // occurrence; a count of zero still leaves an empty, flagged list.
                Purchases = new List<AppleConsumableInfo>();
                TList _list32 = iprot.ReadListBegin();
                for( int _i33 = 0; _i33 < _list32.Count; ++_i33)
                {
                  AppleConsumableInfo _elem34 = new AppleConsumableInfo();
                  _elem34.Read(iprot);
                  Purchases.Add(_elem34);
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

    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("AppleConsumablePurchases");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      if (Purchases != null && (__isset.purchases || forceIsSet)) {
        field.Name = "purchases";
        field.Type = TType.List;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Purchases.Count));
          foreach (AppleConsumableInfo _iter35 in Purchases)
          {
            _iter35.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString() {
      StringBuilder __sb = new StringBuilder("AppleConsumablePurchases(");
      bool __first = true;
      if (Purchases != null && __isset.purchases) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Purchases: ");
        __sb.Append(Purchases);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
