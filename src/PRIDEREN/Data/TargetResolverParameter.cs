/*
 * Pairs a consideration name with a double gate value and carries them over Thrift as string field
 * 1 and double field 2. Setters and Read flag each assigned field. Write and ToString include the
 * name only when it is flagged and non-null, and the gate value whenever it is flagged.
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
public class TargetResolverParameter : TBase
{
  private string _considerationName;
  /// <summary>
  /// A double defaults to 0.0, so only the flag separates an assigned 0.0 from an absent value.
  /// </summary>
  private double _gateValue;

  public string ConsiderationName
  {
    get
    {
      return _considerationName;
    }
    set
    {
      __isset.considerationName = true;
      this._considerationName = value;
    }
  }

  public double GateValue
  {
    get
    {
      return _gateValue;
    }
    set
    {
      __isset.gateValue = true;
      this._gateValue = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool considerationName;
    public bool gateValue;
  }

  public TargetResolverParameter() {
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
            ConsiderationName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          // Only a Double wire type is accepted. An I32 sent under ID 2 is skipped, not converted,
          // so GateValue stays unset.
          if (field.Type == TType.Double) {
            GateValue = iprot.ReadDouble();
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
    TStruct struc = new TStruct("TargetResolverParameter");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (ConsiderationName != null && __isset.considerationName || forceIsSet) {
      field.Name = "considerationName";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ConsiderationName);
      oprot.WriteFieldEnd();
    }
    // With forceIsSet, a gate value that was never assigned is written as 0.0.
    if (__isset.gateValue || forceIsSet) {
      field.Name = "gateValue";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(GateValue);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("TargetResolverParameter(");
    bool __first = true;
    if (ConsiderationName != null && __isset.considerationName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ConsiderationName: ");
      __sb.Append(ConsiderationName);
    }
    if (__isset.gateValue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GateValue: ");
      // Append(double) formats with the current culture, so the decimal separator in this text can
      // differ between machines; GateValue 0.5 alone may read TargetResolverParameter(GateValue:
      // 0.5) or use a comma instead.
      __sb.Append(GateValue);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
