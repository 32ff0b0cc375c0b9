/*
 * Holds one set of per-game statistics as a Thrift struct and converts it to and from a Thrift
 * protocol stream. Each property setter records in __isset that its value was assigned. Write
 * reads those flags to choose which of the 22 numbered fields to emit, and ToString uses them to
 * choose what to print. Read walks the incoming fields by numeric ID until a Stop marker and fills
 * properties through their setters, so flags are raised the same way as with direct assignment.
 * For data to round-trip, the field IDs and wire types in Read and Write must stay paired.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Service
{
  /// <summary>
  /// Serializable covers .NET runtime serialization, which is separate from the Thrift path. TBase
  /// is the Thrift contract that Read and Write fulfil.
  /// </summary>
  [Serializable]
  public class GameStats : TBase
  {
    /// <summary>
    /// Backing fields start at their defaults (false, 0 or null) until a setter or Read assigns
    /// them. An assigned zero can be told apart from an untouched one only through __isset.
    /// </summary>
    private bool _win;
    private int _damagesTaken;
    private int _xCreatureCast;
    private int _xSpellCast;
    private int _xSupportCast;
    private int _xHpRemaining;
    private int _xRound;
    /// <summary>
    /// Maps an EvergreenType to a count and stays null until assigned. A null map is left out by
    /// Write and ToString even when its flag is set.
    /// </summary>
    private Dictionary<global::PRIDEREN.Data.EvergreenType, int> _xEvergreen;
    private int _xCreatureDead;
    private int _xCreatureKilled;
    private int _manaGain;
    private int _damagesTakenCreature;
    private int _extraSwap;
    private int _damagesHealed;
    /// <summary>
    /// Keyed by CardSubType and sent as field 15. Each entry is a pair of I32 values, with the key
    /// carried as the enum's integer value.
    /// </summary>
    private Dictionary<global::PRIDEREN.Data.CardSubType, int> _xSubTypeCast;
    private int _xEnergizedGems;
    private int _fetchedCards;
    private int _xCardsCycled;
    /// <summary>
    /// Same shape as _xSubTypeCast but a separate dictionary, with its own flag and wire ID 19.
    /// </summary>
    private Dictionary<global::PRIDEREN.Data.CardSubType, int> _xSupportSubtypeCast;
    private int _xSupportDead;
    private int _xSupportDestroyed;
    /// <summary>
    /// The only map with string keys and bool values, sent as field 22.
    /// </summary>
    private Dictionary<string, bool> _progress;

    /// <summary>
    /// Public, so callers can read or clear flags directly. Nothing in this class sets a flag back
    /// to false, so once a value is assigned it keeps being written even if it is later set to 0.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Every property follows this pattern: the getter returns the backing field, and the setter
    /// raises the matching __isset flag before storing. Assigning false here therefore still marks
    /// win as present, and Write sends it.
    /// </summary>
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
    /// Field 2, an I32. No setter checks ranges, so negative or very large counts are stored and
    /// sent as given.
    /// </summary>
    public int DamagesTaken
    {
      get
      {
        return _damagesTaken;
      }
      set
      {
        __isset.damagesTaken = true;
        this._damagesTaken = value;
      }
    }

    public int XCreatureCast
    {
      get
      {
        return _xCreatureCast;
      }
      set
      {
        __isset.xCreatureCast = true;
        this._xCreatureCast = value;
      }
    }

    public int XSpellCast
    {
      get
      {
        return _xSpellCast;
      }
      set
      {
        __isset.xSpellCast = true;
        this._xSpellCast = value;
      }
    }

    public int XSupportCast
    {
      get
      {
        return _xSupportCast;
      }
      set
      {
        __isset.xSupportCast = true;
        this._xSupportCast = value;
      }
    }

    public int XHpRemaining
    {
      get
      {
        return _xHpRemaining;
      }
      set
      {
        __isset.xHpRemaining = true;
        this._xHpRemaining = value;
      }
    }

    public int XRound
    {
      get
      {
        return _xRound;
      }
      set
      {
        __isset.xRound = true;
        this._xRound = value;
      }
    }

    /// <summary>
    /// Setting null still raises the flag. Write and ToString test for null separately, so a
    /// flagged null map is skipped instead of dereferenced.
    /// </summary>
    public Dictionary<global::PRIDEREN.Data.EvergreenType, int> XEvergreen
    {
      get
      {
        return _xEvergreen;
      }
      set
      {
        __isset.xEvergreen = true;
        this._xEvergreen = value;
      }
    }

    public int XCreatureDead
    {
      get
      {
        return _xCreatureDead;
      }
      set
      {
        __isset.xCreatureDead = true;
        this._xCreatureDead = value;
      }
    }

    public int XCreatureKilled
    {
      get
      {
        return _xCreatureKilled;
      }
      set
      {
        __isset.xCreatureKilled = true;
        this._xCreatureKilled = value;
      }
    }

    public int ManaGain
    {
      get
      {
        return _manaGain;
      }
      set
      {
        __isset.manaGain = true;
        this._manaGain = value;
      }
    }

    public int DamagesTakenCreature
    {
      get
      {
        return _damagesTakenCreature;
      }
      set
      {
        __isset.damagesTakenCreature = true;
        this._damagesTakenCreature = value;
      }
    }

    public int ExtraSwap
    {
      get
      {
        return _extraSwap;
      }
      set
      {
        __isset.extraSwap = true;
        this._extraSwap = value;
      }
    }

    public int DamagesHealed
    {
      get
      {
        return _damagesHealed;
      }
      set
      {
        __isset.damagesHealed = true;
        this._damagesHealed = value;
      }
    }

    public Dictionary<global::PRIDEREN.Data.CardSubType, int> XSubTypeCast
    {
      get
      {
        return _xSubTypeCast;
      }
      set
      {
        __isset.xSubTypeCast = true;
        this._xSubTypeCast = value;
      }
    }

    public int XEnergizedGems
    {
      get
      {
        return _xEnergizedGems;
      }
      set
      {
        __isset.xEnergizedGems = true;
        this._xEnergizedGems = value;
      }
    }

    public int FetchedCards
    {
      get
      {
        return _fetchedCards;
      }
      set
      {
        __isset.fetchedCards = true;
        this._fetchedCards = value;
      }
    }

    public int XCardsCycled
    {
      get
      {
        return _xCardsCycled;
      }
      set
      {
        __isset.xCardsCycled = true;
        this._xCardsCycled = value;
      }
    }

    public Dictionary<global::PRIDEREN.Data.CardSubType, int> XSupportSubtypeCast
    {
      get
      {
        return _xSupportSubtypeCast;
      }
      set
      {
        __isset.xSupportSubtypeCast = true;
        this._xSupportSubtypeCast = value;
      }
    }

    public int XSupportDead
    {
      get
      {
        return _xSupportDead;
      }
      set
      {
        __isset.xSupportDead = true;
        this._xSupportDead = value;
      }
    }

    public int XSupportDestroyed
    {
      get
      {
        return _xSupportDestroyed;
      }
      set
      {
        __isset.xSupportDestroyed = true;
        this._xSupportDestroyed = value;
      }
    }

    /// <summary>
    /// The setter stores the caller's dictionary reference. Later changes to that dictionary show
    /// up in the next Write or ToString without another assignment.
    /// </summary>
    public Dictionary<string, bool> Progress
    {
      get
      {
        return _progress;
      }
      set
      {
        __isset.progress = true;
        this._progress = value;
      }
    }


    /// <summary>
    /// Holds one flag per field, named after the wire names. Because Isset is a value type, every
    /// flag starts false with a new GameStats, and copying __isset into a local gives a snapshot
    /// that later setters do not change.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool win;
      public bool damagesTaken;
      public bool xCreatureCast;
      public bool xSpellCast;
      public bool xSupportCast;
      public bool xHpRemaining;
      public bool xRound;
      public bool xEvergreen;
      public bool xCreatureDead;
      public bool xCreatureKilled;
      public bool manaGain;
      public bool damagesTakenCreature;
      public bool extraSwap;
      public bool damagesHealed;
      public bool xSubTypeCast;
      public bool xEnergizedGems;
      public bool fetchedCards;
      public bool xCardsCycled;
      public bool xSupportSubtypeCast;
      public bool xSupportDead;
      public bool xSupportDestroyed;
      public bool progress;
    }

    /// <summary>
    /// Leaves every field at its default and every flag false. A Write straight after construction
    /// therefore emits an empty struct unless forceIsSet is true.
    /// </summary>
    public GameStats() {
    }

    /// <summary>
    /// Fills this instance from iprot, which must be positioned at the start of a GameStats struct.
    /// Nothing is reset first, so fields absent from the stream keep their current values and
    /// flags; reading into a reused object mixes old and new data.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      iprot.ReadStructBegin();
      // Fields may arrive in any order and are dispatched one by one. The loop ends only when
      // ReadFieldBegin returns a Stop field.
      while (true)
      {
        TField field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop) { 
          break;
        }
        // The ID alone picks the target property. A known ID with an unexpected wire type is
        // skipped rather than read, so the property keeps its prior value. For example, field 2
        // arriving as a string on a fresh object leaves DamagesTaken at 0 with its flag still
        // false.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.Bool) {
              Win = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              DamagesTaken = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              XCreatureCast = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              XSpellCast = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              XSupportCast = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              XHpRemaining = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              XRound = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            // Assigning a new dictionary through the property raises the flag before any entry is
            // read. An empty map on the wire therefore still yields a flagged, empty, non-null
            // XEvergreen, and any earlier dictionary is replaced, not merged.
            if (field.Type == TType.Map) {
              {
                XEvergreen = new Dictionary<global::PRIDEREN.Data.EvergreenType, int>();
                TMap _map126 = iprot.ReadMapBegin();
                for( int _i127 = 0; _i127 < _map126.Count; ++_i127)
                {
                  global::PRIDEREN.Data.EvergreenType _key128;
                  int _val129;
                  // The cast accepts any 32-bit value, including numbers that no EvergreenType
                  // member names. A repeated key overwrites through the indexer, so pairs 3→1 then
                  // 3→5 end as a single entry 3→5.
                  _key128 = (global::PRIDEREN.Data.EvergreenType)iprot.ReadI32();
                  _val129 = iprot.ReadI32();
                  XEvergreen[_key128] = _val129;
                }
                // The loop consumes exactly the Count pairs announced by ReadMapBegin before
                // ReadMapEnd. Reading a different number would leave the stream out of step for
                // the next ReadFieldBegin.
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              XCreatureDead = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              XCreatureKilled = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              ManaGain = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I32) {
              DamagesTakenCreature = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              ExtraSwap = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              DamagesHealed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Map) {
              {
                XSubTypeCast = new Dictionary<global::PRIDEREN.Data.CardSubType, int>();
                TMap _map130 = iprot.ReadMapBegin();
                for( int _i131 = 0; _i131 < _map130.Count; ++_i131)
                {
                  global::PRIDEREN.Data.CardSubType _key132;
                  int _val133;
                  // Decoded like field 8, but the integer key becomes a CardSubType, again without
                  // a check that the value is a named member.
                  _key132 = (global::PRIDEREN.Data.CardSubType)iprot.ReadI32();
                  _val133 = iprot.ReadI32();
                  XSubTypeCast[_key132] = _val133;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              XEnergizedGems = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              FetchedCards = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              XCardsCycled = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.Map) {
              {
                // A separate dictionary from XSubTypeCast even though both use the same key type;
                // entries from fields 15 and 19 never mix.
                XSupportSubtypeCast = new Dictionary<global::PRIDEREN.Data.CardSubType, int>();
                TMap _map134 = iprot.ReadMapBegin();
                for( int _i135 = 0; _i135 < _map134.Count; ++_i135)
                {
                  global::PRIDEREN.Data.CardSubType _key136;
                  int _val137;
                  _key136 = (global::PRIDEREN.Data.CardSubType)iprot.ReadI32();
                  _val137 = iprot.ReadI32();
                  XSupportSubtypeCast[_key136] = _val137;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32) {
              XSupportDead = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.I32) {
              XSupportDestroyed = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Map) {
              {
                // Keys are read as strings and values as bools. A duplicate key keeps the last
                // value read.
                Progress = new Dictionary<string, bool>();
                TMap _map138 = iprot.ReadMapBegin();
                for( int _i139 = 0; _i139 < _map138.Count; ++_i139)
                {
                  string _key140;
                  bool _val141;
                  _key140 = iprot.ReadString();
                  _val141 = iprot.ReadBool();
                  Progress[_key140] = _val141;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, including any above 22, are skipped whole, nested contents and all. Extra
          // fields from the other side therefore do not break decoding.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Runs after every field, whether it was read or skipped, so begin and end calls stay
        // balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Serializes to oprot in ascending field ID order. Without forceIsSet, only flagged fields go
    /// out. With it, every scalar is written even if never assigned: an untouched GameStats writes
    /// win=false and seventeen I32 zeros, while its four maps are still left out because they are
    /// null.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("GameStats");
      oprot.WriteStructBegin(struc);
      // One TField is reused and refilled before each WriteFieldBegin. Each block must set Name,
      // Type and ID, or it would carry over the previous field's values.
      TField field = new TField();
      // win is the only bool scalar. TType.Bool here matches the type test in case 1 of Read.
      if (__isset.win || forceIsSet) {
        field.Name = "win";
        field.Type = TType.Bool;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Win);
        oprot.WriteFieldEnd();
      }
      if (__isset.damagesTaken || forceIsSet) {
        field.Name = "damagesTaken";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DamagesTaken);
        oprot.WriteFieldEnd();
      }
      if (__isset.xCreatureCast || forceIsSet) {
        field.Name = "xCreatureCast";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XCreatureCast);
        oprot.WriteFieldEnd();
      }
      if (__isset.xSpellCast || forceIsSet) {
        field.Name = "xSpellCast";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XSpellCast);
        oprot.WriteFieldEnd();
      }
      if (__isset.xSupportCast || forceIsSet) {
        field.Name = "xSupportCast";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XSupportCast);
        oprot.WriteFieldEnd();
      }
      if (__isset.xHpRemaining || forceIsSet) {
        field.Name = "xHpRemaining";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XHpRemaining);
        oprot.WriteFieldEnd();
      }
      if (__isset.xRound || forceIsSet) {
        field.Name = "xRound";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XRound);
        oprot.WriteFieldEnd();
      }
      // The null test comes first, so forceIsSet cannot make Write touch a null map. The count
      // given to TMap must equal the number of pairs written after it.
      if (XEvergreen != null && (__isset.xEvergreen || forceIsSet)) {
        field.Name = "xEvergreen";
        field.Type = TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, XEvergreen.Count));
          // Each key goes out as its enum's integer value, and its value is looked up by key.
          // Pairs follow the dictionary's enumeration order, which Read does not depend on.
          foreach (global::PRIDEREN.Data.EvergreenType _iter142 in XEvergreen.Keys)
          {
            oprot.WriteI32((int)_iter142);
            oprot.WriteI32(XEvergreen[_iter142]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.xCreatureDead || forceIsSet) {
        field.Name = "xCreatureDead";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XCreatureDead);
        oprot.WriteFieldEnd();
      }
      if (__isset.xCreatureKilled || forceIsSet) {
        field.Name = "xCreatureKilled";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XCreatureKilled);
        oprot.WriteFieldEnd();
      }
      if (__isset.manaGain || forceIsSet) {
        field.Name = "manaGain";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ManaGain);
        oprot.WriteFieldEnd();
      }
      if (__isset.damagesTakenCreature || forceIsSet) {
        field.Name = "damagesTakenCreature";
        field.Type = TType.I32;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DamagesTakenCreature);
        oprot.WriteFieldEnd();
      }
      if (__isset.extraSwap || forceIsSet) {
        field.Name = "extraSwap";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(ExtraSwap);
        oprot.WriteFieldEnd();
      }
      if (__isset.damagesHealed || forceIsSet) {
        field.Name = "damagesHealed";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(DamagesHealed);
        oprot.WriteFieldEnd();
      }
      // Mirrors case 15 in Read: I32 keys holding CardSubType values, paired with I32 counts.
      if (XSubTypeCast != null && (__isset.xSubTypeCast || forceIsSet)) {
        field.Name = "xSubTypeCast";
        field.Type = TType.Map;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, XSubTypeCast.Count));
          foreach (global::PRIDEREN.Data.CardSubType _iter143 in XSubTypeCast.Keys)
          {
            oprot.WriteI32((int)_iter143);
            oprot.WriteI32(XSubTypeCast[_iter143]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.xEnergizedGems || forceIsSet) {
        field.Name = "xEnergizedGems";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XEnergizedGems);
        oprot.WriteFieldEnd();
      }
      if (__isset.fetchedCards || forceIsSet) {
        field.Name = "fetchedCards";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FetchedCards);
        oprot.WriteFieldEnd();
      }
      if (__isset.xCardsCycled || forceIsSet) {
        field.Name = "xCardsCycled";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XCardsCycled);
        oprot.WriteFieldEnd();
      }
      // Written independently of XSubTypeCast; both maps can be present, absent or different in
      // any combination.
      if (XSupportSubtypeCast != null && (__isset.xSupportSubtypeCast || forceIsSet)) {
        field.Name = "xSupportSubtypeCast";
        field.Type = TType.Map;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, XSupportSubtypeCast.Count));
          foreach (global::PRIDEREN.Data.CardSubType _iter144 in XSupportSubtypeCast.Keys)
          {
            oprot.WriteI32((int)_iter144);
            oprot.WriteI32(XSupportSubtypeCast[_iter144]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.xSupportDead || forceIsSet) {
        field.Name = "xSupportDead";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XSupportDead);
        oprot.WriteFieldEnd();
      }
      if (__isset.xSupportDestroyed || forceIsSet) {
        field.Name = "xSupportDestroyed";
        field.Type = TType.I32;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(XSupportDestroyed);
        oprot.WriteFieldEnd();
      }
      // Progress is emitted last, so a reader that stops early sees every other field first.
      if (Progress != null && (__isset.progress || forceIsSet)) {
        field.Name = "progress";
        field.Type = TType.Map;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        {
          // Declares string keys and bool values, matching the ReadString and ReadBool pairs in
          // case 22 of Read.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Bool, Progress.Count));
          foreach (string _iter145 in Progress.Keys)
          {
            oprot.WriteString(_iter145);
            oprot.WriteBool(Progress[_iter145]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // This Stop marker is what ends Read's loop on the receiving side. Without it, the reader
      // would run into whatever bytes follow.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists only fields whose flag is set; forceIsSet has no counterpart here. With only Win=true
    /// and XRound=3 set, the result is "GameStats(Win: True, XRound: 3)", and with nothing set it
    /// is "GameStats()".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("GameStats(");
      // __first suppresses the separator before the first printed field, so commas appear only
      // between entries.
      bool __first = true;
      if (__isset.win) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Win: ");
        __sb.Append(Win);
      }
      if (__isset.damagesTaken) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DamagesTaken: ");
        __sb.Append(DamagesTaken);
      }
      if (__isset.xCreatureCast) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XCreatureCast: ");
        __sb.Append(XCreatureCast);
      }
      if (__isset.xSpellCast) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSpellCast: ");
        __sb.Append(XSpellCast);
      }
      if (__isset.xSupportCast) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSupportCast: ");
        __sb.Append(XSupportCast);
      }
      if (__isset.xHpRemaining) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XHpRemaining: ");
        __sb.Append(XHpRemaining);
      }
      if (__isset.xRound) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XRound: ");
        __sb.Append(XRound);
      }
      // Append receives the dictionary object itself, so the text is whatever Dictionary's
      // ToString returns, which is its type name rather than its entries.
      if ((XEvergreen != null) && __isset.xEvergreen) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XEvergreen: ");
        __sb.Append(XEvergreen);
      }
      if (__isset.xCreatureDead) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XCreatureDead: ");
        __sb.Append(XCreatureDead);
      }
      if (__isset.xCreatureKilled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XCreatureKilled: ");
        __sb.Append(XCreatureKilled);
      }
      if (__isset.manaGain) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ManaGain: ");
        __sb.Append(ManaGain);
      }
      if (__isset.damagesTakenCreature) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DamagesTakenCreature: ");
        __sb.Append(DamagesTakenCreature);
      }
      if (__isset.extraSwap) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExtraSwap: ");
        __sb.Append(ExtraSwap);
      }
      if (__isset.damagesHealed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DamagesHealed: ");
        __sb.Append(DamagesHealed);
      }
      if ((XSubTypeCast != null) && __isset.xSubTypeCast) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSubTypeCast: ");
        __sb.Append(XSubTypeCast);
      }
      if (__isset.xEnergizedGems) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XEnergizedGems: ");
        __sb.Append(XEnergizedGems);
      }
      if (__isset.fetchedCards) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FetchedCards: ");
        __sb.Append(FetchedCards);
      }
      if (__isset.xCardsCycled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XCardsCycled: ");
        __sb.Append(XCardsCycled);
      }
      if ((XSupportSubtypeCast != null) && __isset.xSupportSubtypeCast) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSupportSubtypeCast: ");
        __sb.Append(XSupportSubtypeCast);
      }
      if (__isset.xSupportDead) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSupportDead: ");
        __sb.Append(XSupportDead);
      }
      if (__isset.xSupportDestroyed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("XSupportDestroyed: ");
        __sb.Append(XSupportDestroyed);
      }
      // As with the other maps, a flagged but null Progress is left out of the text.
      if ((Progress != null) && __isset.progress) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Progress: ");
        __sb.Append(Progress);
      }
      __sb.Append(")");
      return __sb.ToString();
    }
  }
}
