/*
 * A Thrift struct recording an expired daily event entry: an id (field 1), the event id (field 2)
 * and a leaderboard rank (field 3). Setters raise __isset flags that decide which fields Write
 * emits and ToString prints. Read consumes fields until Stop, ignoring unknown ids and wrongly
 * typed values.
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
public class ActivityLogDailyEventExpiredData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _eventId;
  private int _leaderboardRank;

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
  /// The rank is a plain int with no null state. Its flag, not its value, decides whether it is
  /// sent, so a rank of 0 is sent once assigned.
  /// </summary>
  public int LeaderboardRank
  {
    get
    {
      return _leaderboardRank;
    }
    set
    {
      __isset.leaderboardRank = true;
      this._leaderboardRank = value;
    }
  }


  /// <summary>
  /// All flags start false and are never reset, even by a later Read.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool eventId;
    public bool leaderboardRank;
  }

  public ActivityLogDailyEventExpiredData() {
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
      // Fields are matched by id; a field that is absent from the stream leaves its property and
      // flag untouched.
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
        case 3:
          if (field.Type == TType.I32) {
            LeaderboardRank = iprot.ReadI32();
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
  /// forceIsSet writes all three fields, including unassigned ones.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ActivityLogDailyEventExpiredData");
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
    if (EventId != null && __isset.eventId || forceIsSet) {
      field.Name = "eventId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(EventId);
      oprot.WriteFieldEnd();
    }
    // No null test here, unlike the string fields above.
    if (__isset.leaderboardRank || forceIsSet) {
      field.Name = "leaderboardRank";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(LeaderboardRank);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// For example, with EventId "e" and LeaderboardRank 2 set, the result is
  /// "ActivityLogDailyEventExpiredData(EventId: e, LeaderboardRank: 2)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActivityLogDailyEventExpiredData(");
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
    if (__isset.leaderboardRank) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LeaderboardRank: ");
      __sb.Append(LeaderboardRank);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// A shallow copy: the strings are shared references and the flags are copied by value.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
