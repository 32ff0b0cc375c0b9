/*
 * Carries a segment tag as three optional strings, a segment plus start and expiry values, and
 * moves it to and from any Thrift protocol. Each property setter raises the matching flag in
 * __isset. Write and ToString both test those flags, so a value counts as present only once it has
 * been assigned, either by caller code or by Read. Read and Write agree on field IDs 1, 2 and 3,
 * and another party must match those IDs, not the property order.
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
public class PlayerSegmentTagData : TBase
{
  private string _segment;
  /// <summary>
  /// Start and expiry are held as plain strings; nothing in this class parses or compares them.
  /// </summary>
  private string _start_at;
  private string _expire_at;

  public string Segment
  {
    get
    {
      return _segment;
    }
    set
    {
      __isset.segment = true;
      this._segment = value;
    }
  }

  public string Start_at
  {
    get
    {
      return _start_at;
    }
    set
    {
      __isset.start_at = true;
      this._start_at = value;
    }
  }

  public string Expire_at
  {
    get
    {
      return _expire_at;
    }
    set
    {
      __isset.expire_at = true;
      this._expire_at = value;
    }
  }


  /// <summary>
  /// All flags start false, so a fresh instance writes no fields and prints as
  /// PlayerSegmentTagData().
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool segment;
    public bool start_at;
    public bool expire_at;
  }

  public PlayerSegmentTagData() {
  }

  /// <summary>
  /// Loops until the protocol reports a Stop field. An ID of 1 to 3 with a non-String wire type, or
  /// any other ID, is skipped instead of raising an error. Properties absent from the stream keep
  /// their earlier values and flags.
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
            Segment = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Start_at = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Expire_at = iprot.ReadString();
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
    TStruct struc = new TStruct("PlayerSegmentTagData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Because && binds tighter than ||, without forceIsSet a field needs both a non-null value and
    // its flag; with forceIsSet true all three are written unconditionally.
    if (Segment != null && __isset.segment || forceIsSet) {
      field.Name = "segment";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Segment);
      oprot.WriteFieldEnd();
    }
    if (Start_at != null && __isset.start_at || forceIsSet) {
      field.Name = "start_at";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Start_at);
      oprot.WriteFieldEnd();
    }
    if (Expire_at != null && __isset.expire_at || forceIsSet) {
      field.Name = "expire_at";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Expire_at);
      oprot.WriteFieldEnd();
    }
    // The Stop marker is what ends the field loop on the reading side, as in Read above.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayerSegmentTagData(");
    bool __first = true;
    if (Segment != null && __isset.segment) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Segment: ");
      __sb.Append(Segment);
    }
    if (Start_at != null && __isset.start_at) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Start_at: ");
      __sb.Append(Start_at);
    }
    if (Expire_at != null && __isset.expire_at) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Expire_at: ");
      __sb.Append(Expire_at);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
