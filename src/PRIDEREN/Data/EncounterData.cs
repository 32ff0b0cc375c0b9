/*
 * Holds an encounter's settings and moves them to and from a Thrift protocol stream. These
 * settings are a planeswalker and a deck struct, a level, several switches, resolver and text
 * strings, string lists and a list of unlock structs. Every property setter raises a flag in
 * __isset. Write sends a field only if its flag is set and, for reference types, its value is
 * non-null, so fields never assigned stay out of the stream. Read loops over the stream's fields
 * by numeric ID until the stop marker and hands nested PlaneswalkerInfo, DeckInfo and
 * EncounterUnlock structs to their own Read methods. The reference and unlock lists are plain
 * strings here, and nothing in this class looks them up.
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
public class EncounterData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing stores; assigning one directly bypasses its __isset flag, and Write and ToString would
  /// then omit that field.
  /// </summary>
  private string _id;
  private string _name;
  private PlaneswalkerInfo _planeswalker;
  private DeckInfo _deck;
  private string _environment;
  /// <summary>
  /// An assigned 0 cannot be told apart from the default 0 except by __isset.level, and that flag
  /// alone decides whether Write sends the level.
  /// </summary>
  private int _level;
  /// <summary>
  /// The bool switches likewise rely only on their flags; an unset switch reads as false and is not
  /// written at all.
  /// </summary>
  private bool _defaultUnlocked;
  private bool _isTutorial;
  private bool _skipResultScreen;
  private bool _doNotConsiderPlaneswalker;
  private List<string> _objectivesRef;
  private List<string> _specialRulesRef;
  private List<string> _tutorialEventsRef;
  /// <summary>
  /// The only list of structs in this class; every other list field holds strings.
  /// </summary>
  private List<EncounterUnlock> _encounterUnlocks;
  private string _rewardOnLost;
  private string _aISwapGemResolver;
  private string _aIPlaneswalkerAbilitiesResolver;
  private string _vanguardAbilityResolver;
  private string _lore;
  private List<string> _localizedParams;
  private List<string> _planeUnlocks;
  private List<string> _tutorialCompletes;
  private bool _forceRedirectToPlaneSelection;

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
  /// Like every setter here, this raises the flag even for null; Write still skips a null Name
  /// because its guard also tests for null.
  /// </summary>
  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
    }
  }

  /// <summary>
  /// Stored by reference, so the PlaneswalkerInfo is shared with whoever assigned it and with any
  /// Clone of this object.
  /// </summary>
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

  public DeckInfo Deck
  {
    get
    {
      return _deck;
    }
    set
    {
      __isset.deck = true;
      this._deck = value;
    }
  }

  public string Environment
  {
    get
    {
      return _environment;
    }
    set
    {
      __isset.environment = true;
      this._environment = value;
    }
  }

  /// <summary>
  /// An assigned Level is always written, including 0 or a negative number; no range is enforced
  /// anywhere in this class.
  /// </summary>
  public int Level
  {
    get
    {
      return _level;
    }
    set
    {
      __isset.level = true;
      this._level = value;
    }
  }

  public bool DefaultUnlocked
  {
    get
    {
      return _defaultUnlocked;
    }
    set
    {
      __isset.defaultUnlocked = true;
      this._defaultUnlocked = value;
    }
  }

  public bool IsTutorial
  {
    get
    {
      return _isTutorial;
    }
    set
    {
      __isset.isTutorial = true;
      this._isTutorial = value;
    }
  }

  public bool SkipResultScreen
  {
    get
    {
      return _skipResultScreen;
    }
    set
    {
      __isset.skipResultScreen = true;
      this._skipResultScreen = value;
    }
  }

  public bool DoNotConsiderPlaneswalker
  {
    get
    {
      return _doNotConsiderPlaneswalker;
    }
    set
    {
      __isset.doNotConsiderPlaneswalker = true;
      this._doNotConsiderPlaneswalker = value;
    }
  }

  /// <summary>
  /// The caller's list is kept, not copied, so adding to it afterwards changes what the next Write
  /// sends.
  /// </summary>
  public List<string> ObjectivesRef
  {
    get
    {
      return _objectivesRef;
    }
    set
    {
      __isset.objectivesRef = true;
      this._objectivesRef = value;
    }
  }

  public List<string> SpecialRulesRef
  {
    get
    {
      return _specialRulesRef;
    }
    set
    {
      __isset.specialRulesRef = true;
      this._specialRulesRef = value;
    }
  }

  public List<string> TutorialEventsRef
  {
    get
    {
      return _tutorialEventsRef;
    }
    set
    {
      __isset.tutorialEventsRef = true;
      this._tutorialEventsRef = value;
    }
  }

  public List<EncounterUnlock> EncounterUnlocks
  {
    get
    {
      return _encounterUnlocks;
    }
    set
    {
      __isset.encounterUnlocks = true;
      this._encounterUnlocks = value;
    }
  }

  public string RewardOnLost
  {
    get
    {
      return _rewardOnLost;
    }
    set
    {
      __isset.rewardOnLost = true;
      this._rewardOnLost = value;
    }
  }

  public string AISwapGemResolver
  {
    get
    {
      return _aISwapGemResolver;
    }
    set
    {
      __isset.aISwapGemResolver = true;
      this._aISwapGemResolver = value;
    }
  }

  public string AIPlaneswalkerAbilitiesResolver
  {
    get
    {
      return _aIPlaneswalkerAbilitiesResolver;
    }
    set
    {
      __isset.aIPlaneswalkerAbilitiesResolver = true;
      this._aIPlaneswalkerAbilitiesResolver = value;
    }
  }

  public string VanguardAbilityResolver
  {
    get
    {
      return _vanguardAbilityResolver;
    }
    set
    {
      __isset.vanguardAbilityResolver = true;
      this._vanguardAbilityResolver = value;
    }
  }

  public string Lore
  {
    get
    {
      return _lore;
    }
    set
    {
      __isset.lore = true;
      this._lore = value;
    }
  }

  public List<string> LocalizedParams
  {
    get
    {
      return _localizedParams;
    }
    set
    {
      __isset.localizedParams = true;
      this._localizedParams = value;
    }
  }

  public List<string> PlaneUnlocks
  {
    get
    {
      return _planeUnlocks;
    }
    set
    {
      __isset.planeUnlocks = true;
      this._planeUnlocks = value;
    }
  }

  public List<string> TutorialCompletes
  {
    get
    {
      return _tutorialCompletes;
    }
    set
    {
      __isset.tutorialCompletes = true;
      this._tutorialCompletes = value;
    }
  }

  public bool ForceRedirectToPlaneSelection
  {
    get
    {
      return _forceRedirectToPlaneSelection;
    }
    set
    {
      __isset.forceRedirectToPlaneSelection = true;
      this._forceRedirectToPlaneSelection = value;
    }
  }


  /// <summary>
  /// Public and kept per field; clearing a flag keeps the value in memory but drops it from Write
  /// and ToString.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool planeswalker;
    public bool deck;
    public bool environment;
    public bool level;
    public bool defaultUnlocked;
    public bool isTutorial;
    public bool skipResultScreen;
    public bool doNotConsiderPlaneswalker;
    public bool objectivesRef;
    public bool specialRulesRef;
    public bool tutorialEventsRef;
    public bool encounterUnlocks;
    public bool rewardOnLost;
    public bool aISwapGemResolver;
    public bool aIPlaneswalkerAbilitiesResolver;
    public bool vanguardAbilityResolver;
    public bool lore;
    public bool localizedParams;
    public bool planeUnlocks;
    public bool tutorialCompletes;
    public bool forceRedirectToPlaneSelection;
  }

  /// <summary>
  /// Everything starts unset, so a fresh instance serializes as an empty struct holding only the
  /// stop marker.
  /// </summary>
  public EncounterData() {
  }

  /// <summary>
  /// Does not reset the object; a field absent from the stream keeps whatever this instance already
  /// held, along with its flag.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // The stop marker ends the loop; the struct end is read after the loop, not here.
      if (field.Type == TType.Stop) { 
        break;
      }
      // Only field.ID picks the case and names are never checked, so field IDs must stay stable
      // for stored data to keep reading into the right properties.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            // A matching ID with the wrong wire type is skipped, and Id keeps its earlier value
            // and flag.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A new PlaneswalkerInfo replaces any previous one, then its own Read consumes the
            // nested struct from the stream.
            Planeswalker = new PlaneswalkerInfo();
            Planeswalker.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            Deck = new DeckInfo();
            Deck.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            Environment = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            // Level is read only when the wire type is I32; any other type under ID 6 is skipped,
            // and Level keeps its earlier value.
            Level = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Bool) {
            DefaultUnlocked = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Bool) {
            IsTutorial = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Bool) {
            SkipResultScreen = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            DoNotConsiderPlaneswalker = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.List) {
            {
              // A repeated ID 11 replaces the list instead of appending to it, so only the last
              // copy in the stream survives.
              ObjectivesRef = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                ObjectivesRef.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.List) {
            {
              SpecialRulesRef = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                SpecialRulesRef.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.List) {
            {
              TutorialEventsRef = new List<string>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                string _elem9 = null;
                _elem9 = iprot.ReadString();
                TutorialEventsRef.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.List) {
            {
              EncounterUnlocks = new List<EncounterUnlock>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                // Each entry is a new EncounterUnlock that reads itself, and the list keeps them
                // in stream order.
                EncounterUnlock _elem12 = null;
                _elem12 = new EncounterUnlock();
                _elem12.Read(iprot);
                EncounterUnlocks.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.String) {
            RewardOnLost = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.String) {
            AISwapGemResolver = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.String) {
            AIPlaneswalkerAbilitiesResolver = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.String) {
            VanguardAbilityResolver = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.String) {
            Lore = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.List) {
            {
              LocalizedParams = new List<string>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                string _elem15 = null;
                _elem15 = iprot.ReadString();
                LocalizedParams.Add(_elem15);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.List) {
            {
              PlaneUnlocks = new List<string>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                string _elem18 = null;
                _elem18 = iprot.ReadString();
                PlaneUnlocks.Add(_elem18);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 22:
          if (field.Type == TType.List) {
            {
              TutorialCompletes = new List<string>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                string _elem21 = null;
                _elem21 = iprot.ReadString();
                TutorialCompletes.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 23:
          if (field.Type == TType.Bool) {
            ForceRedirectToPlaneSelection = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are skipped by wire type, so data with fields this class does not define
        // still reads.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Every field, handled or skipped, is closed before the next header is read.
      iprot.ReadFieldEnd();
    }
    // Matches ReadStructBegin; leaving it out would leave the protocol inside this struct when the
    // caller continues reading.
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields 1 to 23 in order. With forceIsSet true, the || clause passes every guard because
  /// &amp;&amp; binds first, so every field is written regardless of its flag.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EncounterData");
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
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Planeswalker != null && __isset.planeswalker || forceIsSet) {
      field.Name = "planeswalker";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      // Planeswalker writes its own struct body between this field's begin and end markers.
      Planeswalker.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Deck != null && __isset.deck || forceIsSet) {
      field.Name = "deck";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      Deck.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Environment != null && __isset.environment || forceIsSet) {
      field.Name = "environment";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Environment);
      oprot.WriteFieldEnd();
    }
    // Level has no null test and the flag decides; for example, Level assigned 0 goes out as field
    // 6 with value 0, while an unassigned Level is left out.
    if (__isset.level || forceIsSet) {
      field.Name = "level";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Level);
      oprot.WriteFieldEnd();
    }
    if (__isset.defaultUnlocked || forceIsSet) {
      field.Name = "defaultUnlocked";
      field.Type = TType.Bool;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DefaultUnlocked);
      oprot.WriteFieldEnd();
    }
    if (__isset.isTutorial || forceIsSet) {
      field.Name = "isTutorial";
      field.Type = TType.Bool;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IsTutorial);
      oprot.WriteFieldEnd();
    }
    if (__isset.skipResultScreen || forceIsSet) {
      field.Name = "skipResultScreen";
      field.Type = TType.Bool;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(SkipResultScreen);
      oprot.WriteFieldEnd();
    }
    if (__isset.doNotConsiderPlaneswalker || forceIsSet) {
      field.Name = "doNotConsiderPlaneswalker";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DoNotConsiderPlaneswalker);
      oprot.WriteFieldEnd();
    }
    if (ObjectivesRef != null && __isset.objectivesRef || forceIsSet) {
      field.Name = "objectivesRef";
      field.Type = TType.List;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      {
        // The header carries the count taken here; the list must not change during the loop, since
        // enumerating a modified List throws.
        oprot.WriteListBegin(new TList(TType.String, ObjectivesRef.Count));
        foreach (string _iter22 in ObjectivesRef)
        {
          oprot.WriteString(_iter22);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SpecialRulesRef != null && __isset.specialRulesRef || forceIsSet) {
      field.Name = "specialRulesRef";
      field.Type = TType.List;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, SpecialRulesRef.Count));
        foreach (string _iter23 in SpecialRulesRef)
        {
          oprot.WriteString(_iter23);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (TutorialEventsRef != null && __isset.tutorialEventsRef || forceIsSet) {
      field.Name = "tutorialEventsRef";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, TutorialEventsRef.Count));
        foreach (string _iter24 in TutorialEventsRef)
        {
          oprot.WriteString(_iter24);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (EncounterUnlocks != null && __isset.encounterUnlocks || forceIsSet) {
      field.Name = "encounterUnlocks";
      field.Type = TType.List;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      {
        // Unlock entries go out as a list with element type Struct, each writing itself in list
        // order.
        oprot.WriteListBegin(new TList(TType.Struct, EncounterUnlocks.Count));
        foreach (EncounterUnlock _iter25 in EncounterUnlocks)
        {
          _iter25.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (RewardOnLost != null && __isset.rewardOnLost || forceIsSet) {
      field.Name = "rewardOnLost";
      field.Type = TType.String;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RewardOnLost);
      oprot.WriteFieldEnd();
    }
    if (AISwapGemResolver != null && __isset.aISwapGemResolver || forceIsSet) {
      field.Name = "aISwapGemResolver";
      field.Type = TType.String;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AISwapGemResolver);
      oprot.WriteFieldEnd();
    }
    if (AIPlaneswalkerAbilitiesResolver != null && __isset.aIPlaneswalkerAbilitiesResolver || forceIsSet) {
      field.Name = "aIPlaneswalkerAbilitiesResolver";
      field.Type = TType.String;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(AIPlaneswalkerAbilitiesResolver);
      oprot.WriteFieldEnd();
    }
    if (VanguardAbilityResolver != null && __isset.vanguardAbilityResolver || forceIsSet) {
      field.Name = "vanguardAbilityResolver";
      field.Type = TType.String;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(VanguardAbilityResolver);
      oprot.WriteFieldEnd();
    }
    if (Lore != null && __isset.lore || forceIsSet) {
      field.Name = "lore";
      field.Type = TType.String;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Lore);
      oprot.WriteFieldEnd();
    }
    if (LocalizedParams != null && __isset.localizedParams || forceIsSet) {
      field.Name = "localizedParams";
      field.Type = TType.List;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, LocalizedParams.Count));
        foreach (string _iter26 in LocalizedParams)
        {
          oprot.WriteString(_iter26);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (PlaneUnlocks != null && __isset.planeUnlocks || forceIsSet) {
      field.Name = "planeUnlocks";
      field.Type = TType.List;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, PlaneUnlocks.Count));
        foreach (string _iter27 in PlaneUnlocks)
        {
          oprot.WriteString(_iter27);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (TutorialCompletes != null && __isset.tutorialCompletes || forceIsSet) {
      field.Name = "tutorialCompletes";
      field.Type = TType.List;
      field.ID = 22;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, TutorialCompletes.Count));
        foreach (string _iter28 in TutorialCompletes)
        {
          oprot.WriteString(_iter28);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Field 23 is the last ID; a new field needs the next free ID here, a matching case in Read
    // and a flag in Isset.
    if (__isset.forceRedirectToPlaneSelection || forceIsSet) {
      field.Name = "forceRedirectToPlaneSelection";
      field.Type = TType.Bool;
      field.ID = 23;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ForceRedirectToPlaneSelection);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the reader's field loop; WriteStructEnd then closes the struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a one-line description of the fields that are set and non-null, in ID order, without
  /// the forceIsSet override Write has.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      // __first suppresses the separator before the first field shown; for example, with only Name
      // x and Level 3 set, the result is EncounterData(Name: x, Level: 3).
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (Planeswalker != null && __isset.planeswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Planeswalker: ");
      __sb.Append(Planeswalker== null ? "<null>" : Planeswalker.ToString());
    }
    if (Deck != null && __isset.deck) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Deck: ");
      __sb.Append(Deck== null ? "<null>" : Deck.ToString());
    }
    if (Environment != null && __isset.environment) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Environment: ");
      __sb.Append(Environment);
    }
    if (__isset.level) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Level: ");
      // Level and the bool switches print whenever they are flagged, so an assigned 0 or false
      // still appears.
      __sb.Append(Level);
    }
    if (__isset.defaultUnlocked) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DefaultUnlocked: ");
      __sb.Append(DefaultUnlocked);
    }
    if (__isset.isTutorial) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IsTutorial: ");
      __sb.Append(IsTutorial);
    }
    if (__isset.skipResultScreen) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SkipResultScreen: ");
      __sb.Append(SkipResultScreen);
    }
    if (__isset.doNotConsiderPlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DoNotConsiderPlaneswalker: ");
      __sb.Append(DoNotConsiderPlaneswalker);
    }
    if (ObjectivesRef != null && __isset.objectivesRef) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ObjectivesRef: ");
      // Lists print through object.ToString, which shows the list type's name and not its strings.
      __sb.Append(ObjectivesRef);
    }
    if (SpecialRulesRef != null && __isset.specialRulesRef) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SpecialRulesRef: ");
      __sb.Append(SpecialRulesRef);
    }
    if (TutorialEventsRef != null && __isset.tutorialEventsRef) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TutorialEventsRef: ");
      __sb.Append(TutorialEventsRef);
    }
    if (EncounterUnlocks != null && __isset.encounterUnlocks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EncounterUnlocks: ");
      __sb.Append(EncounterUnlocks);
    }
    if (RewardOnLost != null && __isset.rewardOnLost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardOnLost: ");
      __sb.Append(RewardOnLost);
    }
    if (AISwapGemResolver != null && __isset.aISwapGemResolver) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AISwapGemResolver: ");
      __sb.Append(AISwapGemResolver);
    }
    if (AIPlaneswalkerAbilitiesResolver != null && __isset.aIPlaneswalkerAbilitiesResolver) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AIPlaneswalkerAbilitiesResolver: ");
      __sb.Append(AIPlaneswalkerAbilitiesResolver);
    }
    if (VanguardAbilityResolver != null && __isset.vanguardAbilityResolver) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VanguardAbilityResolver: ");
      __sb.Append(VanguardAbilityResolver);
    }
    if (Lore != null && __isset.lore) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Lore: ");
      __sb.Append(Lore);
    }
    if (LocalizedParams != null && __isset.localizedParams) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizedParams: ");
      __sb.Append(LocalizedParams);
    }
    if (PlaneUnlocks != null && __isset.planeUnlocks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlaneUnlocks: ");
      __sb.Append(PlaneUnlocks);
    }
    if (TutorialCompletes != null && __isset.tutorialCompletes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TutorialCompletes: ");
      __sb.Append(TutorialCompletes);
    }
    if (__isset.forceRedirectToPlaneSelection) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ForceRedirectToPlaneSelection: ");
      __sb.Append(ForceRedirectToPlaneSelection);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy: Planeswalker, Deck and every list are shared between the two objects, while
  /// strings, numbers, bools and the __isset flags are copied.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
