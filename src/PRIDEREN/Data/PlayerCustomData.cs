/*
 * Holds four optional strings (an avatar and a title plus a previous copy of each) and reads and
 * writes them as Thrift fields 1 to 4. Setters raise __isset flags; Write and ToString include a
 * field only when it is both flagged and non-null, and Read fills fields through the setters. All
 * four fields share the same string handling and differ on the wire only by ID.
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
public class PlayerCustomData : TBase
{
  private string _avatar;
  private string _title;
  private string _previousAvatar;
  private string _previousTitle;

  public string Avatar
  {
    get
    {
      return _avatar;
    }
    set
    {
      __isset.avatar = true;
      this._avatar = value;
    }
  }

  public string Title
  {
    get
    {
      return _title;
    }
    set
    {
      __isset.title = true;
      this._title = value;
    }
  }

  public string PreviousAvatar
  {
    get
    {
      return _previousAvatar;
    }
    set
    {
      __isset.previousAvatar = true;
      this._previousAvatar = value;
    }
  }

  public string PreviousTitle
  {
    get
    {
      return _previousTitle;
    }
    set
    {
      __isset.previousTitle = true;
      this._previousTitle = value;
    }
  }


  /// <summary>
  /// Assigning null through a setter still raises the flag, but the null checks in Write and
  /// ToString keep such a field out of the output.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool avatar;
    public bool title;
    public bool previousAvatar;
    public bool previousTitle;
  }

  public PlayerCustomData() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Loops until the stop field; for example, a stream containing only field 2 sets Title and its
    // flag and leaves the other three as they were.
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
            Avatar = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            PreviousAvatar = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            PreviousTitle = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs outside 1 to 4 are consumed and discarded, so extra fields in the stream do not stop
        // the read.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("PlayerCustomData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds before ||, so forceIsSet enters each block whatever the null or flag state.
    if (Avatar != null && __isset.avatar || forceIsSet) {
      field.Name = "avatar";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Avatar);
      oprot.WriteFieldEnd();
    }
    if (Title != null && __isset.title || forceIsSet) {
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    // Previous values are independent fields, and nothing here copies Avatar or Title into them
    // when those change.
    if (PreviousAvatar != null && __isset.previousAvatar || forceIsSet) {
      field.Name = "previousAvatar";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PreviousAvatar);
      oprot.WriteFieldEnd();
    }
    if (PreviousTitle != null && __isset.previousTitle || forceIsSet) {
      field.Name = "previousTitle";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PreviousTitle);
      oprot.WriteFieldEnd();
    }
    // Written even when no field was, so an empty instance still yields a struct whose reader loop
    // can end.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Output looks like "PlayerCustomData(Avatar: x, Title: y)", with a comma before every field
  /// after the first one emitted.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlayerCustomData(");
    bool __first = true;
    if (Avatar != null && __isset.avatar) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Avatar: ");
      __sb.Append(Avatar);
    }
    if (Title != null && __isset.title) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (PreviousAvatar != null && __isset.previousAvatar) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PreviousAvatar: ");
      __sb.Append(PreviousAvatar);
    }
    if (PreviousTitle != null && __isset.previousTitle) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PreviousTitle: ");
      __sb.Append(PreviousTitle);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
