/*
 * Pairs a PlaneswalkerLevelBonusType with an integer amount and serializes both over a Thrift
 * protocol as two I32 fields. Setters raise __isset flags that Write and ToString check, and Read
 * assigns through the setters.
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
public class PlaneswalkerLevelData : TBase
{
  /// <summary>
  /// The enum travels as its underlying int, so the wire value is the member's position in
  /// PlaneswalkerLevelBonusType; reordering or inserting members changes what stored data means.
  /// </summary>
  private PlaneswalkerLevelBonusType _type;
  private int _value;

  public PlaneswalkerLevelBonusType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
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
      __isset.@value = true;
      this._value = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool type;
    public bool @value;
  }

  public PlaneswalkerLevelData() {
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
          if (field.Type == TType.I32) {
            // The cast accepts any int without checking, so a number outside 0 to 11 becomes an
            // unnamed enum value rather than an error.
            Type = (PlaneswalkerLevelBonusType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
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
    TStruct struc = new TStruct("PlaneswalkerLevelData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    // Both fields are value types, so only the flags decide output; a Type never assigned is not
    // written, even though its default reads as LevelAbility (0).
    if (__isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlaneswalkerLevelData(");
    bool __first = true;
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      // Appending an enum prints its member name, or the bare number for a value with no named
      // member.
      __sb.Append(Type);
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
}
}
