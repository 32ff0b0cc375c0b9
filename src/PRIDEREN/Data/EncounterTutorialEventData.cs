/*
 * Holds the settings of one encounter tutorial event and converts them to and from the Thrift wire
 * format through a TProtocol. Each property setter marks a matching flag in __isset, and Read
 * assigns through those setters, so every field found in the input comes back flagged. Write and
 * ToString emit a field only when its flag is set, and reference-typed fields must also be
 * non-null. Write has a forceIsSet switch that emits fields regardless of their flags. The
 * constructor sets ContextualTutorial to None and flags it, so it is written unless that flag is
 * cleared. Clone gives a shallow copy, and CopyData pulls a fixed subset of fields from another
 * instance.
 */
namespace PRIDEREN.Data {
  using System;
  using System.Collections.Generic;
  using System.Text;
  using Thrift;
  using Thrift.Collections;
  using Thrift.Protocol;
  using Thrift.Transport;

  /// <summary>
  /// Implements TBase so Thrift code can drive Read and Write on it. The Serializable attribute on
  /// this class and on the nested Isset struct lets .NET serialization carry both the values and
  /// their flags.
  /// </summary>
  [Serializable]
  public class EncounterTutorialEventData : TBase, IComponent, System.ICloneable
  {
    /// <summary>
    /// Backing fields keep the language defaults until assigned: null for strings, lists and the
    /// nested struct, zero or false for numbers and bools, and the zero value for enums. Read only
    /// assigns fields present in the input, so absent fields keep whatever value they already had.
    /// </summary>
    private string _id;
    private EncounterTutorialEventType _eventTriggerType;
    private string _text;
    /// <summary>
    /// Read and Write pass this through as a plain i32 and apply no range check.
    /// </summary>
    private int _popupTypeIndex;
    private EncounterTutorialPopupDismissType _dismissType;
    private bool _player;
    private bool _opponent;
    private int _count;
    private CardType _cardType;
    private double _dismissDelay;
    private EncounterTutorialEventType _dismissTriggerType;
    private string _title;
    private EvergreenType _evergreen;
    private bool _startNextAfterDismiss;
    /// <summary>
    /// This is a nested Thrift struct, filled by its own Read and written by its own Write.
    /// </summary>
    private EncounterTutorialEventDismissInfo _dismissTriggerInfo;
    private bool _dismissMoreInfo;
    /// <summary>
    /// Each element is an enum value that goes on the wire as an i32 cast.
    /// </summary>
    private List<EncounterTutorialBlockInputData> _blockInputs;
    private bool _extraBoolValue;
    private string _mixpanelTracker;
    private bool _scrollPlayerHandToTop;
    /// <summary>
    /// Each element goes on the wire as a Thrift string.
    /// </summary>
    private List<string> _cardIds;
    private bool _raidEffectCard;
    private bool _ascendEffectCard;
    private string _cardToPoint;
    private EncounterTutorialActionType _actionOnStart;
    private EncounterTutorialActionType _actionOnComplete;
    /// <summary>
    /// This is the only field that the constructor gives a non-default value.
    /// </summary>
    private ContextualTutorials _contextualTutorial;

    /// <summary>
    /// Every setter follows this pattern: it flags the field first and then stores the value. The
    /// flag is set even when the value is null or zero. For value-typed fields, assigning 0 or
    /// false therefore still makes Write emit the field, which tells an explicit zero apart from an
    /// absent one. For reference-typed fields like this one, Write also requires non-null, so Id =
    /// null flags the field but it is not written.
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

    public EncounterTutorialEventType EventTriggerType
    {
      get
      {
        return _eventTriggerType;
      }
      set
      {
        __isset.eventTriggerType = true;
        this._eventTriggerType = value;
      }
    }

    public string Text
    {
      get
      {
        return _text;
      }
      set
      {
        __isset.text = true;
        this._text = value;
      }
    }

    public int PopupTypeIndex
    {
      get
      {
        return _popupTypeIndex;
      }
      set
      {
        __isset.popupTypeIndex = true;
        this._popupTypeIndex = value;
      }
    }

