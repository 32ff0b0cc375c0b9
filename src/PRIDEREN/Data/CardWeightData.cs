/*
 * Pairs a card id string with a double weight and reads or writes the pair as a Thrift struct. The
 * __isset flags, set by the setters, decide which fields Write and ToString include. GetCopy
 * builds a new instance from another by assigning both properties.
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
public class CardWeightData : TBase
{
  private string _cardId;
  private double _weight;

  public string CardId
  {
    get
    {
      return _cardId;
    }
    set
    {
      __isset.cardId = true;
      this._cardId = value;
    }
  }

  public double Weight
  {
    get
    {
      return _weight;
    }
    set
    {
      __isset.weight = true;
      this._weight = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool cardId;
    public bool weight;
  }

  public CardWeightData() {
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
          // Field 1 is read only when it is a String, and field 2 only when it is a Double;
          // mismatches are skipped.
          if (field.Type == TType.String) {
            CardId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Weight = iprot.ReadDouble();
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
    TStruct struc = new TStruct("CardWeightData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // A null CardId is omitted even when its flag is set, while Weight, a value type, depends on
    // its flag alone.
    if (CardId != null && __isset.cardId || forceIsSet) {
      field.Name = "cardId";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(CardId);
      oprot.WriteFieldEnd();
    }
    if (__isset.weight || forceIsSet) {
      field.Name = "weight";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Weight);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardWeightData(");
    bool __first = true;
    if (CardId != null && __isset.cardId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardId: ");
      __sb.Append(CardId);
    }
    if (__isset.weight) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Weight: ");
      // Weight is appended using the current culture's number format.
      __sb.Append(Weight);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Both values go through the setters, so the copy flags both fields as set even when the source
  /// flagged neither. For example, a source with only CardId set gives a copy whose Write also
  /// emits Weight 0.0. The source must not be null.
  /// </summary>
  public static CardWeightData GetCopy(CardWeightData source)
  {
    CardWeightData target = new CardWeightData();
    target.CardId = source.CardId;
    target.Weight = source.Weight;
    return target;
  }
}
}
