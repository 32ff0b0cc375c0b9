/*
 * Carries one user's standing in a game event (score, rank, win and loss counts, streak, tier,
 * team, reward and room status, guild figures, and lists of objectives, encounters and chapters)
 * and serializes it with Thrift. Setters flag each field in __isset; Read fills fields by numeric
 * ID, Write emits only flagged ones in ID order, and ToString prints the same flagged set. Nested
 * lists are handled by calling the Read and Write of ObjectiveInfo, EncounterInfo and ChapterInfo,
 * each of which must consume exactly one struct so the stream stays aligned.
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
public class UserGameEventInfo : TBase
{
  /// <summary>
  /// Backing fields hold values only; reading a property never checks its flag, so an unset int
  /// reads as 0 and an unset bool as false, which looks the same as a sent zero unless __isset is
  /// consulted.
  /// </summary>
  private string _id;
  private int _score;
  private int _rank;
  /// <summary>
  /// Wins, Loss and WinStreak are independent counters; no code here derives one from another.
  /// </summary>
  private int _wins;
  private int _loss;
  private int _winStreak;
  private int _tier;
  private int _team;
  /// <summary>
  /// Two bool status fields; their default of false stays unflagged until assigned or read.
  /// </summary>
  private bool _isRewardClaimed;
  private bool _isRoomExpired;
  private int _numberOfPlayerInRoom;
  private int _eventRewardIndex;
  /// <summary>
  /// Guild figures are three separate ints; TotalGuildScore is stored as received, not summed from
  /// GuildScore here.
  /// </summary>
  private int _guildRank;
  private int _guildScore;
  private int _totalGuildScore;
  /// <summary>
  /// The three list fields start null and stay null unless assigned or read from the stream.
  /// </summary>
  private List<ObjectiveInfo> _objectives;
  private List<EncounterInfo> _encounters;
  private List<ChapterInfo> _chapters;

  /// <summary>
  /// Every setter below sets the flag and then stores the value, so assigning even a default (0,
  /// false or null) marks the field present; for Id and the lists a null value is flagged yet still
  /// skipped by Write unless forced.
  /// </summary>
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

  /// <summary>
  /// Score, Rank and the other int properties accept any int; no range or sign check is made here
  /// or in Read.
  /// </summary>
  public int Score
  {
    get
    {
      return _score;
    }
    set
    {
      __isset.score = true;
      this._score = value;
    }
  }

  public int Rank
  {
    get
    {
      return _rank;
    }
    set
    {
      __isset.rank = true;
      this._rank = value;
    }
  }

  public int Wins
  {
    get
    {
      return _wins;
    }
    set
    {
      __isset.wins = true;
      this._wins = value;
    }
  }

  public int Loss
  {
    get
    {
      return _loss;
    }
    set
    {
      __isset.loss = true;
      this._loss = value;
    }
  }

  public int WinStreak
  {
    get
    {
      return _winStreak;
    }
    set
    {
      __isset.winStreak = true;
      this._winStreak = value;
    }
  }

  /// <summary>
  /// Tier is a plain int here, not a TierData reference; nothing in this class links it to a
  /// TiersData list.
  /// </summary>
  public int Tier
  {
    get
    {
      return _tier;
    }
    set
    {
      __isset.tier = true;
      this._tier = value;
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
  /// Assigning false here still flags the field, so Write sends an explicit false instead of
  /// omitting it.
  /// </summary>
  public bool IsRewardClaimed
  {
    get
    {
      return _isRewardClaimed;
    }
    set
    {
      __isset.isRewardClaimed = true;
      this._isRewardClaimed = value;
    }
  }

  public bool IsRoomExpired
  {
    get
    {
      return _isRoomExpired;
    }
    set
    {
      __isset.isRoomExpired = true;
      this._isRoomExpired = value;
    }
  }

  public int NumberOfPlayerInRoom
  {
    get
    {
      return _numberOfPlayerInRoom;
    }
    set
    {
      __isset.numberOfPlayerInRoom = true;
      this._numberOfPlayerInRoom = value;
    }
  }

  public int EventRewardIndex
  {
    get
    {
      return _eventRewardIndex;
    }
    set
    {
      __isset.eventRewardIndex = true;
      this._eventRewardIndex = value;
    }
  }

  public int GuildRank
  {
    get
    {
      return _guildRank;
    }
    set
    {
      __isset.guildRank = true;
      this._guildRank = value;
    }
  }

  public int GuildScore
  {
    get
    {
      return _guildScore;
    }
    set
    {
      __isset.guildScore = true;
      this._guildScore = value;
    }
  }

  public int TotalGuildScore
  {
    get
    {
      return _totalGuildScore;
    }
    set
    {
      __isset.totalGuildScore = true;
      this._totalGuildScore = value;
    }
  }

  /// <summary>
  /// The setter stores the caller's list reference, not a copy, so later changes to that list show
  /// up in Write.
  /// </summary>
  public List<ObjectiveInfo> Objectives
  {
    get
    {
      return _objectives;
    }
    set
    {
      __isset.objectives = true;
      this._objectives = value;
    }
  }

  public List<EncounterInfo> Encounters
  {
    get
    {
      return _encounters;
    }
    set
    {
      __isset.encounters = true;
      this._encounters = value;
    }
  }

  public List<ChapterInfo> Chapters
  {
    get
    {
      return _chapters;
    }
    set
    {
      __isset.chapters = true;
      this._chapters = value;
    }
  }


  /// <summary>
  /// Eighteen flags, one per field, named after the wire field names; they are public, so a caller
  /// can clear a flag to drop a field from Write without touching its value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool score;
    public bool rank;
    public bool wins;
    public bool loss;
    public bool winStreak;
    public bool tier;
    public bool team;
    public bool isRewardClaimed;
    public bool isRoomExpired;
    public bool numberOfPlayerInRoom;
    public bool eventRewardIndex;
    public bool guildRank;
    public bool guildScore;
    public bool totalGuildScore;
    public bool objectives;
    public bool encounters;
    public bool chapters;
  }

  /// <summary>
  /// Leaves every field at its default with no flags set; nothing is written until properties are
  /// assigned or Read runs.
  /// </summary>
  public UserGameEventInfo() {
  }

  /// <summary>
  /// Read does not reset the object first: fields missing from the stream keep whatever values and
  /// flags they already had, so reusing an instance combines old and new data.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Each iteration reads one field header; the Stop type ends the struct, and the ReadFieldEnd
      // after the switch balances every header read, including skipped ones.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // A field whose wire type differs from the expected string is skipped whole, leaving Id
          // unchanged and unflagged.
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Score = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // Each I32 case reads a signed 32-bit value straight into its property, which also flags
          // it.
          if (field.Type == TType.I32) {
            Rank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Wins = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Loss = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            WinStreak = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            Tier = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            Team = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          // Booleans must arrive with the Bool wire type; an I32 sent under ID 9 is skipped rather
          // than converted.
          if (field.Type == TType.Bool) {
            IsRewardClaimed = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            IsRoomExpired = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            NumberOfPlayerInRoom = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.I32) {
            EventRewardIndex = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.I32) {
            GuildRank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.I32) {
            GuildScore = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.I32) {
            TotalGuildScore = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.List) {
            {
              // Objectives is replaced by a new list before elements are read, so a duplicate
              // field 16 discards the earlier list; an empty list header yields an empty, flagged
              // list rather than null.
              Objectives = new List<ObjectiveInfo>();
              TList _list1 = iprot.ReadListBegin();
              // The loop count comes from the list header; each ObjectiveInfo reads its own nested
              // struct, and ReadListEnd must follow the last element.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                ObjectiveInfo _elem3 = null;
                _elem3 = new ObjectiveInfo();
                _elem3.Read(iprot);
                Objectives.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.List) {
            {
              // Same replace-then-fill pattern as Objectives; each element is a new EncounterInfo
              // filled by its own Read.
              Encounters = new List<EncounterInfo>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                EncounterInfo _elem6 = null;
                _elem6 = new EncounterInfo();
                _elem6.Read(iprot);
                Encounters.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.List) {
            {
              // Chapters is assigned and flagged before any element is read, so if a
              // ChapterInfo.Read call throws, the list keeps the elements added so far.
              Chapters = new List<ChapterInfo>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                ChapterInfo _elem9 = null;
                _elem9 = new ChapterInfo();
                _elem9.Read(iprot);
                Chapters.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped so parsing continues with the next field.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    // ReadStructEnd closes the struct after Stop, leaving the protocol positioned after this
    // struct for the caller.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// forceIsSet makes every field appear regardless of flags; it applies only at this level, since
  /// nested elements are written with their own default.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("UserGameEventInfo");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused, with Name, Type and ID overwritten before each
    // WriteFieldBegin.
    TField field = new TField();
    // Reference-typed fields need a non-null value as well as a flag, while value-typed ones need
    // only the flag; without forceIsSet, an Id that is flagged but null is omitted.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.score || forceIsSet) {
      field.Name = "score";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Score);
      oprot.WriteFieldEnd();
    }
    if (__isset.rank || forceIsSet) {
      field.Name = "rank";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Rank);
      oprot.WriteFieldEnd();
    }
    if (__isset.wins || forceIsSet) {
      field.Name = "wins";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Wins);
      oprot.WriteFieldEnd();
    }
    if (__isset.loss || forceIsSet) {
      field.Name = "loss";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Loss);
      oprot.WriteFieldEnd();
    }
    if (__isset.winStreak || forceIsSet) {
      field.Name = "winStreak";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(WinStreak);
      oprot.WriteFieldEnd();
    }
    if (__isset.tier || forceIsSet) {
      field.Name = "tier";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tier);
      oprot.WriteFieldEnd();
    }
    if (__isset.team || forceIsSet) {
      field.Name = "team";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Team);
      oprot.WriteFieldEnd();
    }
    // Bools are written whenever flagged, whatever their value, so a flagged false reaches the
    // wire and reads back flagged.
    if (__isset.isRewardClaimed || forceIsSet) {
      field.Name = "isRewardClaimed";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsRewardClaimed);
      oprot.WriteFieldEnd();
    }
    if (__isset.isRoomExpired || forceIsSet) {
      field.Name = "isRoomExpired";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsRoomExpired);
      oprot.WriteFieldEnd();
    }
    if (__isset.numberOfPlayerInRoom || forceIsSet) {
      field.Name = "numberOfPlayerInRoom";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(NumberOfPlayerInRoom);
      oprot.WriteFieldEnd();
    }
    if (__isset.eventRewardIndex || forceIsSet) {
      field.Name = "eventRewardIndex";
      field.Type = TType.I32;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(EventRewardIndex);
      oprot.WriteFieldEnd();
    }
    if (__isset.guildRank || forceIsSet) {
      field.Name = "guildRank";
      field.Type = TType.I32;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GuildRank);
      oprot.WriteFieldEnd();
    }
    if (__isset.guildScore || forceIsSet) {
      field.Name = "guildScore";
      field.Type = TType.I32;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(GuildScore);
      oprot.WriteFieldEnd();
    }
    if (__isset.totalGuildScore || forceIsSet) {
      field.Name = "totalGuildScore";
      field.Type = TType.I32;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(TotalGuildScore);
      oprot.WriteFieldEnd();
    }
    if (Objectives != null && __isset.objectives || forceIsSet) {
      field.Name = "objectives";
      field.Type = TType.List;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the element type Struct and the current count, so the reader's
        // loop runs exactly Objectives.Count times.
        oprot.WriteListBegin(new TList(TType.Struct, Objectives.Count));
        foreach (ObjectiveInfo _iter10 in Objectives)
        {
          _iter10.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Encounters != null && __isset.encounters || forceIsSet) {
      field.Name = "encounters";
      field.Type = TType.List;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Encounters.Count));
        foreach (EncounterInfo _iter11 in Encounters)
        {
          _iter11.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Chapters != null && __isset.chapters || forceIsSet) {
      field.Name = "chapters";
      field.Type = TType.List;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Chapters.Count));
        foreach (ChapterInfo _iter12 in Chapters)
        {
          _iter12.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // WriteFieldStop emits the marker that ends Read's field loop; WriteStructEnd then closes the
    // struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a summary of flagged fields in ID order; __first puts ", " only between entries, so
  /// with Score 10 and Wins 3 set the result is UserGameEventInfo(Score: 10, Wins: 3).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("UserGameEventInfo(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.score) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Score: ");
      __sb.Append(Score);
    }
    if (__isset.rank) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rank: ");
      __sb.Append(Rank);
    }
    if (__isset.wins) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Wins: ");
      __sb.Append(Wins);
    }
    if (__isset.loss) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Loss: ");
      __sb.Append(Loss);
    }
    if (__isset.winStreak) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("WinStreak: ");
      __sb.Append(WinStreak);
    }
    if (__isset.tier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tier: ");
      __sb.Append(Tier);
    }
    if (__isset.team) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Team: ");
      __sb.Append(Team);
    }
    // Booleans print through StringBuilder.Append(bool), giving True or False.
    if (__isset.isRewardClaimed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsRewardClaimed: ");
      __sb.Append(IsRewardClaimed);
    }
    if (__isset.isRoomExpired) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsRoomExpired: ");
      __sb.Append(IsRoomExpired);
    }
    if (__isset.numberOfPlayerInRoom) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NumberOfPlayerInRoom: ");
      __sb.Append(NumberOfPlayerInRoom);
    }
    if (__isset.eventRewardIndex) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventRewardIndex: ");
      __sb.Append(EventRewardIndex);
    }
    if (__isset.guildRank) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GuildRank: ");
      __sb.Append(GuildRank);
    }
    if (__isset.guildScore) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GuildScore: ");
      __sb.Append(GuildScore);
    }
    if (__isset.totalGuildScore) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TotalGuildScore: ");
      __sb.Append(TotalGuildScore);
    }
    // Lists print through StringBuilder.Append(object), which calls the list's own ToString.
    if (Objectives != null && __isset.objectives) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Objectives: ");
      __sb.Append(Objectives);
    }
    if (Encounters != null && __isset.encounters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Encounters: ");
      __sb.Append(Encounters);
    }
    if (Chapters != null && __isset.chapters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Chapters: ");
      __sb.Append(Chapters);
    }
    // With no field flagged the output is just UserGameEventInfo().
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
