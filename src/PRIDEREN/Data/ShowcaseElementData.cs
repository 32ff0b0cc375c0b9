/*
 * Holds the background and three subtitle strings of one showcase element, plus a nested reward,
 * and moves them to and from a Thrift protocol. Each property setter raises a matching flag in
 * __isset, and Read assigns through those setters, so every field taken from the stream ends up
 * flagged. Write and ToString then check the same flags to decide which fields appear, and Write
 * can also be told to force every field out. RewardShowcase is a RewardData that reads and writes
 * its own contents inside this struct's field 5.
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
public class ShowcaseElementData : TBase
{
  private string _background;
  private string _showcaseSubtitleTop;
  private string _showcaseSubtitleMiddle;
  private string _showcaseSubtitleBottom;
  private RewardData _rewardShowcase;

  public string Background
  {
    get
    {
      return _background;
    }
    set
    {
      // The flag is raised even when the assigned value is null; Write and ToString still drop
      // such a field because they also test for null.
      __isset.background = true;
      this._background = value;
    }
  }

  public string ShowcaseSubtitleTop
  {
    get
    {
      return _showcaseSubtitleTop;
    }
    set
    {
      __isset.showcaseSubtitleTop = true;
      this._showcaseSubtitleTop = value;
    }
  }

  public string ShowcaseSubtitleMiddle
  {
    get
    {
      return _showcaseSubtitleMiddle;
    }
    set
    {
      __isset.showcaseSubtitleMiddle = true;
      this._showcaseSubtitleMiddle = value;
    }
  }

  public string ShowcaseSubtitleBottom
  {
    get
    {
      return _showcaseSubtitleBottom;
    }
    set
    {
      __isset.showcaseSubtitleBottom = true;
      this._showcaseSubtitleBottom = value;
    }
  }

  public RewardData RewardShowcase
  {
    get
    {
      return _rewardShowcase;
    }
    set
    {
      __isset.rewardShowcase = true;
      this._rewardShowcase = value;
    }
  }


  /// <summary>
  /// A public, mutable field: clearing a flag here hides a field from Write and ToString without
  /// changing the stored value. A new instance starts with every flag false.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool background;
    public bool showcaseSubtitleTop;
    public bool showcaseSubtitleMiddle;
    public bool showcaseSubtitleBottom;
    public bool rewardShowcase;
  }

  public ShowcaseElementData() {
  }

  /// <summary>
  /// Consumes fields until the Stop marker, matching each on its numeric ID and expected wire type.
  /// A known ID that arrives with a different type, or an unknown ID, is skipped whole, so the
  /// property keeps whatever it held before. Read never clears existing values, so reusing an
  /// instance leaves fields that are absent from the stream untouched.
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
            Background = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            ShowcaseSubtitleTop = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            ShowcaseSubtitleMiddle = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            ShowcaseSubtitleBottom = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            // A fresh RewardData is allocated before reading, so a previous reward object is
            // replaced, not merged into.
            RewardShowcase = new RewardData();
            RewardShowcase.Read(iprot);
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
  /// Emits fields in ascending ID order, each only when it is non-null and flagged. Because
  /// &amp;&amp; binds tighter than ||, forceIsSet alone makes every branch run, null values
  /// included. The flag is not passed on to RewardShowcase.Write, which uses its own default.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ShowcaseElementData");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused, and every branch overwrites its name, type and ID before
    // WriteFieldBegin.
    TField field = new TField();
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (ShowcaseSubtitleTop != null && __isset.showcaseSubtitleTop || forceIsSet) {
      field.Name = "showcaseSubtitleTop";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ShowcaseSubtitleTop);
      oprot.WriteFieldEnd();
    }
    if (ShowcaseSubtitleMiddle != null && __isset.showcaseSubtitleMiddle || forceIsSet) {
      field.Name = "showcaseSubtitleMiddle";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ShowcaseSubtitleMiddle);
      oprot.WriteFieldEnd();
    }
    if (ShowcaseSubtitleBottom != null && __isset.showcaseSubtitleBottom || forceIsSet) {
      field.Name = "showcaseSubtitleBottom";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ShowcaseSubtitleBottom);
      oprot.WriteFieldEnd();
    }
    if (RewardShowcase != null && __isset.rewardShowcase || forceIsSet) {
      field.Name = "rewardShowcase";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      RewardShowcase.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the field list, and a reader on the other side relies on it to leave
    // its loop.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only fields that are non-null and flagged, with the __first switch putting a comma
  /// before every entry but the first. For example, Background "bg" and ShowcaseSubtitleBottom "x"
  /// give ShowcaseElementData(Background: bg, ShowcaseSubtitleBottom: x).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ShowcaseElementData(");
    bool __first = true;
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (ShowcaseSubtitleTop != null && __isset.showcaseSubtitleTop) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowcaseSubtitleTop: ");
      __sb.Append(ShowcaseSubtitleTop);
    }
    if (ShowcaseSubtitleMiddle != null && __isset.showcaseSubtitleMiddle) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowcaseSubtitleMiddle: ");
      __sb.Append(ShowcaseSubtitleMiddle);
    }
    if (ShowcaseSubtitleBottom != null && __isset.showcaseSubtitleBottom) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowcaseSubtitleBottom: ");
      __sb.Append(ShowcaseSubtitleBottom);
    }
    if (RewardShowcase != null && __isset.rewardShowcase) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardShowcase: ");
      // Append(object) takes its text from RewardData's own ToString.
      __sb.Append(RewardShowcase);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
