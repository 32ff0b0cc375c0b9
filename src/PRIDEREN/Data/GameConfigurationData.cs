/*
 * Carries one id, name and value triple, all strings, and reads and writes it over a Thrift
 * protocol. Setters raise flags in __isset, and Read assigns through those setters. Write and
 * ToString include only flagged, non-null fields, so an unset field is left off the wire rather
 * than sent as an empty string.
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
public class GameConfigurationData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _name;
  private string _value;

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

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  public string Value
  {
    get
    {
      return _value;
    }
    set
    {
      // The @ prefix only marks an identifier, so the flag is still named value, matching the wire
      // name written below. The flag goes up even when null is assigned, though Write still omits
      // a null Value.
      __isset.@value = true;
      this._value = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool @value;
  }

  public GameConfigurationData() {
  }

  /// <summary>
  /// Loops until the Stop marker; all three ids expect the string type. Any other type, or any
  /// unknown id, is skipped, and fields that never appear keep their earlier values.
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
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Value = iprot.ReadString();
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
  /// Emits the fields in id order 1 to 3 and then the Stop marker. With forceIsSet true, all three
  /// are written whatever their flags.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("GameConfigurationData");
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
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Value != null && __isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Value);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a label such as GameConfigurationData(Name: x, Value: y) from flagged, non-null fields
  /// only. __first ensures commas go only between entries.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("GameConfigurationData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (Value != null && __isset.@value) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Value: ");
      __sb.Append(Value);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy. All fields are immutable strings and the flags struct is copied by value, so the
  /// clone can be changed without affecting the source.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
