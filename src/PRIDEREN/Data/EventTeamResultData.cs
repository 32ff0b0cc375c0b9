/*
 * Pairs an EventResultType with an int team and moves the pair through a Thrift protocol. Each
 * property setter flags its entry in __isset, Write emits only flagged fields unless forceIsSet is
 * passed, and Read fills properties through those same setters, so decoded fields come back
 * flagged. Field IDs 1 and 2 link Read and Write and must stay in step.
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
public class EventTeamResultData : TBase
{
  private EventResultType _eventResultType;
  private int _team;

  public EventResultType EventResultType
  {
    get
    {
      return _eventResultType;
    }
    set
    {
      __isset.eventResultType = true;
      this._eventResultType = value;
    }
  }

  public int Team
  {
    get
    {
      return _team;
    }
    set
    {
      __isset.team = true;
      this._team = value;
    }
  }


  /// <summary>
  /// Tracks which properties were assigned: a Team of 0 that was never assigned is left out of
  /// Write, while an assigned 0 is sent.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool eventResultType;
    public bool team;
  }

  public EventTeamResultData() {
  }

  /// <summary>
  /// Loops until the Stop header, dispatching by field ID; unknown IDs or an unexpected wire type
  /// are skipped rather than rejected. Fields absent from the stream keep whatever value and flag
  /// the object already had.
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
          if (field.Type == TType.I32) {
            // The int is cast without a range check, so a value such as 7 becomes an
            // EventResultType with no named member.
            EventResultType = (EventResultType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Team = iprot.ReadI32();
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
  /// The single TField is reused, and each block resets Name, Type and ID before writing its
  /// header.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EventTeamResultData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.eventResultType || forceIsSet) {
      field.Name = "eventResultType";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)EventResultType);
      oprot.WriteFieldEnd();
    }
    if (__isset.team || forceIsSet) {
      field.Name = "team";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Team);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EventTeamResultData(");
    bool __first = true;
    if (__isset.eventResultType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventResultType: ");
      __sb.Append(EventResultType);
    }
    if (__isset.team) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Team: ");
      __sb.Append(Team);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
