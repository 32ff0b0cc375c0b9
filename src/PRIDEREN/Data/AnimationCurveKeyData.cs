/*
 * Carries one curve key as four doubles, time, value and the in and out tangents, under field ids
 * 1 to 4, and reads and writes them through a Thrift protocol, usually nested in a parent's key
 * list. Every setter raises its flag in __isset, and Write and ToString emit only flagged fields,
 * so a key whose value is 0 only because it was never set is left out.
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
public class AnimationCurveKeyData : TBase
{
  private double _time;
  private double _value;
  private double _inTangent;
  private double _outTangent;

  public double Time
  {
    get
    {
      return _time;
    }
    set
    {
      __isset.time = true;
      this._time = value;
    }
  }

  public double Value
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

  public double InTangent
  {
    get
    {
      return _inTangent;
    }
    set
    {
      __isset.inTangent = true;
      this._inTangent = value;
    }
  }

  public double OutTangent
  {
    get
    {
      return _outTangent;
    }
    set
    {
      __isset.outTangent = true;
      this._outTangent = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool time;
    public bool @value;
    public bool inTangent;
    public bool outTangent;
  }

  public AnimationCurveKeyData() {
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
          // A field whose wire type isn't Double is skipped rather than converted, so the property
          // keeps its earlier value and its flag stays as it was.
          if (field.Type == TType.Double) {
            Time = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Value = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            InTangent = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Double) {
            OutTangent = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field ids are skipped as a whole, nested content included, so data carrying
        // extra fields still reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("AnimationCurveKeyData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // There is no null test here: a double always has a value, so the flag alone decides, and an
    // explicit 0.0 set through the property is still written.
    if (__isset.time || forceIsSet) {
      field.Name = "time";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Time);
      oprot.WriteFieldEnd();
    }
    if (__isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Value);
      oprot.WriteFieldEnd();
    }
    if (__isset.inTangent || forceIsSet) {
      field.Name = "inTangent";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(InTangent);
      oprot.WriteFieldEnd();
    }
    if (__isset.outTangent || forceIsSet) {
      field.Name = "outTangent";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(OutTangent);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct; a reader loops over fields until it sees it, so without it
    // Read would run on into the bytes that follow.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Flagged fields are joined with ", "; a key with only Time 1.5 and OutTangent 0 set prints
  /// AnimationCurveKeyData(Time: 1.5, OutTangent: 0).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("AnimationCurveKeyData(");
    bool __first = true;
    if (__isset.time) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Time: ");
      __sb.Append(Time);
    }
    if (__isset.@value) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Value: ");
      __sb.Append(Value);
    }
    if (__isset.inTangent) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InTangent: ");
      __sb.Append(InTangent);
    }
    if (__isset.outTangent) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("OutTangent: ");
      __sb.Append(OutTangent);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
