/*
 * Describes an optional upper limit on an integer and applies it through Clamp, besides reading
 * and writing the limit as a Thrift struct. Setters flag fields in __isset, and Read assigns
 * through them until Stop. Write and ToString include only flagged fields unless forceIsSet is
 * passed.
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
public class ClampVariableData : TBase
{
  private bool _enableMaxValue;
  private int _maxValue;

  public bool EnableMaxValue
  {
    get
    {
      return _enableMaxValue;
    }
    set
    {
      __isset.enableMaxValue = true;
      this._enableMaxValue = value;
    }
  }

  public int MaxValue
  {
    get
    {
      return _maxValue;
    }
    set
    {
      __isset.maxValue = true;
      this._maxValue = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool enableMaxValue;
    public bool maxValue;
  }

  public ClampVariableData() {
  }

  /// <summary>
  /// Returns MaxValue only when the cap is enabled and count exceeds it, otherwise count unchanged.
  /// With the cap on at 5, 8 gives 5 and 3 gives 3; with it off, 8 stays 8. There is no lower
  /// bound, and the flags are not consulted, so an enabled cap whose MaxValue was never set clamps
  /// 4 to 0.
  /// </summary>
  public int Clamp(int count) {
    return EnableMaxValue && count > MaxValue ? MaxValue : count;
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
          // EnableMaxValue is taken only from a Bool field and MaxValue only from an I32 field;
          // other types are skipped.
          if (field.Type == TType.Bool) {
            EnableMaxValue = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            MaxValue = iprot.ReadI32();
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
    TStruct struc = new TStruct("ClampVariableData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Both fields are value types, so their flags alone decide what is written.
    if (__isset.enableMaxValue || forceIsSet) {
      field.Name = "enableMaxValue";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(EnableMaxValue);
      oprot.WriteFieldEnd();
    }
    if (__isset.maxValue || forceIsSet) {
      field.Name = "maxValue";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(MaxValue);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ClampVariableData(");
    bool __first = true;
    if (__isset.enableMaxValue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EnableMaxValue: ");
      __sb.Append(EnableMaxValue);
    }
    if (__isset.maxValue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MaxValue: ");
      __sb.Append(MaxValue);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
