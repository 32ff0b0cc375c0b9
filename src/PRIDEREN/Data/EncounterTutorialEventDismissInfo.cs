/*
 * Holds five optional settings for dismissing a tutorial event and moves them over a Thrift
 * protocol. Each property setter also flips the matching __isset flag, so Write and ToString emit
 * only fields that were assigned, whether by code or by Read. Read walks fields by numeric id
 * until the Stop marker. It keeps values whose wire type matches and skips the rest, so unknown or
 * mistyped fields are dropped rather than failing. When forceIsSet is passed, Write sends every
 * field, and unassigned ones carry false or 0.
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
public class EncounterTutorialEventDismissInfo : TBase
{
  /// <summary>
  /// Backing fields hold C# defaults until assigned, and only __isset tells an explicit false or 0
  /// apart from an untouched field.
  /// </summary>
  private bool _player;
  private bool _opponent;
  private int _count;
  private CardType _cardType;
  private EvergreenType _evergreen;

  public bool Player
  {
    get
    {
      return _player;
    }
    set
    {
      __isset.player = true;
      this._player = value;
    }
  }

  public bool Opponent
  {
    get
    {
      return _opponent;
    }
    set
    {
      __isset.opponent = true;
      this._opponent = value;
    }
  }

  public int Count
  {
    get
    {
      return _count;
    }
    set
    {
      __isset.count = true;
      this._count = value;
    }
  }

  public CardType CardType
  {
    get
    {
      return _cardType;
    }
    set
    {
      __isset.cardType = true;
      this._cardType = value;
    }
  }

  public EvergreenType Evergreen
  {
    get
    {
      return _evergreen;
    }
    set
    {
      __isset.evergreen = true;
      this._evergreen = value;
    }
  }


  /// <summary>
  /// Only the property setters set these flags, and nothing here clears them, so assigning a
  /// default such as Count = 0 still marks the field for Write.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool player;
    public bool opponent;
    public bool count;
    public bool cardType;
    public bool evergreen;
  }

  public EncounterTutorialEventDismissInfo() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // Loops until ReadFieldBegin returns a Stop field. Field order on the wire does not matter,
    // and a repeated id overwrites the earlier value.
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.Bool) {
            Player = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            Opponent = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Count = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            // The int is cast without a range check, so a number outside CardType's declared
            // members is stored as-is.
            CardType = (CardType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            Evergreen = (EvergreenType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Ids other than 1 to 5 are skipped, so input carrying extra fields still reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// With forceIsSet, every field goes out regardless of its flag. The same TField instance is
  /// reused, with its name, type and id overwritten before each WriteFieldBegin.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EncounterTutorialEventDismissInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.player || forceIsSet) {
      field.Name = "player";
      field.Type = TType.Bool;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Player);
      oprot.WriteFieldEnd();
    }
    if (__isset.opponent || forceIsSet) {
      field.Name = "opponent";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Opponent);
      oprot.WriteFieldEnd();
    }
    if (__isset.count || forceIsSet) {
      field.Name = "count";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Count);
      oprot.WriteFieldEnd();
    }
    if (__isset.cardType || forceIsSet) {
      field.Name = "cardType";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CardType);
      oprot.WriteFieldEnd();
    }
    if (__isset.evergreen || forceIsSet) {
      field.Name = "evergreen";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Evergreen);
      oprot.WriteFieldEnd();
    }
    // This Stop marker is what ends the field loop in Read on the receiving side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only flagged fields, comma-separated. With none set, the result is
  /// EncounterTutorialEventDismissInfo().
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterTutorialEventDismissInfo(");
    bool __first = true;
    if (__isset.player) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Player: ");
      __sb.Append(Player);
    }
    if (__isset.opponent) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Opponent: ");
      __sb.Append(Opponent);
    }
    if (__isset.count) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Count: ");
      __sb.Append(Count);
    }
    if (__isset.cardType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardType: ");
      __sb.Append(CardType);
    }
    if (__isset.evergreen) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Evergreen: ");
      __sb.Append(Evergreen);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
