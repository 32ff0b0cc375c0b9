/*
 * Carries a small result record (an id, a message and a win flag) and encodes and decodes it with
 * a Thrift protocol. Setters raise __isset flags, which Read triggers as it assigns decoded
 * values. Write and ToString use those same flags to choose which fields to include. Clone returns
 * a shallow copy typed as object.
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
public class ActivityLogResultData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _message;
  private bool _win;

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

  public string Message
  {
    get
    {
      return _message;
    }
    set
    {
      __isset.message = true;
      this._message = value;
    }
  }

  public bool Win
  {
    get
    {
      return _win;
    }
    set
    {
      __isset.win = true;
      this._win = value;
    }
  }


  /// <summary>
  /// Flags record assignment, not non-null values; Win is emitted whenever its flag is set, even
  /// when its value is false.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool message;
    public bool win;
  }

  public ActivityLogResultData() {
  }

  /// <summary>
  /// Reads field headers until Stop. IDs 1 to 3 with the expected wire type are assigned through
  /// the properties; anything else, including a known ID with the wrong type, is skipped without
  /// error. Fields missing from the stream keep their prior values and flags.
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
            Message = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Win = iprot.ReadBool();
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
  /// Writes id (1) and message (2) only when flagged and non-null, and win (3) when flagged;
  /// forceIsSet enters every branch. With only Win set to true, the output is field 3 of type Bool
  /// followed by the stop marker.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ActivityLogResultData");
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
    if (Message != null && __isset.message || forceIsSet) {
      field.Name = "message";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Message);
      oprot.WriteFieldEnd();
    }
    if (__isset.win || forceIsSet) {
      field.Name = "win";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Win);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only flagged fields, separated by commas; Id "x" with Win false gives
  /// "ActivityLogResultData(Id: x, Win: False)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActivityLogResultData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Message != null && __isset.message) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Message: ");
      __sb.Append(Message);
    }
    if (__isset.win) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Win: ");
      __sb.Append(Win);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the string references and the flags struct; callers must cast the
  /// object result back to the concrete type.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
