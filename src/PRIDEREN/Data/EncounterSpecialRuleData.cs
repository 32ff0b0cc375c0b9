/*
 * Holds one encounter special-rule record as fifteen optional fields and moves it to and from a
 * Thrift protocol stream. Each property setter raises its flag in __isset. Write and ToString
 * check those flags, plus a null check for reference-typed fields, to decide what to emit. Read
 * walks tagged fields until a Stop marker, dispatching by field ID and skipping unknown IDs or
 * mismatched wire types; it assigns through the setters, so decoded fields are flagged. Clone
 * gives a shallow copy, while CopyData builds fresh lists and a fresh planeswalker with a new Guid
 * id.
 */
using System;
using System.Collections.Generic;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;

namespace PRIDEREN.Data
{
  [Serializable]
  public class EncounterSpecialRuleData : TBase, IComponent, ICloneable
  {
    /// <summary>
    /// Backing fields are assigned here only through the property setters, each of which also sets
    /// the matching __isset flag; a field's value alone does not tell whether it was ever assigned.
    /// </summary>
    private string _id;
    private EncounterSpecialRulesType _specialRuleType;
    private ManaColorFilterData _gemColors;
    private int _count;
    private bool _player;
    private bool _opponent;
    private List<string> _cardIds;
    private int _opponentCount;
    private PlaneswalkerInfo _planeswalker;
    private CardCopiesInfo _playerCardCopies;
    private CardCopiesInfo _opponentCardCopies;
    private EncounterTutorialEventType _triggerPoint;
    private bool _showAnimation;
    private string _extra;
    private string _turn;
    /// <summary>
    /// Presence flags, one per field, all false on a new instance; Write and ToString skip any
    /// field whose flag is false, and nothing in this class clears a flag once set.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset
    {
      public bool id;
      public bool specialRuleType;
      public bool gemColors;
      public bool count;
      public bool player;
      public bool opponent;
      public bool cardIds;
      public bool opponentCount;
      public bool planeswalker;
      public bool playerCardCopies;
      public bool opponentCardCopies;
      public bool triggerPoint;
      public bool showAnimation;
      public bool extra;
      public bool turn;
    }

    public string Id
    {
      get
      {
        return _id;
      }
      set
      {
        // The flag is set whatever the value, so assigning null marks id present, yet Write still
        // omits it because of its null check.
        __isset.id = true;
        this._id = value;
      }
    }

    public EncounterSpecialRulesType SpecialRuleType
    {
      get
      {
        return _specialRuleType;
      }
      set
      {
        __isset.specialRuleType = true;
        this._specialRuleType = value;
      }
    }

    public ManaColorFilterData GemColors
    {
      get
      {
        return _gemColors;
      }
      set
      {
        __isset.gemColors = true;
        this._gemColors = value;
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
        // Example: Count = 0 sets the flag, so Write emits field 4 with value 0; leaving Count
        // unassigned emits nothing, and a reader then sees the default 0 with its own flag false.
        __isset.count = true;
        this._count = value;
      }
    }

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

    public List<string> CardIds
    {
      get
      {
        return _cardIds;
      }
      set
      {
        __isset.cardIds = true;
        // The list is stored by reference, not copied, so later changes to the caller's list show
        // up in what Write sends.
        this._cardIds = value;
      }
    }

    public int OpponentCount
    {
      get
      {
        return _opponentCount;
      }
      set
      {
        __isset.opponentCount = true;
        this._opponentCount = value;
      }
    }

    public PlaneswalkerInfo Planeswalker
    {
      get
      {
        return _planeswalker;
      }
      set
      {
        __isset.planeswalker = true;
        this._planeswalker = value;
      }
    }

    public CardCopiesInfo PlayerCardCopies
    {
      get
      {
        return _playerCardCopies;
      }
      set
      {
        __isset.playerCardCopies = true;
        this._playerCardCopies = value;
      }
    }

    public CardCopiesInfo OpponentCardCopies
    {
      get
      {
        return _opponentCardCopies;
      }
      set
      {
        __isset.opponentCardCopies = true;
        this._opponentCardCopies = value;
      }
    }

    public EncounterTutorialEventType TriggerPoint
    {
      get
      {
        return _triggerPoint;
      }
      set
      {
        __isset.triggerPoint = true;
        this._triggerPoint = value;
      }
    }

    public bool ShowAnimation
    {
      get
      {
        return _showAnimation;
      }
      set
      {
        __isset.showAnimation = true;
        this._showAnimation = value;
      }
    }

    public string Extra
    {
      get
      {
        return _extra;
      }
      set
      {
        __isset.extra = true;
        this._extra = value;
      }
    }

    public string Turn
    {
      get
      {
        return _turn;
      }
      set
      {
        __isset.turn = true;
        this._turn = value;
      }
    }

