/*
 * Carries two strings, Id and IconPath, with Thrift read and write support and a copy method.
 * Setters mark __isset flags, which Write and ToString consult. A string is written only if it is
 * both flagged and non-null.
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
public class GuildIconData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _iconPath;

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

  public string IconPath
  {
    get
    {
      return _iconPath;
    }
    set
    {
      __isset.iconPath = true;
      this._iconPath = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool iconPath;
  }

  public GuildIconData() {
  }

  /// <summary>
  /// Field 1 fills Id and field 2 fills IconPath when each arrives as a String. Anything else is
  /// skipped, and absent fields keep their current values.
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
            IconPath = iprot.ReadString();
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
  /// With forceIsSet false, an Id that is flagged but set to null is left out, so a reader sees no
  /// field 1.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("GuildIconData");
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
    if (IconPath != null && __isset.iconPath || forceIsSet) {
      field.Name = "iconPath";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(IconPath);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("GuildIconData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (IconPath != null && __isset.iconPath) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IconPath: ");
      __sb.Append(IconPath);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the two string references and copies the __isset struct by value. The
  /// copy therefore has its own flags, and assigning a property on it leaves the original
  /// unchanged.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
