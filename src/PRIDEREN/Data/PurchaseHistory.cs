/*
 * Wraps a list of purchase records as a Thrift struct with one list field, ID 1. Assigning
 * Purchases raises its __isset flag, and Read assigns a freshly built list. Write sends the list
 * only when it is flagged and non-null, or when forceIsSet is true.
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
public class PurchaseHistory : TBase
{
  private List<PurchaseHistoryInfo> _purchases;

  public List<PurchaseHistoryInfo> Purchases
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


  /// <summary>
  /// Starts false, so a new instance writes only the stop marker.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool purchases;
  }

  public PurchaseHistory() {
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any previous one, so a repeated field 1 keeps only the last
              // list. A zero count gives an empty, flagged list.
              Purchases = new List<PurchaseHistoryInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                PurchaseHistoryInfo _elem3 = null;
                _elem3 = new PurchaseHistoryInfo();
                // Each record reads its own nested struct in sequence before the next one starts.
                _elem3.Read(iprot);
                Purchases.Add(_elem3);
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
    TStruct struc = new TStruct("PurchaseHistory");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Purchases != null && __isset.purchases || forceIsSet) {
      field.Name = "purchases";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header declares Struct elements and the list's count, followed by exactly that many
        // records.
        oprot.WriteListBegin(new TList(TType.Struct, Purchases.Count));
        foreach (PurchaseHistoryInfo _iter4 in Purchases)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PurchaseHistory(");
    bool __first = true;
    if (Purchases != null && __isset.purchases) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Purchases: ");
      // List<T>.ToString gives the type name, so the records themselves are not printed.
      __sb.Append(Purchases);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