    /// <summary>
    /// Decodes fields in whatever order the stream gives them until the Stop marker, assigning
    /// through the setters so every decoded field gets its presence flag; fields absent from the
    /// stream keep their current values and flags.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        // Stop marks the end of the struct's fields, so the loop leaves before ReadFieldEnd and
        // goes on to ReadStructEnd.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            // Each case checks the wire type as well as the ID; a field with a known ID but an
            // unexpected type is skipped instead of misread, leaving the property and its flag
            // untouched.
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // The raw integer is cast without checking, so a number with no named
              // EncounterSpecialRulesType member is stored as is.
              SpecialRuleType = (EncounterSpecialRulesType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Struct) {
              // A fresh nested object is created before reading, so a repeated field 3 replaces
              // the earlier one instead of merging into it.
              GemColors = new ManaColorFilterData();
              GemColors.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              Count = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Bool) {
              Player = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool) {
              Opponent = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.List) {
              {
                // The list is replaced, not appended to; for a stream holding two strings, the
                // header count is 2 and the loop makes exactly two ReadString calls before
                // ReadListEnd.
                CardIds = new List<string>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  string _elem2;
                  _elem2 = iprot.ReadString();
                  CardIds.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              OpponentCount = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Struct) {
              Planeswalker = new PlaneswalkerInfo();
              Planeswalker.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Struct) {
              PlayerCardCopies = new CardCopiesInfo();
              PlayerCardCopies.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Struct) {
              OpponentCardCopies = new CardCopiesInfo();
              OpponentCardCopies.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              TriggerPoint = (EncounterTutorialEventType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Bool) {
              ShowAnimation = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.String) {
              Extra = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.String) {
              Turn = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped whole, so a stream carrying extra fields still decodes
          // the known ones.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Emits fields in ID order 1 to 15, each only when its flag is set and, for reference types,
    /// its value is non-null, then a Stop marker; one TField instance is reused, its name, type and
    /// ID overwritten before each field.
    /// </summary>
    public void Write (TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("EncounterSpecialRuleData");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // && binds tighter than ||, so forceIsSet writes the field whatever its flag or null state.
      if (Id != null && __isset.id || forceIsSet) {
        field.Name = "id";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Id);
        oprot.WriteFieldEnd();
      }
      // Value-typed fields have no null check, so only the flag decides; an enum goes out as its
      // int value and Read casts it back.
      if (__isset.specialRuleType || forceIsSet) {
        field.Name = "specialRuleType";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)SpecialRuleType);
        oprot.WriteFieldEnd();
      }
      if (GemColors != null && __isset.gemColors || forceIsSet) {
        field.Name = "gemColors";
        field.Type = TType.Struct;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        // Nested structs are written with forceIsSet false, so forcing applies to this level only
        // and the inner struct still follows its own flags.
        GemColors.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (__isset.count || forceIsSet) {
        field.Name = "count";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Count);
        oprot.WriteFieldEnd();
      }
      if (__isset.player || forceIsSet) {
        field.Name = "player";
        field.Type = TType.Bool;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Player);
        oprot.WriteFieldEnd();
      }
      if (__isset.opponent || forceIsSet) {
        field.Name = "opponent";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Opponent);
        oprot.WriteFieldEnd();
      }
      if (CardIds != null && __isset.cardIds || forceIsSet) {
        field.Name = "cardIds";
        field.Type = TType.List;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries element type and count before the elements; with CardIds
          // holding three ids the header says 3 and three strings follow.
          oprot.WriteListBegin(new TList(TType.String, CardIds.Count));
          foreach (string _iter3 in CardIds)
          {
            oprot.WriteString(_iter3);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.opponentCount || forceIsSet) {
        field.Name = "opponentCount";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(OpponentCount);
        oprot.WriteFieldEnd();
      }
      if (Planeswalker != null && __isset.planeswalker || forceIsSet) {
        field.Name = "planeswalker";
        field.Type = TType.Struct;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        Planeswalker.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (PlayerCardCopies != null && __isset.playerCardCopies || forceIsSet) {
        field.Name = "playerCardCopies";
        field.Type = TType.Struct;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        PlayerCardCopies.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (OpponentCardCopies != null && __isset.opponentCardCopies || forceIsSet) {
        field.Name = "opponentCardCopies";
        field.Type = TType.Struct;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        OpponentCardCopies.Write(oprot, false);
        oprot.WriteFieldEnd();
      }
      if (__isset.triggerPoint || forceIsSet) {
        field.Name = "triggerPoint";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)TriggerPoint);
        oprot.WriteFieldEnd();
      }
      if (__isset.showAnimation || forceIsSet) {
        field.Name = "showAnimation";
        field.Type = TType.Bool;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ShowAnimation);
        oprot.WriteFieldEnd();
      }
      if (Extra != null && __isset.extra || forceIsSet) {
        field.Name = "extra";
        field.Type = TType.String;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Extra);
        oprot.WriteFieldEnd();
      }
      if (Turn != null && __isset.turn || forceIsSet) {
        field.Name = "turn";
        field.Type = TType.String;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Turn);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends Read's loop on the receiving side; without it Read would keep
      // reading field headers past this struct.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists only fields whose flag is set and whose reference, if any, is non-null, in the same
    /// order Write uses; __first puts ", " before every entry but the first. Example: with only
    /// Count = 3 and Player = true assigned, the result is "EncounterSpecialRuleData(Count: 3,
    /// Player: True)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EncounterSpecialRuleData(");
      bool __first = true;
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.specialRuleType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SpecialRuleType: ");
        __sb.Append(SpecialRuleType);
      }
      if (GemColors != null && __isset.gemColors) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GemColors: ");
        __sb.Append(GemColors== null ? "<null>" : GemColors.ToString());
      }
      if (__isset.count) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Count: ");
        __sb.Append(Count);
      }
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
      if (CardIds != null && __isset.cardIds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardIds: ");
        // StringBuilder.Append(object) calls the list's own ToString, which yields the list's type
        // name rather than the ids it holds.
        __sb.Append(CardIds);
      }
      if (__isset.opponentCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OpponentCount: ");
        __sb.Append(OpponentCount);
      }
      if (Planeswalker != null && __isset.planeswalker) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Planeswalker: ");
        __sb.Append(Planeswalker== null ? "<null>" : Planeswalker.ToString());
      }
      if (PlayerCardCopies != null && __isset.playerCardCopies) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PlayerCardCopies: ");
        __sb.Append(PlayerCardCopies== null ? "<null>" : PlayerCardCopies.ToString());
      }
      if (OpponentCardCopies != null && __isset.opponentCardCopies) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OpponentCardCopies: ");
        __sb.Append(OpponentCardCopies== null ? "<null>" : OpponentCardCopies.ToString());
      }
      if (__isset.triggerPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TriggerPoint: ");
        __sb.Append(TriggerPoint);
      }
      if (__isset.showAnimation) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ShowAnimation: ");
        __sb.Append(ShowAnimation);
      }
      if (Extra != null && __isset.extra) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Extra: ");
        __sb.Append(Extra);
      }
      if (Turn != null && __isset.turn) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Turn: ");
        __sb.Append(Turn);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

    /// <summary>
    /// MemberwiseClone is shallow: value fields and the __isset struct are copied, but CardIds,
    /// GemColors, Planeswalker and the card-copy objects are shared with the original, so a change
    /// made through either object shows in both.
    /// </summary>
    public object Clone()
    {
      return this.MemberwiseClone();
    }

    /// <summary>
    /// Copies only Player, Opponent, Count, OpponentCount, SpecialRuleType, CardIds, GemColors and,
    /// when present, a Planeswalker; Id, the card-copy objects, TriggerPoint, ShowAnimation, Extra
    /// and Turn keep whatever this instance already held. Every copy goes through a setter, so each
    /// copied field is flagged present even if it was unset on duplicate.
    /// </summary>
    public void CopyData( EncounterSpecialRuleData duplicate )
    {
      this.Player = duplicate.Player;
      this.Opponent = duplicate.Opponent;
      this.Count = duplicate.Count;
      this.OpponentCount = duplicate.OpponentCount;
      this.SpecialRuleType = duplicate.SpecialRuleType;
      // A new list is built so this object does not share CardIds with duplicate;
      // duplicate.CardIds must be non-null or the loop throws NullReferenceException.
      this.CardIds = new List<string>();
      for( int i=0; i< duplicate.CardIds.Count; ++i )
        this.CardIds.Add( duplicate.CardIds[i] );

      // GemColors is rebuilt rather than shared, so duplicate.GemColors and its ManaColors must be
      // non-null; only ManaColors and Operator are carried over.
      this.GemColors = new ManaColorFilterData();
      this.GemColors.ManaColors = new List<ManaColor>();
      for( int i=0; i< duplicate.GemColors.ManaColors.Count; ++i )
        this.GemColors.ManaColors.Add( duplicate.GemColors.ManaColors[i] );
      this.GemColors.Operator = duplicate.GemColors.Operator;

      // generate new id for the copied planeswalker, keeping its static id
      if (duplicate.Planeswalker != null)
      {
        // Only Id and StaticId are set on the new PlaneswalkerInfo; when duplicate.Planeswalker is
        // null this block is skipped and this object's current Planeswalker stays in place.
        var newPlaneswalker = new PlaneswalkerInfo();
        // A new Guid string is made on each call, so every copy gets its own planeswalker Id while
        // sharing the StaticId.
        newPlaneswalker.Id = System.Guid.NewGuid().ToString();
        newPlaneswalker.StaticId = duplicate.Planeswalker.StaticId;
        this.Planeswalker = newPlaneswalker;
      }
    }
  }

}
