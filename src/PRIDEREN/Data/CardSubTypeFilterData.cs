/*
 * Holds a filter made of card subtypes plus a BooleanOperator, and converts it to and from a
 * Thrift protocol stream. Each property setter raises a matching __isset flag. Write emits only
 * fields whose flag is raised, and for the list only when it is non-null, unless forceIsSet is
 * passed. Read loops over incoming fields by ID until the Stop marker and routes each one through
 * those same setters, and ToString reports the same set fields.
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
public class CardSubTypeFilterData : TBase
{
  private List<CardSubType> _cardSubTypes;
  private BooleanOperator _operator;

  public List<CardSubType> CardSubTypes
  {
    get
    {
      return _cardSubTypes;
    }
    set
    {
      __isset.cardSubTypes = true;
      this._cardSubTypes = value;
    }
  }

  public BooleanOperator Operator
  {
    get
    {
      return _operator;
    }
    set
    {
      __isset.@operator = true;
      this._operator = value;
    }
  }


  /// <summary>
  /// The flags record which fields were assigned, so a field left at its default can be told apart
  /// from one set to that default. For example, an Operator that was never assigned is omitted by
  /// Write even though it reads as value 0.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool cardSubTypes;
    public bool @operator;
  }

  public CardSubTypeFilterData() {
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
          // A field 1 of another wire type is skipped, leaving CardSubTypes and its flag as they
          // were; a repeated field 1 replaces the list rather than appending to it.
          if (field.Type == TType.List) {
            {
              CardSubTypes = new List<CardSubType>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                CardSubType _elem3 = default(CardSubType);
                // Each element arrives as a raw int and is cast without a range check, so an
                // unlisted number yields an enum value with no name.
                _elem3 = (CardSubType)iprot.ReadI32();
                CardSubTypes.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Operator = (BooleanOperator)iprot.ReadI32();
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
    TStruct struc = new TStruct("CardSubTypeFilterData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // The && binds tighter than ||, so forceIsSet alone writes the field even when its flag is
    // clear.
    if (CardSubTypes != null && __isset.cardSubTypes || forceIsSet) {
      field.Name = "cardSubTypes";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, CardSubTypes.Count));
        foreach (CardSubType _iter4 in CardSubTypes)
        {
          oprot.WriteI32((int)_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.@operator || forceIsSet) {
      field.Name = "operator";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Operator);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardSubTypeFilterData(");
    bool __first = true;
    if (CardSubTypes != null && __isset.cardSubTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardSubTypes: ");
      __sb.Append(CardSubTypes);
    }
    if (__isset.@operator) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Operator: ");
      __sb.Append(Operator);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
