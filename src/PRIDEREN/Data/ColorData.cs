/*
 * Holds an RGBA colour as four floats that travel over a Thrift protocol as doubles and convert to
 * a UnityEngine.Color. Each property setter flags its component in __isset, and Write and ToString
 * emit only flagged components unless Write is forced, so a component counts as present only after
 * something assigns it. Read walks the incoming fields by ID until the stop marker and assigns
 * through the setters, so every component it receives becomes flagged.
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
public class ColorData : TBase
{
  private float _red;
  private float _green;
  private float _blue;
  private float _alpha;

  public float Red
  {
    get
    {
      return _red;
    }
    set
    {
      __isset.red = true;
      this._red = value;
    }
  }

  public float Green
  {
    get
    {
      return _green;
    }
    set
    {
      __isset.green = true;
      this._green = value;
    }
  }

  public float Blue
  {
    get
    {
      return _blue;
    }
    set
    {
      __isset.blue = true;
      this._blue = value;
    }
  }

  public float Alpha
  {
    get
    {
      return _alpha;
    }
    set
    {
      __isset.alpha = true;
      this._alpha = value;
    }
  }


  /// <summary>
  /// Presence flags, one per component, that the shown code never clears; assigning 0 through a
  /// setter still flags the component.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool red;
    public bool green;
    public bool blue;
    public bool alpha;
  }

  public ColorData() {
  }

  /// <summary>
  /// Any ID outside 1 to 4, or any field not typed as double, is skipped so the stream stays
  /// aligned, and that component keeps its previous value and flag. Nothing is reset on entry, so
  /// reading into a reused instance keeps components that are absent from the stream.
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
          if (field.Type == TType.Double) {
            // Narrowing the double to float rounds it to the nearest float, so 0.1 on the wire
            // comes back as the float closest to 0.1.
            Red = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Green = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            Blue = (float)iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Double) {
            Alpha = (float)iprot.ReadDouble();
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
  /// forceIsSet writes all four components, including unflagged ones at their current values.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ColorData");
    oprot.WriteStructBegin(struc);
    // One TField is reused, and each block overwrites its name, type and ID before
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.red || forceIsSet) {
      field.Name = "red";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      // The float widens to double exactly, so writing a value and reading it back yields the same
      // float.
      oprot.WriteDouble(Red);
      oprot.WriteFieldEnd();
    }
    if (__isset.green || forceIsSet) {
      field.Name = "green";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Green);
      oprot.WriteFieldEnd();
    }
    if (__isset.blue || forceIsSet) {
      field.Name = "blue";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Blue);
      oprot.WriteFieldEnd();
    }
    if (__isset.alpha || forceIsSet) {
      field.Name = "alpha";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Alpha);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// __first suppresses the leading separator; with only Green 1 and Alpha 1 flagged the result is
  /// ColorData(Green: 1, Alpha: 1).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ColorData(");
    bool __first = true;
    if (__isset.red) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Red: ");
      __sb.Append(Red);
    }
    if (__isset.green) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Green: ");
      __sb.Append(Green);
    }
    if (__isset.blue) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Blue: ");
      __sb.Append(Blue);
    }
    if (__isset.alpha) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Alpha: ");
      __sb.Append(Alpha);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Uses every component whether flagged or not, so unassigned ones enter the Color as 0f.
  /// </summary>
  public UnityEngine.Color ToColor()
  {
    return new UnityEngine.Color(Red, Green, Blue, Alpha);
  }
}
}