    public EncounterTutorialPopupDismissType DismissType
    {
      get
      {
        return _dismissType;
      }
      set
      {
        __isset.dismissType = true;
        this._dismissType = value;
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

    /// <summary>
    /// Setting Count = 0 flags it, so Write emits field 8 with value 0 instead of leaving it out.
    /// </summary>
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

    /// <summary>
    /// Written as a Thrift double under field 10. The value is stored as given, with no clamping.
    /// </summary>
    public double DismissDelay
    {
      get
      {
        return _dismissDelay;
      }
      set
      {
        __isset.dismissDelay = true;
        this._dismissDelay = value;
      }
    }

    public EncounterTutorialEventType DismissTriggerType
    {
      get
      {
        return _dismissTriggerType;
      }
      set
      {
        __isset.dismissTriggerType = true;
        this._dismissTriggerType = value;
      }
    }

    public string Title
    {
      get
      {
        return _title;
      }
      set
      {
        __isset.title = true;
        this._title = value;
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

    public bool StartNextAfterDismiss
    {
      get
      {
        return _startNextAfterDismiss;
      }
      set
      {
        __isset.startNextAfterDismiss = true;
        this._startNextAfterDismiss = value;
      }
    }

    /// <summary>
    /// The getter returns the stored instance itself. Changes made through it show up in this
    /// object's next Write without the setter being called again.
    /// </summary>
    public EncounterTutorialEventDismissInfo DismissTriggerInfo
    {
      get
      {
        return _dismissTriggerInfo;
      }
      set
      {
        __isset.dismissTriggerInfo = true;
        this._dismissTriggerInfo = value;
      }
    }

    public bool DismissMoreInfo
    {
      get
      {
        return _dismissMoreInfo;
      }
      set
      {
        __isset.dismissMoreInfo = true;
        this._dismissMoreInfo = value;
      }
    }

    /// <summary>
    /// The getter hands out the live list. Adding to or removing from it does not touch the flag,
    /// and Write serializes whatever the list holds at that moment.
    /// </summary>
    public List<EncounterTutorialBlockInputData> BlockInputs
    {
      get
      {
        return _blockInputs;
      }
      set
      {
        __isset.blockInputs = true;
        this._blockInputs = value;
      }
    }

    public bool ExtraBoolValue
    {
      get
      {
        return _extraBoolValue;
      }
      set
      {
        __isset.extraBoolValue = true;
        this._extraBoolValue = value;
      }
    }

    public string MixpanelTracker
    {
      get
      {
        return _mixpanelTracker;
      }
      set
      {
        __isset.mixpanelTracker = true;
        this._mixpanelTracker = value;
      }
    }

    public bool ScrollPlayerHandToTop
    {
      get
      {
        return _scrollPlayerHandToTop;
      }
      set
      {
        __isset.scrollPlayerHandToTop = true;
        this._scrollPlayerHandToTop = value;
      }
    }

    /// <summary>
    /// Like BlockInputs, this exposes the live list, so edits through it reach the next Write
    /// directly.
    /// </summary>
    public List<string> CardIds
    {
      get
      {
        return _cardIds;
      }
      set
      {
        __isset.cardIds = true;
        this._cardIds = value;
      }
    }

    public bool RaidEffectCard
    {
      get
      {
        return _raidEffectCard;
      }
      set
      {
        __isset.raidEffectCard = true;
        this._raidEffectCard = value;
      }
    }

    public bool AscendEffectCard
    {
      get
      {
        return _ascendEffectCard;
      }
      set
      {
        __isset.ascendEffectCard = true;
        this._ascendEffectCard = value;
      }
    }

    public string CardToPoint
    {
      get
      {
        return _cardToPoint;
      }
      set
      {
        __isset.cardToPoint = true;
        this._cardToPoint = value;
      }
    }

    public EncounterTutorialActionType ActionOnStart
    {
      get
      {
        return _actionOnStart;
      }
      set
      {
        __isset.actionOnStart = true;
        this._actionOnStart = value;
      }
    }

    public EncounterTutorialActionType ActionOnComplete
    {
      get
      {
        return _actionOnComplete;
      }
      set
      {
        __isset.actionOnComplete = true;
        this._actionOnComplete = value;
      }
    }

    /// <summary>
    /// Starts flagged with the value None from the constructor, so it appears in Write and ToString
    /// output even on an otherwise empty instance.
    /// </summary>
    public ContextualTutorials ContextualTutorial
    {
      get
      {
        return _contextualTutorial;
      }
      set
      {
        __isset.contextualTutorial = true;
        this._contextualTutorial = value;
      }
    }


    /// <summary>
    /// Public field, so callers can clear a flag directly. Doing that hides the field from Write
    /// and ToString without changing its value. Because Isset is a struct, it is copied by value,
    /// and a memberwise clone gets its own independent set of flags.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool eventTriggerType;
      public bool text;
      public bool popupTypeIndex;
      public bool dismissType;
      public bool player;
      public bool opponent;
      public bool count;
      public bool cardType;
      public bool dismissDelay;
      public bool dismissTriggerType;
      public bool title;
      public bool evergreen;
      public bool startNextAfterDismiss;
      public bool dismissTriggerInfo;
      public bool dismissMoreInfo;
      public bool blockInputs;
      public bool extraBoolValue;
      public bool mixpanelTracker;
      public bool scrollPlayerHandToTop;
      public bool cardIds;
      public bool raidEffectCard;
      public bool ascendEffectCard;
      public bool cardToPoint;
      public bool actionOnStart;
      public bool actionOnComplete;
      public bool contextualTutorial;
    }

    /// <summary>
    /// Pre-flags ContextualTutorial with None. A freshly built instance with nothing else assigned
    /// therefore serializes one field, ID 27, and its ToString shows only "ContextualTutorial:
    /// None".
    /// </summary>
    public EncounterTutorialEventData() {
      this._contextualTutorial = PRIDEREN.Data.ContextualTutorials.None;
      this.__isset.contextualTutorial = true;
    }

    /// <summary>
    /// Reads field headers until the Stop marker and dispatches on the numeric field ID. When an ID
    /// is known but its wire type differs from the expected one, the value is skipped rather than
    /// raising an error. Nothing is cleared first, so reading into a reused instance merges: a
    /// Title set earlier survives an input that lacks field 12.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      iprot.ReadStructBegin();
      while (true)
      {
        field = iprot.ReadFieldBegin();
        // The Stop marker is the only exit from the loop and matches the WriteFieldStop that Write
        // ends with.
        if (field.Type == TType.Stop) { 
          break;
        }
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              // Assigning through the property instead of the backing field is what flags the
              // field as present.
              Id = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              // The enum cast accepts any i32, so a number without a named member is stored as is
              // and written back unchanged.
              EventTriggerType = (EncounterTutorialEventType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              Text = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              PopupTypeIndex = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              DismissType = (EncounterTutorialPopupDismissType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Bool) {
              Player = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Bool) {
              Opponent = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.I32) {
              Count = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              CardType = (CardType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Double) {
              DismissDelay = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              DismissTriggerType = (EncounterTutorialEventType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.String) {
              Title = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              Evergreen = (EvergreenType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Bool) {
              StartNextAfterDismiss = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Struct) {
              // A fresh nested instance replaces any earlier one before it reads its own fields
              // from the same protocol stream.
              DismissTriggerInfo = new EncounterTutorialEventDismissInfo();
              DismissTriggerInfo.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Bool) {
              DismissMoreInfo = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.List) {
              {
                // A new list replaces any existing one, so the result holds only the elements of
                // this input. The loop runs for the count given in the list header, and each
                // element is read as an i32 and cast to the enum.
                BlockInputs = new List<EncounterTutorialBlockInputData>();
                TList _list118 = iprot.ReadListBegin();
                for( int _i119 = 0; _i119 < _list118.Count; ++_i119)
                {
                  EncounterTutorialBlockInputData _elem120;
                  _elem120 = (EncounterTutorialBlockInputData)iprot.ReadI32();
                  BlockInputs.Add(_elem120);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Bool) {
              ExtraBoolValue = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.String) {
              MixpanelTracker = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Bool) {
              ScrollPlayerHandToTop = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.List) {
              {
                // This replaces CardIds with a new list sized by the header count, filled with one
                // string read per element.
                CardIds = new List<string>();
                TList _list121 = iprot.ReadListBegin();
                for( int _i122 = 0; _i122 < _list121.Count; ++_i122)
                {
                  string _elem123;
                  _elem123 = iprot.ReadString();
                  CardIds.Add(_elem123);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Bool) {
              RaidEffectCard = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Bool) {
              AscendEffectCard = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.String) {
              CardToPoint = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              ActionOnStart = (EncounterTutorialActionType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.I32) {
              ActionOnComplete = (EncounterTutorialActionType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.I32) {
              ContextualTutorial = (ContextualTutorials)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped by wire type. Input from a writer with extra fields
          // therefore still reads, and those extra fields are dropped.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd runs after every field, including skipped and unknown ones, so the protocol
        // stays aligned for the next header.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// With forceIsSet false, a field is written only if its flag is set, and reference fields must
    /// also be non-null. The conditions parse as (non-null and flagged) or forced. With forceIsSet
    /// true, every field from 1 to 27 is written regardless of its flag. The field IDs and types
    /// used here must stay in step with the cases in Read.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false)
    {
      // The struct name is passed to WriteStructBegin.
      TStruct struc = new TStruct("EncounterTutorialEventData");
      oprot.WriteStructBegin(struc);
      // One TField instance is reused. Its Name, Type and ID are overwritten before each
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
      if (__isset.eventTriggerType || forceIsSet) {
        field.Name = "eventTriggerType";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)EventTriggerType);
        oprot.WriteFieldEnd();
      }
      if (Text != null && __isset.text || forceIsSet) {
        field.Name = "text";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Text);
        oprot.WriteFieldEnd();
      }
      if (__isset.popupTypeIndex || forceIsSet) {
        field.Name = "popupTypeIndex";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(PopupTypeIndex);
        oprot.WriteFieldEnd();
      }
      if (__isset.dismissType || forceIsSet) {
        field.Name = "dismissType";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)DismissType);
        oprot.WriteFieldEnd();
      }
      if (__isset.player || forceIsSet) {
        field.Name = "player";
        field.Type = TType.Bool;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Player);
        oprot.WriteFieldEnd();
      }
      if (__isset.opponent || forceIsSet) {
        field.Name = "opponent";
        field.Type = TType.Bool;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Opponent);
        oprot.WriteFieldEnd();
      }
      if (__isset.count || forceIsSet) {
        field.Name = "count";
        field.Type = TType.I32;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Count);
        oprot.WriteFieldEnd();
      }
      if (__isset.cardType || forceIsSet) {
        field.Name = "cardType";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)CardType);
        oprot.WriteFieldEnd();
      }
      if (__isset.dismissDelay || forceIsSet) {
        field.Name = "dismissDelay";
        field.Type = TType.Double;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(DismissDelay);
        oprot.WriteFieldEnd();
      }
      if (__isset.dismissTriggerType || forceIsSet) {
        field.Name = "dismissTriggerType";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)DismissTriggerType);
        oprot.WriteFieldEnd();
      }
      if (Title != null && __isset.title || forceIsSet) {
        field.Name = "title";
        field.Type = TType.String;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Title);
        oprot.WriteFieldEnd();
      }
      if (__isset.evergreen || forceIsSet) {
        field.Name = "evergreen";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)Evergreen);
        oprot.WriteFieldEnd();
      }
      if (__isset.startNextAfterDismiss || forceIsSet) {
        field.Name = "startNextAfterDismiss";
        field.Type = TType.Bool;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(StartNextAfterDismiss);
        oprot.WriteFieldEnd();
      }
      if (DismissTriggerInfo != null && __isset.dismissTriggerInfo || forceIsSet) {
        field.Name = "dismissTriggerInfo";
        field.Type = TType.Struct;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        // The nested struct writes its own fields. Only oprot is passed, so this call does not
        // hand forceIsSet down.
        DismissTriggerInfo.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.dismissMoreInfo || forceIsSet) {
        field.Name = "dismissMoreInfo";
        field.Type = TType.Bool;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(DismissMoreInfo);
        oprot.WriteFieldEnd();
      }
      if (BlockInputs != null && __isset.blockInputs || forceIsSet) {
        field.Name = "blockInputs";
        field.Type = TType.List;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          // The list header carries the element type and the current count. Each enum is then
          // written as its integer value, so an empty list produces a header with count 0.
          oprot.WriteListBegin(new TList(TType.I32, BlockInputs.Count));
          foreach (EncounterTutorialBlockInputData _iter124 in BlockInputs)
          {
            oprot.WriteI32((int)_iter124);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.extraBoolValue || forceIsSet) {
        field.Name = "extraBoolValue";
        field.Type = TType.Bool;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ExtraBoolValue);
        oprot.WriteFieldEnd();
      }
      if (MixpanelTracker != null && __isset.mixpanelTracker || forceIsSet) {
        field.Name = "mixpanelTracker";
        field.Type = TType.String;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(MixpanelTracker);
        oprot.WriteFieldEnd();
      }
      if (__isset.scrollPlayerHandToTop || forceIsSet) {
        field.Name = "scrollPlayerHandToTop";
        field.Type = TType.Bool;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(ScrollPlayerHandToTop);
        oprot.WriteFieldEnd();
      }
      if (CardIds != null && __isset.cardIds || forceIsSet) {
        field.Name = "cardIds";
        field.Type = TType.List;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        {
          // The header counts the strings, and each element follows as a Thrift string.
          oprot.WriteListBegin(new TList(TType.String, CardIds.Count));
          foreach (string _iter125 in CardIds)
          {
            oprot.WriteString(_iter125);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.raidEffectCard || forceIsSet) {
        field.Name = "raidEffectCard";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RaidEffectCard);
        oprot.WriteFieldEnd();
      }
      if (__isset.ascendEffectCard || forceIsSet) {
        field.Name = "ascendEffectCard";
        field.Type = TType.Bool;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(AscendEffectCard);
        oprot.WriteFieldEnd();
      }
      if (CardToPoint != null && __isset.cardToPoint || forceIsSet) {
        field.Name = "cardToPoint";
        field.Type = TType.String;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CardToPoint);
        oprot.WriteFieldEnd();
      }
      if (__isset.actionOnStart || forceIsSet) {
        field.Name = "actionOnStart";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ActionOnStart);
        oprot.WriteFieldEnd();
      }
      if (__isset.actionOnComplete || forceIsSet) {
        field.Name = "actionOnComplete";
        field.Type = TType.I32;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ActionOnComplete);
        oprot.WriteFieldEnd();
      }
      // This flag is set by the constructor, so by default the field goes out as None.
      if (__isset.contextualTutorial || forceIsSet) {
        field.Name = "contextualTutorial";
        field.Type = TType.I32;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)ContextualTutorial);
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct on the wire, and Read relies on it to leave its loop.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Uses the same inclusion rules as Write without forceIsSet, listing fields in ID order and
    /// using __first to put ", " only between entries. For example, with Id "a" and Count 3
    /// assigned on a new instance, the result is "EncounterTutorialEventData(Id: a, Count: 3,
    /// ContextualTutorial: None)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("EncounterTutorialEventData(");
      bool __first = true;
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.eventTriggerType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EventTriggerType: ");
        // StringBuilder.Append on an enum writes its name, or the number when no member matches.
        __sb.Append(EventTriggerType);
      }
      if (Text != null && __isset.text) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Text: ");
        __sb.Append(Text);
      }
      if (__isset.popupTypeIndex) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PopupTypeIndex: ");
        __sb.Append(PopupTypeIndex);
      }
      if (__isset.dismissType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DismissType: ");
        __sb.Append(DismissType);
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
      if (__isset.dismissDelay) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DismissDelay: ");
        __sb.Append(DismissDelay);
      }
      if (__isset.dismissTriggerType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DismissTriggerType: ");
        __sb.Append(DismissTriggerType);
      }
      if (Title != null && __isset.title) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Title: ");
        __sb.Append(Title);
      }
      if (__isset.evergreen) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Evergreen: ");
        __sb.Append(Evergreen);
      }
      if (__isset.startNextAfterDismiss) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("StartNextAfterDismiss: ");
        __sb.Append(StartNextAfterDismiss);
      }
      if (DismissTriggerInfo != null && __isset.dismissTriggerInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DismissTriggerInfo: ");
        // The nested struct contributes whatever its own ToString returns.
        __sb.Append(DismissTriggerInfo);
      }
      if (__isset.dismissMoreInfo) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DismissMoreInfo: ");
        __sb.Append(DismissMoreInfo);
      }
      if (BlockInputs != null && __isset.blockInputs) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlockInputs: ");
        // Appending a List<T> uses List's ToString, which gives the type name rather than the
        // elements. The same holds for CardIds below.
        __sb.Append(BlockInputs);
      }
      if (__isset.extraBoolValue) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ExtraBoolValue: ");
        __sb.Append(ExtraBoolValue);
      }
      if (MixpanelTracker != null && __isset.mixpanelTracker) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MixpanelTracker: ");
        __sb.Append(MixpanelTracker);
      }
      if (__isset.scrollPlayerHandToTop) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ScrollPlayerHandToTop: ");
        __sb.Append(ScrollPlayerHandToTop);
      }
      if (CardIds != null && __isset.cardIds) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardIds: ");
        __sb.Append(CardIds);
      }
      if (__isset.raidEffectCard) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RaidEffectCard: ");
        __sb.Append(RaidEffectCard);
      }
      if (__isset.ascendEffectCard) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AscendEffectCard: ");
        __sb.Append(AscendEffectCard);
      }
      if (CardToPoint != null && __isset.cardToPoint) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardToPoint: ");
        __sb.Append(CardToPoint);
      }
      if (__isset.actionOnStart) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActionOnStart: ");
        __sb.Append(ActionOnStart);
      }
      if (__isset.actionOnComplete) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ActionOnComplete: ");
        __sb.Append(ActionOnComplete);
      }
      if (__isset.contextualTutorial) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ContextualTutorial: ");
        __sb.Append(ContextualTutorial);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

    /// <summary>
    /// MemberwiseClone copies fields one level deep. The clone shares the BlockInputs and CardIds
    /// lists and the DismissTriggerInfo object with the original, so a change made through either
    /// object shows in both. The __isset struct is copied by value, so the flags are independent.
    /// </summary>
    public object Clone() {
      return MemberwiseClone();
    }

    /// <summary>
    /// Copies 15 scalar and reference fields plus the BlockInputs elements from the argument, and
    /// leaves the rest, including Id, as they were. Every assignment goes through a setter, so each
    /// copied field ends up flagged even when it was unset on the source. For example, a source
    /// that never set Count makes this object write field 8 as 0. The argument must be non-null,
    /// because it is dereferenced on the first line.
    /// </summary>
    public void CopyData(EncounterTutorialEventData duplicate) {
      this.Title = duplicate.Title;
      this.Text = duplicate.Text;
      this.Player = duplicate.Player;
      this.Opponent = duplicate.Opponent;
      this.Count = duplicate.Count;
      this.CardType = duplicate.CardType;
      this.DismissDelay = duplicate.DismissDelay;
      this.DismissMoreInfo = duplicate.DismissMoreInfo;
      // The nested struct is assigned by reference, so both objects share one DismissTriggerInfo
      // instance afterwards.
      this.DismissTriggerInfo = duplicate.DismissTriggerInfo;
      this.DismissTriggerType = duplicate.DismissTriggerType;
      this.DismissType = duplicate.DismissType;
      this.EventTriggerType = duplicate.EventTriggerType;
      this.Evergreen = duplicate.Evergreen;
      this.PopupTypeIndex = duplicate.PopupTypeIndex;
      this.StartNextAfterDismiss = duplicate.StartNextAfterDismiss;
      // A fresh list keeps later edits to either object's BlockInputs from affecting the other. If
      // the source list is null, the result is an empty but flagged list, which Write emits as a
      // list header with count 0.
      this.BlockInputs = new List<EncounterTutorialBlockInputData>();
      // The null check sits in the loop condition so that a null source list simply skips the
      // copy.
      for(int i=0; duplicate.BlockInputs != null && i<duplicate.BlockInputs.Count; ++i) {
        this.BlockInputs.Add(duplicate.BlockInputs[i]);
      }
    }
  }

}
