/*
 * Carries a rectangle as four double values X, Y, W and H, and serializes it with an Apache Thrift
 * protocol as Double fields with IDs 1 to 4. Setters flag each field in __isset, and Read assigns
 * through those setters. Write and ToString include only flagged fields, so a rectangle with only
 * W and H assigned travels without X and Y. Nothing here relates the four numbers to each other;
 * they are stored and sent as given.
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
public class RectData : TBase
{
  /// <summary>
  /// Backing values start at 0.0, and the getters return them whether or not the flag is set, so an
  /// unset X reads as 0.
  /// </summary>
  private double _x;
  private double _y;
  private double _w;
  private double _h;

  public double X
  {
    get
    {
      return _x;
    }
    set
    {
      __isset.x = true;
      this._x = value;
    }
  }

  public double Y
  {
    get
    {
      return _y;
    }
    set
    {
      __isset.y = true;
      this._y = value;
    }
  }

  public double W
  {
    get
    {
      return _w;
    }
    set
    {
      __isset.w = true;
      this._w = value;
    }
  }

  public double H
  {
    get
    {
      return _h;
    }
    set
    {
      __isset.h = true;
      this._h = value;
    }
  }


  /// <summary>
  /// Per-field assigned flags that gate Write and ToString; a new RectData has all four false.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool x;
    public bool y;
    public bool w;
    public bool h;
  }

  public RectData() {
  }

  /// <summary>
  /// Loops until the Stop field and stores only a Double under IDs 1 to 4. A field with ID 5, or a
  /// string under ID 2, is skipped and leaves that coordinate unset.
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
            X = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Double) {
            Y = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Double) {
            W = iprot.ReadDouble();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Double) {
            H = iprot.ReadDouble();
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
  /// Writes each flagged coordinate in ID order, then the Stop marker. With forceIsSet all four go
  /// out, unset ones as 0.0. One TField is reused, and its Name, Type and ID are overwritten for
  /// each field.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("RectData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.x || forceIsSet) {
      field.Name = "x";
      field.Type = TType.Double;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(X);
      oprot.WriteFieldEnd();
    }
    if (__isset.y || forceIsSet) {
      field.Name = "y";
      field.Type = TType.Double;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(Y);
      oprot.WriteFieldEnd();
    }
    if (__isset.w || forceIsSet) {
      field.Name = "w";
      field.Type = TType.Double;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(W);
      oprot.WriteFieldEnd();
    }
    if (__isset.h || forceIsSet) {
      field.Name = "h";
      field.Type = TType.Double;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteDouble(H);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// With only X 1.5 and W 10 set this gives RectData(X: 1.5, W: 10). The numbers are formatted by
  /// StringBuilder.Append(double), which follows the current culture.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RectData(");
    bool __first = true;
    if (__isset.x) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("X: ");
      __sb.Append(X);
    }
    if (__isset.y) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Y: ");
      __sb.Append(Y);
    }
    if (__isset.w) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("W: ");
      __sb.Append(W);
    }
    if (__isset.h) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("H: ");
      __sb.Append(H);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
