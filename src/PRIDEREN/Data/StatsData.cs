/*
 * Holds an Id and three integer stats, Power, Toughness and Shield, and carries them over Thrift
 * as fields 1 to 4. Setters and Read both raise the matching __isset flag. Write and ToString
 * include only flagged fields, and also test Id for null. Clone gives a member-by-member copy, and
 * since every member is a string or an int, the copy shares nothing that can be changed in place.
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
public class StatsData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// The three ints default to 0, and only their flags show whether 0 was assigned or never set.
  /// </summary>
  private int _power;
  private int _toughness;
  private int _shield;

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

  public int Power
  {
    get
    {
      return _power;
    }
    set
    {
      __isset.power = true;
      this._power = value;
    }
  }

  public int Toughness
  {
    get
    {
      return _toughness;
    }
    set
    {
      __isset.toughness = true;
      this._toughness = value;
    }
  }

  public int Shield
  {
    get
    {
      return _shield;
    }
    set
    {
      __isset.shield = true;
      this._shield = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool power;
    public bool toughness;
    public bool shield;
  }

  public StatsData() {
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
          // A stat sent with any type other than I32 is skipped and stays unset.
          if (field.Type == TType.I32) {
            Power = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Toughness = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Shield = iprot.ReadI32();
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
    TStruct struc = new TStruct("StatsData");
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
    // Only the flag guards the int fields. An explicitly assigned Power of 0 is still written,
    // while a Power that was never assigned is not, unless forced, in which case it goes out as 0.
    if (__isset.power || forceIsSet) {
      field.Name = "power";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Power);
      oprot.WriteFieldEnd();
    }
    if (__isset.toughness || forceIsSet) {
      field.Name = "toughness";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Toughness);
      oprot.WriteFieldEnd();
    }
    if (__isset.shield || forceIsSet) {
      field.Name = "shield";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Shield);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Example: Id "s1", Power 2 and Shield 1 give StatsData(Id: s1, Power: 2, Shield: 1). Toughness
  /// is left out because its flag is false.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("StatsData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.power) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Power: ");
      __sb.Append(Power);
    }
    if (__isset.toughness) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Toughness: ");
      __sb.Append(Toughness);
    }
    if (__isset.shield) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Shield: ");
      __sb.Append(Shield);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// The copy holds its own __isset struct, so flagging a field on one object does not affect the
  /// other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
