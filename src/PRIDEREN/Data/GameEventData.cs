/*
 * Describes one game event as twenty-one optional fields and moves it over a Thrift protocol. The
 * fields range from plain strings and flags to enum values, string lists and nested structs: a
 * display block, a color, and lists of leaderboard and showcase entries. Each property setter
 * raises a flag in __isset, and Read assigns through those setters. Write and ToString consult the
 * flags, so the fields written out are exactly those that were assigned or read. Nested structs
 * and list elements are handled by their own Read and Write, and Clone shares every list and
 * nested object with the source.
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
/// <summary>
/// Field ids 1 to 21 define the wire layout. Read matches on both id and type, so changing an id or
/// a wire type stops existing data from loading into that property.
/// </summary>
[Serializable]
public class GameEventData : TBase, IComponent, ICloneable
{
  private string _id;
  /// <summary>
  /// Enum fields travel as 32-bit integers and are cast on the way in and out.
  /// </summary>
  private GameEventType _type;
  private GameEventSubType _subType;
  private List<string> _objectiveRefs;
  private List<string> _nodes;
  private List<string> _chapterList;
  private List<LeaderboardData> _leaderboard;
  private EventDeckAssignType _deckAssignType;
  private GameEventDisplayData _display;
  private ManaData _eventColor;
  private string _notificationPhase1;
  private string _notificationPhase2;
  /// <summary>
  /// Bool fields have no null state, so only the __isset flag tells a default false apart from a
  /// false that was actually sent.
  /// </summary>
  private bool _autoJoin;
  private bool _allowReusePlaneswalker;
  private bool _allowRestartBattle;
  private bool _disallowEventDeck;
  private List<string> _teams;
  private string _showcaseSubtitle;
  private string _showcaseMoreInfoURL;
  private List<ShowcaseElementData> _showcase;
  private bool _sendEncounterStatistics;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // Every setter follows this pattern: the flag goes up and is never lowered here, so even
      // assigning null or a default value marks the field as present.
      __isset.id = true;
      this._id = value;
    }
  }

  public GameEventType Type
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

  public GameEventSubType SubType
  {
    get
    {
      return _subType;
    }
    set
    {
      __isset.subType = true;
      this._subType = value;
    }
  }

  public List<string> ObjectiveRefs
  {
    get
    {
      return _objectiveRefs;
    }
    set
    {
      __isset.objectiveRefs = true;
      this._objectiveRefs = value;
    }
  }

  public List<string> Nodes
  {
    get
    {
      return _nodes;
    }
    set
    {
      __isset.nodes = true;
      this._nodes = value;
    }
  }

  public List<string> ChapterList
  {
    get
    {
      return _chapterList;
    }
    set
    {
      __isset.chapterList = true;
      this._chapterList = value;
    }
  }

  public List<LeaderboardData> Leaderboard
  {
    get
    {
      return _leaderboard;
    }
    set
    {
      __isset.leaderboard = true;
      this._leaderboard = value;
    }
  }

  public EventDeckAssignType DeckAssignType
  {
    get
    {
      return _deckAssignType;
    }
    set
    {
      __isset.deckAssignType = true;
      this._deckAssignType = value;
    }
  }

  public GameEventDisplayData Display
  {
    get
    {
      return _display;
    }
    set
    {
      __isset.display = true;
      this._display = value;
    }
  }

  public ManaData EventColor
  {
    get
    {
      return _eventColor;
    }
    set
    {
      __isset.eventColor = true;
      this._eventColor = value;
    }
  }

  public string NotificationPhase1
  {
    get
    {
      return _notificationPhase1;
    }
    set
    {
      __isset.notificationPhase1 = true;
      this._notificationPhase1 = value;
    }
  }

  public string NotificationPhase2
  {
    get
    {
      return _notificationPhase2;
    }
    set
    {
      __isset.notificationPhase2 = true;
      this._notificationPhase2 = value;
    }
  }

  public bool AutoJoin
  {
    get
    {
      return _autoJoin;
    }
    set
    {
      __isset.autoJoin = true;
      this._autoJoin = value;
    }
  }

  public bool AllowReusePlaneswalker
  {
    get
    {
      return _allowReusePlaneswalker;
    }
    set
    {
      __isset.allowReusePlaneswalker = true;
      this._allowReusePlaneswalker = value;
    }
  }

  public bool AllowRestartBattle
  {
    get
    {
      return _allowRestartBattle;
    }
    set
    {
      __isset.allowRestartBattle = true;
      this._allowRestartBattle = value;
    }
  }

  public bool DisallowEventDeck
  {
    get
    {
      return _disallowEventDeck;
    }
    set
    {
      __isset.disallowEventDeck = true;
      this._disallowEventDeck = value;
    }
  }

  public List<string> Teams
  {
    get
    {
      return _teams;
    }
    set
    {
      __isset.teams = true;
      this._teams = value;
    }
  }

  public string ShowcaseSubtitle
  {
    get
    {
      return _showcaseSubtitle;
    }
    set
    {
      __isset.showcaseSubtitle = true;
      this._showcaseSubtitle = value;
    }
  }

  public string ShowcaseMoreInfoURL
  {
    get
    {
      return _showcaseMoreInfoURL;
    }
    set
    {
      __isset.showcaseMoreInfoURL = true;
      this._showcaseMoreInfoURL = value;
    }
  }

  public List<ShowcaseElementData> Showcase
  {
    get
    {
      return _showcase;
    }
    set
    {
      __isset.showcase = true;
      this._showcase = value;
    }
  }

  public bool SendEncounterStatistics
  {
    get
    {
      return _sendEncounterStatistics;
    }
    set
    {
      __isset.sendEncounterStatistics = true;
      this._sendEncounterStatistics = value;
    }
  }


  /// <summary>
  /// One flag per field, in the same order as the fields. The struct is public, so clearing a flag
  /// directly hides that field from Write and ToString while leaving the stored value in place.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool type;
    public bool subType;
    public bool objectiveRefs;
    public bool nodes;
    public bool chapterList;
    public bool leaderboard;
    public bool deckAssignType;
    public bool display;
    public bool eventColor;
    public bool notificationPhase1;
    public bool notificationPhase2;
    public bool autoJoin;
    public bool allowReusePlaneswalker;
    public bool allowRestartBattle;
    public bool disallowEventDeck;
    public bool teams;
    public bool showcaseSubtitle;
    public bool showcaseMoreInfoURL;
    public bool showcase;
    public bool sendEncounterStatistics;
  }

  public GameEventData() {
  }

  /// <summary>
  /// Consumes one struct. Fields may come in any order, each is accepted only when both its id and
  /// wire type match, and the loop ends only on the Stop marker. Fields that never appear keep
  /// their previous value and flag, so reading into a reused instance merges with its old contents.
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
          // The int is cast straight to the enum without a range check, so an integer with no
          // matching member is kept as that raw value.
          if (field.Type == TType.I32) {
            Type = (GameEventType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            SubType = (GameEventSubType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // Each list field gets a fresh list, so a duplicate field id keeps only the last
              // list read. The element count comes from the list header.
              ObjectiveRefs = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                ObjectiveRefs.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              Nodes = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                Nodes.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              ChapterList = new List<string>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                string _elem9 = null;
                _elem9 = iprot.ReadString();
                ChapterList.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              Leaderboard = new List<LeaderboardData>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                LeaderboardData _elem12 = null;
                // A new LeaderboardData is made for each element, and its own Read consumes that
                // element's struct body from the stream before the loop moves on.
                _elem12 = new LeaderboardData();
                _elem12.Read(iprot);
                Leaderboard.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            DeckAssignType = (EventDeckAssignType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          // Display is replaced with a new instance before reading, never merged into the old one.
          if (field.Type == TType.Struct) {
            Display = new GameEventDisplayData();
            Display.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            // The color struct uses the same replace-then-read step.
            EventColor = new ManaData();
            EventColor.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.String) {
            NotificationPhase1 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.String) {
            NotificationPhase2 = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          // Booleans must arrive with the Bool wire type; a value sent under this id with any
          // other type is skipped, not converted.
          if (field.Type == TType.Bool) {
            AutoJoin = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.Bool) {
            AllowReusePlaneswalker = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.Bool) {
            AllowRestartBattle = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.Bool) {
            DisallowEventDeck = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.List) {
            {
              Teams = new List<string>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                string _elem15 = null;
                _elem15 = iprot.ReadString();
                Teams.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.String) {
            ShowcaseSubtitle = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.String) {
            ShowcaseMoreInfoURL = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.List) {
            {
              Showcase = new List<ShowcaseElementData>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                ShowcaseElementData _elem18 = null;
                // Showcase elements follow the same per-element Read pattern as the leaderboard
                // list.
                _elem18 = new ShowcaseElementData();
                _elem18.Read(iprot);
                Showcase.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.Bool) {
            SendEncounterStatistics = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids above 21, or any id without a case here, are skipped whole, so a payload carrying
        // extra fields still reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Every field is closed here, including skipped ones, before the next ReadFieldBegin.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes flagged fields in ascending id order and closes with WriteFieldStop, which Read needs
  /// to end its loop. Reference-typed fields also need a non-null value, while value-typed ones
  /// need only the flag. With forceIsSet true, each (x != null &amp;&amp; flag) || forceIsSet test
  /// is true, so both checks are bypassed for every field.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("GameEventData");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; Name, Type and ID are all reset before each
    // WriteFieldBegin.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying int, matching the cast in Read.
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (__isset.subType || forceIsSet) {
      field.Name = "subType";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SubType);
      oprot.WriteFieldEnd();
    }
    if (ObjectiveRefs != null && __isset.objectiveRefs || forceIsSet) {
      field.Name = "objectiveRefs";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, ObjectiveRefs.Count));
        foreach (string _iter19 in ObjectiveRefs)
        {
          oprot.WriteString(_iter19);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Nodes != null && __isset.nodes || forceIsSet) {
      field.Name = "nodes";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Nodes.Count));
        foreach (string _iter20 in Nodes)
        {
          oprot.WriteString(_iter20);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ChapterList != null && __isset.chapterList || forceIsSet) {
      field.Name = "chapterList";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, ChapterList.Count));
        foreach (string _iter21 in ChapterList)
        {
          oprot.WriteString(_iter21);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Leaderboard != null && __isset.leaderboard || forceIsSet) {
      field.Name = "leaderboard";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        // Elements are declared as Struct, and the header carries the element type and count, so
        // the count must match the number of Write calls that follow.
        oprot.WriteListBegin(new TList(TType.Struct, Leaderboard.Count));
        foreach (LeaderboardData _iter22 in Leaderboard)
        {
          // Each element is written with only the protocol argument, so forceIsSet is not passed
          // down to list elements or nested structs.
          _iter22.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.deckAssignType || forceIsSet) {
      field.Name = "deckAssignType";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)DeckAssignType);
      oprot.WriteFieldEnd();
    }
    if (Display != null && __isset.display || forceIsSet) {
      field.Name = "display";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      // The nested struct sits between this field's begin and end calls, and its own Write
      // produces the body.
      Display.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (EventColor != null && __isset.eventColor || forceIsSet) {
      field.Name = "eventColor";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      EventColor.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // Strings need both a flag and a non-null value; an empty string that was assigned is still
    // written, as empty.
    if (NotificationPhase1 != null && __isset.notificationPhase1 || forceIsSet) {
      field.Name = "notificationPhase1";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(NotificationPhase1);
      oprot.WriteFieldEnd();
    }
    if (NotificationPhase2 != null && __isset.notificationPhase2 || forceIsSet) {
      field.Name = "notificationPhase2";
      field.Type = TType.String;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(NotificationPhase2);
      oprot.WriteFieldEnd();
    }
    // For bools, a flagged false is written out; only an unflagged field is left off.
    if (__isset.autoJoin || forceIsSet) {
      field.Name = "autoJoin";
      field.Type = TType.Bool;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(AutoJoin);
      oprot.WriteFieldEnd();
    }
    if (__isset.allowReusePlaneswalker || forceIsSet) {
      field.Name = "allowReusePlaneswalker";
      field.Type = TType.Bool;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(AllowReusePlaneswalker);
      oprot.WriteFieldEnd();
    }
    if (__isset.allowRestartBattle || forceIsSet) {
      field.Name = "allowRestartBattle";
      field.Type = TType.Bool;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(AllowRestartBattle);
      oprot.WriteFieldEnd();
    }
    if (__isset.disallowEventDeck || forceIsSet) {
      field.Name = "disallowEventDeck";
      field.Type = TType.Bool;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DisallowEventDeck);
      oprot.WriteFieldEnd();
    }
    if (Teams != null && __isset.teams || forceIsSet) {
      field.Name = "teams";
      field.Type = TType.List;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Teams.Count));
        foreach (string _iter23 in Teams)
        {
          oprot.WriteString(_iter23);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (ShowcaseSubtitle != null && __isset.showcaseSubtitle || forceIsSet) {
      field.Name = "showcaseSubtitle";
      field.Type = TType.String;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ShowcaseSubtitle);
      oprot.WriteFieldEnd();
    }
    if (ShowcaseMoreInfoURL != null && __isset.showcaseMoreInfoURL || forceIsSet) {
      field.Name = "showcaseMoreInfoURL";
      field.Type = TType.String;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ShowcaseMoreInfoURL);
      oprot.WriteFieldEnd();
    }
    if (Showcase != null && __isset.showcase || forceIsSet) {
      field.Name = "showcase";
      field.Type = TType.List;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Showcase.Count));
        foreach (ShowcaseElementData _iter24 in Showcase)
        {
          _iter24.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // This is the last field by id; the Stop marker follows directly.
    if (__isset.sendEncounterStatistics || forceIsSet) {
      field.Name = "sendEncounterStatistics";
      field.Type = TType.Bool;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(SendEncounterStatistics);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Produces GameEventData(...) listing only the fields Write would send without forceIsSet,
  /// separated by ", " through __first. For example, with Id "e1", AutoJoin true and nothing else
  /// set, the text is GameEventData(Id: e1, AutoJoin: True).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("GameEventData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      // Appending an enum goes through its ToString, which yields the member name, or the number
      // when the value has no member.
      __sb.Append(Type);
    }
    if (__isset.subType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SubType: ");
      __sb.Append(SubType);
    }
    if (ObjectiveRefs != null && __isset.objectiveRefs) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ObjectiveRefs: ");
      __sb.Append(ObjectiveRefs);
    }
    if (Nodes != null && __isset.nodes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Nodes: ");
      __sb.Append(Nodes);
    }
    if (ChapterList != null && __isset.chapterList) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ChapterList: ");
      __sb.Append(ChapterList);
    }
    if (Leaderboard != null && __isset.leaderboard) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Leaderboard: ");
      __sb.Append(Leaderboard);
    }
    if (__isset.deckAssignType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DeckAssignType: ");
      __sb.Append(DeckAssignType);
    }
    if (Display != null && __isset.display) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Display: ");
      // Nested structs print through their own ToString.
      __sb.Append(Display== null ? "<null>" : Display.ToString());
    }
    if (EventColor != null && __isset.eventColor) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventColor: ");
      __sb.Append(EventColor== null ? "<null>" : EventColor.ToString());
    }
    if (NotificationPhase1 != null && __isset.notificationPhase1) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NotificationPhase1: ");
      __sb.Append(NotificationPhase1);
    }
    if (NotificationPhase2 != null && __isset.notificationPhase2) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NotificationPhase2: ");
      __sb.Append(NotificationPhase2);
    }
    if (__isset.autoJoin) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AutoJoin: ");
      // StringBuilder appends a bool as True or False.
      __sb.Append(AutoJoin);
    }
    if (__isset.allowReusePlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AllowReusePlaneswalker: ");
      __sb.Append(AllowReusePlaneswalker);
    }
    if (__isset.allowRestartBattle) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AllowRestartBattle: ");
      __sb.Append(AllowRestartBattle);
    }
    if (__isset.disallowEventDeck) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisallowEventDeck: ");
      __sb.Append(DisallowEventDeck);
    }
    if (Teams != null && __isset.teams) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Teams: ");
      __sb.Append(Teams);
    }
    if (ShowcaseSubtitle != null && __isset.showcaseSubtitle) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowcaseSubtitle: ");
      __sb.Append(ShowcaseSubtitle);
    }
    if (ShowcaseMoreInfoURL != null && __isset.showcaseMoreInfoURL) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowcaseMoreInfoURL: ");
      __sb.Append(ShowcaseMoreInfoURL);
    }
    if (Showcase != null && __isset.showcase) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Showcase: ");
      __sb.Append(Showcase);
    }
    if (__isset.sendEncounterStatistics) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SendEncounterStatistics: ");
      __sb.Append(SendEncounterStatistics);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the __isset struct and the enum and bool values, but only the
  /// references for the lists and the Display and EventColor objects. Those stay shared between the
  /// clone and the source, so changing them through one changes the other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
