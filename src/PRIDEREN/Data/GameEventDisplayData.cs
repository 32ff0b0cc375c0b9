/*
 * Carries three strings and two enum values and moves them to and from a Thrift protocol. Each
 * property setter also raises a matching flag in __isset. Write emits only flagged fields, and
 * emits string fields only when they are also non-null. Read assigns decoded values through the
 * same setters, so every field it reads comes back flagged. ToString lists only flagged fields. A
 * round trip therefore keeps which fields were present, not just their values.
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
public class GameEventDisplayData : TBase
{
  private string _background;
  private string _backgroundSmall;
  private string _rules;
  private EventEndType _eventEnd;
  private GameEventDisplayType _type;

  public string Background
  {
    get
    {
      return _background;
    }
    set
    {
      __isset.background = true;
      this._background = value;
    }
  }

  public string BackgroundSmall
  {
    get
    {
      return _backgroundSmall;
    }
    set
    {
      __isset.backgroundSmall = true;
      this._backgroundSmall = value;
    }
  }

  public string Rules
  {
    get
    {
      return _rules;
    }
    set
    {
      __isset.rules = true;
      this._rules = value;
    }
  }

  public EventEndType EventEnd
  {
    get
    {
      return _eventEnd;
    }
    set
    {
      __isset.eventEnd = true;
      this._eventEnd = value;
    }
  }

  public GameEventDisplayType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }


  /// <summary>
  /// Presence flags, one per field. A setter sets its flag even when given null or a default value,
  /// and nothing in this class ever clears a flag.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool background;
    public bool backgroundSmall;
    public bool rules;
    public bool eventEnd;
    public bool type;
  }

  public GameEventDisplayData() {
  }

  /// <summary>
  /// Consumes field headers until the Stop marker and matches each on its field ID and wire type.
  /// An unknown ID, or a known ID with an unexpected type, is skipped instead of failing. Fields
  /// absent from the input keep whatever value and flag the object already had.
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
            BackgroundSmall = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Rules = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The int is cast without a range check, so a number with no named member is kept as
            // an unnamed EventEndType value.
            EventEnd = (EventEndType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Type = (GameEventDisplayType)iprot.ReadI32();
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
  /// Fields go out in ID order 1 to 5 and are closed with a Stop marker, which Read needs to leave
  /// its loop. With forceIsSet true, every field is written regardless of its flag or a null value.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("GameEventDisplayData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (BackgroundSmall != null && __isset.backgroundSmall || forceIsSet) {
      field.Name = "backgroundSmall";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(BackgroundSmall);
      oprot.WriteFieldEnd();
    }
    if (Rules != null && __isset.rules || forceIsSet) {
      field.Name = "rules";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Rules);
      oprot.WriteFieldEnd();
    }
    // Enum fields have no null state, so only the flag decides. An object whose EventEnd was never
    // set omits field 4, and a fresh reader then keeps its default value of 0.
    if (__isset.eventEnd || forceIsSet) {
      field.Name = "eventEnd";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)EventEnd);
      oprot.WriteFieldEnd();
    }
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// __first keeps the separator off the first printed field. Unset or null fields are left out, so
  /// an empty object prints "GameEventDisplayData()".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("GameEventDisplayData(");
    bool __first = true;
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (BackgroundSmall != null && __isset.backgroundSmall) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BackgroundSmall: ");
      __sb.Append(BackgroundSmall);
    }
    if (Rules != null && __isset.rules) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rules: ");
      __sb.Append(Rules);
    }
    if (__isset.eventEnd) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventEnd: ");
      __sb.Append(EventEnd);
    }
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
