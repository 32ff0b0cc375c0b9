/*
 * Pairs a card id with a Rarity and an integer Value as a three-field Thrift struct with IDs 1 to
 * 3. Each setter raises its __isset flag, and Read fills the object through those setters. Write
 * and ToString then include only flagged fields, so fields absent on input stay absent on output.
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
public class CardConversionData : TBase, IComponent, ICloneable
{
  private string _id;
  private Rarity _rarity;
  private int _value;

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

  public Rarity Rarity
  {
    get
    {
      return _rarity;
    }
    set
    {
      __isset.rarity = true;
      this._rarity = value;
    }
  }

  public int Value
  {
    get
    {
      return _value;
    }
    set
    {
      // The @ only marks an identifier: __isset.@value is the flag member named value, not the
      // setter's value parameter that the next line stores.
      __isset.@value = true;
      this._value = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool rarity;
    public bool @value;
  }

  public CardConversionData() {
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
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Rarity = (Rarity)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            // Stored straight from the wire with no range check, so zero and negative numbers pass
            // through.
            Value = iprot.ReadI32();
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
    TStruct struc = new TStruct("CardConversionData");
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
    // Rarity and Value are value types, so only their flags are tested; an assigned Value of 0 is
    // still written.
    if (__isset.rarity || forceIsSet) {
      field.Name = "rarity";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Rarity);
      oprot.WriteFieldEnd();
    }
    if (__isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With Id "c1" and Value 5 set, this gives "CardConversionData(Id: c1, Value: 5)"; an unset
  /// Rarity is left out.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardConversionData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.rarity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rarity: ");
      __sb.Append(Rarity);
    }
    if (__isset.@value) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Value: ");
      __sb.Append(Value);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// The copy is shallow, but the class holds only a string, an enum, an int and the Isset struct,
  /// so the clone shares nothing mutable with the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
