/*
 * A Thrift struct for a daily-event-to-join entry: an id (field 1), an event id (field 2) and a
 * priority (field 3). Setters raise __isset flags, and Write emits only flagged fields unless
 * forceIsSet is true. ToString uses the same flags. Read walks the fields until Stop, skipping
 * unrecognized ids or types.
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
public class ActivityLogDailyEventToJoinData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _eventId;
  private int _priority;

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

  public string EventId
  {
    get
    {
      return _eventId;
    }
    set
    {
      __isset.eventId = true;
      this._eventId = value;
    }
  }

  /// <summary>
  /// Priority is an int with no null state; its flag alone decides whether it is serialized, so a
  /// priority of 0 is sent once assigned.
  /// </summary>
  public int Priority
  {
    get
    {
      return _priority;
    }
    set
    {
      __isset.priority = true;
      this._priority = value;
    }
  }


  /// <summary>
  /// Flags start false and are only ever raised.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool eventId;
    public bool priority;
  }

  public ActivityLogDailyEventToJoinData() {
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
      // Order on the wire is free; a repeated id overwrites the earlier value.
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
            EventId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // A priority that arrives with any type other than I32 is skipped, and the property keeps
        // its previous value.
        case 3:
          if (field.Type == TType.I32) {
            Priority = iprot.ReadI32();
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
    TStruct struc = new TStruct("ActivityLogDailyEventToJoinData");
    oprot.WriteStructBegin(struc);
    // A single TField is reused for every field written.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (EventId != null && __isset.eventId || forceIsSet) {
      field.Name = "eventId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(EventId);
      oprot.WriteFieldEnd();
    }
    // Unlike the string fields, there is no null guard here.
    if (__isset.priority || forceIsSet) {
      field.Name = "priority";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Priority);
      oprot.WriteFieldEnd();
    }
    // The Stop marker lets Read's loop terminate.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// For example, with Id "j" and Priority 5 set, the result is
  /// "ActivityLogDailyEventToJoinData(Id: j, Priority: 5)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActivityLogDailyEventToJoinData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (EventId != null && __isset.eventId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventId: ");
      __sb.Append(EventId);
    }
    if (__isset.priority) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Priority: ");
      __sb.Append(Priority);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// A shallow copy; the string references are shared and the flag struct is duplicated.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
