/*
 * Wraps one string, TextureName, as Thrift field 1 and serves as the value type in
 * FrontendSalvageData's per-format maps. The setter flags the field, Write sends it only when it
 * is flagged and non-null or when forced, and Read assigns it through the setter.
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
public class FormatTypeViewData : TBase
{
  private string _textureName;

  public string TextureName
  {
    get
    {
      return _textureName;
    }
    set
    {
      __isset.textureName = true;
      this._textureName = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool textureName;
  }

  public FormatTypeViewData() {
  }

  /// <summary>
  /// FrontendSalvageData.Read also calls this directly for each map value, so it must consume
  /// exactly one struct, including its Stop marker.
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
            TextureName = iprot.ReadString();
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
    TStruct struc = new TStruct("FormatTypeViewData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // FrontendSalvageData.Write calls this without forceIsSet, so nested values with no
    // TextureName are written as empty structs.
    if (TextureName != null && __isset.textureName || forceIsSet) {
      field.Name = "textureName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TextureName);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("FormatTypeViewData(");
    bool __first = true;
    if (TextureName != null && __isset.textureName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TextureName: ");
      __sb.Append(TextureName);
    }
    // Example: an unset TextureName gives FormatTypeViewData().
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
