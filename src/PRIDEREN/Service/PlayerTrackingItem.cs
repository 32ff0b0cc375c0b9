/*
 * Holds a player's counters, switches and identifiers, and moves them to and from a Thrift
 * protocol stream as a struct of thirty numbered fields. Each property setter stores its value and
 * also raises the matching flag in the public __isset struct. Those flags are the state that
 * decides what Write sends and what ToString prints. Read takes incoming fields until the stop
 * marker and assigns each known one through its property, so every value it reads is also flagged.
 * Write sends the flagged fields in ascending ID order, or all non-null ones when forceIsSet is
 * true, and ends with the stop marker that Read looks for.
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
  /// Marked [Serializable], as is the nested Isset struct, so .NET serialization of an instance
  /// carries the flags along with the values. Implementing TBase lets Thrift code call Read and
  /// Write on it like any other struct.
  /// </summary>
  [Serializable]
  public class PlayerTrackingItem : TBase
  {
    /// <summary>
    /// These backing fields hold the values. Their defaults (0, 0.0, false or null) are also what a
    /// property returns when it was never assigned or read. That is why only the __isset flags, not
    /// these values, tell an unset field from one set to its default.
    /// </summary>
    private int _nbFocusActions;
    private int _nbComboActions;
    private int _nbWeaponFusioned;
    private int _nbWearablesLooted;
    private int _nbRandomEncounters;
    /// <summary>
    /// The only double among the numbers, carried on the wire as field 6 of type Double. If ID 6
    /// arrives with another type, Read skips it.
    /// </summary>
    private double _nbMinPlayed;
    private int _totalSoftCurrencyGained;
    /// <summary>
    /// This and the other string fields (_lastMainEncounterId, _lastEncounterId,
    /// _facebookReminderTime, _lastLocationId) may be null. Write and ToString leave a null string
    /// out even when its flag is raised.
    /// </summary>
    private string _testingCohort;
    private int _nbEncountersCompleted;
    private int _nbEncountersStarted;
    private string _lastMainEncounterId;
    private string _lastEncounterId;
    private bool _acceptedInvitation;
    /// <summary>
    /// A plain int like the other totals. Nothing here checks range, so a value assigned or read
    /// passes through unchanged.
    /// </summary>
    private int _totalIAP;
    private int _totalHardCurrencyPurchased;
    private int _totalSoftCurrencyPurchased;
    private int _nbCharactersLooted;
    private int _nbGachaLoot;
    private int _nbGachaLootSinceLastCharacter;
    private int _nbGiftSent;
    private bool _sfxActivated;
    private bool _musicActivated;
    private bool _rateMePopupShown;
    private string _facebookReminderTime;
    private int _facebookReminderMinutesPlayed;
    private string _lastLocationId;
    private int _nbGachaEpicItemLoot;
    private int _nbGachaCommonItemLoot;
    private int _nbGachaLegendaryLoot;
    /// <summary>
    /// The setter stores whatever list reference it is given. Changes made later through that same
    /// reference show up in the next Write without touching the flag.
    /// </summary>
    private List<string> _iapPurchasedAtLeastOnce;

    /// <summary>
    /// Every property follows one pattern: the getter returns the backing field, and the setter
    /// writes it and raises the matching __isset flag. The flag is raised even when the value
    /// equals the default, so assigning 0 here still makes Write emit field 1 with value 0.
    /// </summary>
    public int NbFocusActions
    {
      get
      {
        return _nbFocusActions;
      }
      set
      {
        // The flag is raised with no check on the value, so no setter in this class rejects or
        // clamps anything it is given.
        __isset.nbFocusActions = true;
        this._nbFocusActions = value;
      }
    }

    public int NbComboActions
    {
      get
      {
        return _nbComboActions;
      }
      set
      {
        __isset.nbComboActions = true;
        this._nbComboActions = value;
      }
    }

    public int NbWeaponFusioned
    {
      get
      {
        return _nbWeaponFusioned;
      }
      set
      {
        __isset.nbWeaponFusioned = true;
        this._nbWeaponFusioned = value;
      }
    }

    public int NbWearablesLooted
    {
      get
      {
        return _nbWearablesLooted;
      }
      set
      {
        __isset.nbWearablesLooted = true;
        this._nbWearablesLooted = value;
      }
    }

    public int NbRandomEncounters
    {
      get
      {
        return _nbRandomEncounters;
      }
      set
      {
        __isset.nbRandomEncounters = true;
        this._nbRandomEncounters = value;
      }
    }

    /// <summary>
    /// Carried as a double on the wire (field 6), so fractional values survive a Write followed by
    /// a Read.
    /// </summary>
    public double NbMinPlayed
    {
      get
      {
        return _nbMinPlayed;
      }
      set
      {
        __isset.nbMinPlayed = true;
        this._nbMinPlayed = value;
      }
    }

    public int TotalSoftCurrencyGained
    {
      get
      {
        return _totalSoftCurrencyGained;
      }
      set
      {
        __isset.totalSoftCurrencyGained = true;
        this._totalSoftCurrencyGained = value;
      }
    }

    /// <summary>
    /// Assigning null still raises the flag. The null checks in Write and ToString then keep the
    /// field out, so on output a flagged null string behaves like an unset one.
    /// </summary>
    public string TestingCohort
    {
      get
      {
        return _testingCohort;
      }
      set
      {
        __isset.testingCohort = true;
        this._testingCohort = value;
      }
    }

    public int NbEncountersCompleted
    {
      get
      {
        return _nbEncountersCompleted;
      }
      set
      {
        __isset.nbEncountersCompleted = true;
        this._nbEncountersCompleted = value;
      }
    }

    public int NbEncountersStarted
    {
      get
      {
        return _nbEncountersStarted;
      }
      set
      {
        __isset.nbEncountersStarted = true;
        this._nbEncountersStarted = value;
      }
    }

    public string LastMainEncounterId
    {
      get
      {
        return _lastMainEncounterId;
      }
      set
      {
        __isset.lastMainEncounterId = true;
        this._lastMainEncounterId = value;
      }
    }

    public string LastEncounterId
    {
      get
      {
        return _lastEncounterId;
      }
      set
      {
        __isset.lastEncounterId = true;
        this._lastEncounterId = value;
      }
    }

    /// <summary>
    /// Like the other bool properties, assigning false marks the field set, so false is written
    /// explicitly rather than left out.
    /// </summary>
    public bool AcceptedInvitation
    {
      get
      {
        return _acceptedInvitation;
      }
      set
      {
        __isset.acceptedInvitation = true;
        this._acceptedInvitation = value;
      }
    }

    public int TotalIAP
    {
      get
      {
        return _totalIAP;
      }
      set
      {
        __isset.totalIAP = true;
        this._totalIAP = value;
      }
    }

    public int TotalHardCurrencyPurchased
    {
      get
      {
        return _totalHardCurrencyPurchased;
      }
      set
      {
        __isset.totalHardCurrencyPurchased = true;
        this._totalHardCurrencyPurchased = value;
      }
    }

    public int TotalSoftCurrencyPurchased
    {
      get
      {
        return _totalSoftCurrencyPurchased;
      }
      set
      {
        __isset.totalSoftCurrencyPurchased = true;
        this._totalSoftCurrencyPurchased = value;
      }
    }

    public int NbCharactersLooted
    {
      get
      {
        return _nbCharactersLooted;
      }
      set
      {
        __isset.nbCharactersLooted = true;
        this._nbCharactersLooted = value;
      }
    }

    public int NbGachaLoot
    {
      get
      {
        return _nbGachaLoot;
      }
      set
      {
        __isset.nbGachaLoot = true;
        this._nbGachaLoot = value;
      }
    }

    /// <summary>
    /// Stored and flagged like every other counter; nothing in this class ties it to NbGachaLoot or
    /// NbCharactersLooted, so keeping them consistent is up to callers.
    /// </summary>
    public int NbGachaLootSinceLastCharacter
    {
      get
      {
        return _nbGachaLootSinceLastCharacter;
      }
      set
      {
        __isset.nbGachaLootSinceLastCharacter = true;
        this._nbGachaLootSinceLastCharacter = value;
      }
    }

    public int NbGiftSent
    {
      get
      {
        return _nbGiftSent;
      }
      set
      {
        __isset.nbGiftSent = true;
        this._nbGiftSent = value;
      }
    }

    public bool SfxActivated
    {
      get
      {
        return _sfxActivated;
      }
      set
      {
        __isset.sfxActivated = true;
        this._sfxActivated = value;
      }
    }

    public bool MusicActivated
    {
      get
      {
        return _musicActivated;
      }
      set
      {
        __isset.musicActivated = true;
        this._musicActivated = value;
      }
    }

    public bool RateMePopupShown
    {
      get
      {
        return _rateMePopupShown;
      }
      set
      {
        __isset.rateMePopupShown = true;
        this._rateMePopupShown = value;
      }
    }

    /// <summary>
    /// Kept as a string. This class neither parses nor validates its contents; it only stores,
    /// sends and prints them.
    /// </summary>
    public string FacebookReminderTime
    {
      get
      {
        return _facebookReminderTime;
      }
      set
      {
        __isset.facebookReminderTime = true;
        this._facebookReminderTime = value;
      }
    }

    public int FacebookReminderMinutesPlayed
    {
      get
      {
        return _facebookReminderMinutesPlayed;
      }
      set
      {
        __isset.facebookReminderMinutesPlayed = true;
        this._facebookReminderMinutesPlayed = value;
      }
    }

    public string LastLocationId
    {
      get
      {
        return _lastLocationId;
      }
      set
      {
        __isset.lastLocationId = true;
        this._lastLocationId = value;
      }
    }

    public int NbGachaEpicItemLoot
    {
      get
      {
        return _nbGachaEpicItemLoot;
      }
      set
      {
        __isset.nbGachaEpicItemLoot = true;
        this._nbGachaEpicItemLoot = value;
      }
    }

    public int NbGachaCommonItemLoot
    {
      get
      {
        return _nbGachaCommonItemLoot;
      }
      set
      {
        __isset.nbGachaCommonItemLoot = true;
        this._nbGachaCommonItemLoot = value;
      }
    }

    public int NbGachaLegendaryLoot
    {
      get
      {
        return _nbGachaLegendaryLoot;
      }
      set
      {
        __isset.nbGachaLegendaryLoot = true;
        this._nbGachaLegendaryLoot = value;
      }
    }

    /// <summary>
    /// Replacing the list raises the flag. Adding to the returned list does not change the flag, so
    /// an edit only reaches Write if the field was already flagged or forceIsSet is used.
    /// </summary>
    public List<string> IapPurchasedAtLeastOnce
    {
      get
      {
        return _iapPurchasedAtLeastOnce;
      }
      set
      {
        __isset.iapPurchasedAtLeastOnce = true;
        this._iapPurchasedAtLeastOnce = value;
      }
    }


    /// <summary>
    /// This is a public mutable field, not a property. Setters and callers assign its members in
    /// place (for example __isset.nbGiftSent = true). Because Isset is a struct, that only works on
    /// a field; through a property getter the assignment would target a copy and fail to compile.
    /// </summary>
    public Isset __isset;
    /// <summary>
    /// One flag per data field, named after its backing field. Every flag starts false in a new
    /// instance because struct bool fields default to false. Nothing in this class ever clears a
    /// flag, so only a direct assignment to __isset can unmark a field.
    /// </summary>
    [Serializable]
    public struct Isset
    {
      public bool nbFocusActions;
      public bool nbComboActions;
      public bool nbWeaponFusioned;
      public bool nbWearablesLooted;
      public bool nbRandomEncounters;
      public bool nbMinPlayed;
      public bool totalSoftCurrencyGained;
      public bool testingCohort;
      public bool nbEncountersCompleted;
      public bool nbEncountersStarted;
      public bool lastMainEncounterId;
      public bool lastEncounterId;
      public bool acceptedInvitation;
      public bool totalIAP;
      public bool totalHardCurrencyPurchased;
      public bool totalSoftCurrencyPurchased;
      public bool nbCharactersLooted;
      public bool nbGachaLoot;
      public bool nbGachaLootSinceLastCharacter;
      public bool nbGiftSent;
      public bool sfxActivated;
      public bool musicActivated;
      public bool rateMePopupShown;
      public bool facebookReminderTime;
      public bool facebookReminderMinutesPlayed;
      public bool lastLocationId;
      public bool nbGachaEpicItemLoot;
      public bool nbGachaCommonItemLoot;
      public bool nbGachaLegendaryLoot;
      public bool iapPurchasedAtLeastOnce;
    }

    /// <summary>
    /// Leaves every value at its default and every flag false. Write with forceIsSet false on a
    /// fresh instance therefore emits only the stop marker.
    /// </summary>
    public PlayerTrackingItem()
    {
    }

    /// <summary>
    /// Fills this instance from iprot, assigning through the properties so each value received also
    /// raises its flag. Nothing is reset first, so fields absent from the stream keep their current
    /// values and flags. Reading into a reused instance therefore merges with what it already held.
    /// </summary>
    public void Read(TProtocol iprot)
    {
      TField field;
      // ReadStructBegin and ReadStructEnd bracket the field loop so the protocol's nesting stays
      // balanced; the struct name, if the protocol carries one, is not checked.
      iprot.ReadStructBegin();
      while (true)
      {
        // Each pass reads one field header. The loop ends only on the Stop type, which Write sends
        // last.
        field = iprot.ReadFieldBegin();
        if (field.Type == TType.Stop)
        { 
          break;
        }
        // Dispatch uses the numeric ID only, so the IDs here must match those in Write. Field
        // names in the stream play no part in reading.
        switch (field.ID)
        {
          case 1:
            // The wire type must match as well. If ID 1 arrives with another type, Skip consumes
            // that value and NbFocusActions keeps its value and flag. If an ID repeats, the later
            // value overwrites the earlier.
            if (field.Type == TType.I32) {
              NbFocusActions = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              NbComboActions = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              NbWeaponFusioned = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              NbWearablesLooted = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              NbRandomEncounters = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            // Example: ID 6 sent as I32 goes to the else branch, so NbMinPlayed stays at its
            // previous value (0.0 on a fresh instance) and __isset.nbMinPlayed stays false.
            if (field.Type == TType.Double) {
              NbMinPlayed = iprot.ReadDouble();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              TotalSoftCurrencyGained = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            // An empty string is assigned and flagged like any other. It differs from an absent
            // field, which leaves the flag untouched.
            if (field.Type == TType.String) {
              TestingCohort = iprot.ReadString();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.I32) {
              NbEncountersCompleted = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.I32) {
              NbEncountersStarted = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.String) {
              LastMainEncounterId = iprot.ReadString();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.String) {
              LastEncounterId = iprot.ReadString();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            // Bool fields take the same type check; any other wire type is skipped, leaving
            // AcceptedInvitation as it was.
            if (field.Type == TType.Bool) {
              AcceptedInvitation = iprot.ReadBool();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.I32) {
              TotalIAP = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              TotalHardCurrencyPurchased = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.I32) {
              TotalSoftCurrencyPurchased = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.I32) {
              NbCharactersLooted = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.I32) {
              NbGachaLoot = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.I32) {
              NbGachaLootSinceLastCharacter = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.I32) {
              NbGiftSent = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Bool) {
              SfxActivated = iprot.ReadBool();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Bool) {
              MusicActivated = iprot.ReadBool();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.Bool) {
              RateMePopupShown = iprot.ReadBool();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.String) {
              FacebookReminderTime = iprot.ReadString();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.I32) {
              FacebookReminderMinutesPlayed = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.String) {
              LastLocationId = iprot.ReadString();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.I32) {
              NbGachaEpicItemLoot = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.I32) {
              NbGachaCommonItemLoot = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.I32) {
              NbGachaLegendaryLoot = iprot.ReadI32();
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.List) {
              {
                // A new list is created before any element is read. A second occurrence of ID 30
                // therefore replaces the earlier entries instead of adding to them. The setter
                // flags the field even if the list ends up empty.
                IapPurchasedAtLeastOnce = new List<string>();
                // The list header supplies the element count. Its element type is not compared
                // with String, and every element is read with ReadString.
                TList _list62 = iprot.ReadListBegin();
                // Example: a header with Count 3 runs this loop three times and yields three
                // entries in stream order. Count 0 leaves an empty but flagged list.
                for( int _i63 = 0; _i63 < _list62.Count; ++_i63)
                {
                  string _elem64;
                  _elem64 = iprot.ReadString();
                  IapPurchasedAtLeastOnce.Add(_elem64);
                }
                // ReadListEnd follows the last element so the list's nesting is closed before
                // ReadFieldEnd.
                iprot.ReadListEnd();
              }
            }
            else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // IDs outside 1 to 30 are skipped by their wire type. A stream with extra fields still
          // reads, with those fields dropped.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Called after every field, including skipped ones, to pair with ReadFieldBegin.
        iprot.ReadFieldEnd();
      }
      // Reached only after the Stop field. A stream that ends without one leaves the loop to
      // whatever the protocol does on exhausted input.
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Sends the fields in ascending ID order between struct begin and the stop marker. With
    /// forceIsSet true, every value-typed field is written whatever its flag says, plus each
    /// reference field that is not null. On a fresh instance that is 24 of the 30 fields, because
    /// the five strings and the list are null.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      // The struct name goes to the protocol, but Read matches on field IDs and types, not names.
      TStruct struc = new TStruct("PlayerTrackingItem");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Each block sets Name, Type and ID before
      // WriteFieldBegin, so a new block must set all three or it would carry over the previous
      // field's values.
      TField field = new TField();
      // Example: with only NbGiftSent = 3 assigned, every condition except ID 20's is false, and
      // the output is one I32 field with ID 20, value 3, then the stop marker.
      if (__isset.nbFocusActions || forceIsSet) {
        field.Name = "nbFocusActions";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbFocusActions);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbComboActions || forceIsSet) {
        field.Name = "nbComboActions";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbComboActions);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbWeaponFusioned || forceIsSet) {
        field.Name = "nbWeaponFusioned";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbWeaponFusioned);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbWearablesLooted || forceIsSet) {
        field.Name = "nbWearablesLooted";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbWearablesLooted);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbRandomEncounters || forceIsSet) {
        field.Name = "nbRandomEncounters";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbRandomEncounters);
        oprot.WriteFieldEnd();
      }
      // The only Double-typed field. The type written here must stay in step with the TType.Double
      // check in Read, or the value would be skipped on the other end.
      if (__isset.nbMinPlayed || forceIsSet) {
        field.Name = "nbMinPlayed";
        field.Type = TType.Double;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(NbMinPlayed);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalSoftCurrencyGained || forceIsSet) {
        field.Name = "totalSoftCurrencyGained";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalSoftCurrencyGained);
        oprot.WriteFieldEnd();
      }
      // Reference fields need a non-null value and also a raised flag or forceIsSet. A null value
      // is never written, even when forced.
      if (TestingCohort != null && (__isset.testingCohort || forceIsSet)) {
        field.Name = "testingCohort";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(TestingCohort);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbEncountersCompleted || forceIsSet) {
        field.Name = "nbEncountersCompleted";
        field.Type = TType.I32;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbEncountersCompleted);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbEncountersStarted || forceIsSet) {
        field.Name = "nbEncountersStarted";
        field.Type = TType.I32;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbEncountersStarted);
        oprot.WriteFieldEnd();
      }
      if (LastMainEncounterId != null && (__isset.lastMainEncounterId || forceIsSet)) {
        field.Name = "lastMainEncounterId";
        field.Type = TType.String;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LastMainEncounterId);
        oprot.WriteFieldEnd();
      }
      if (LastEncounterId != null && (__isset.lastEncounterId || forceIsSet)) {
        field.Name = "lastEncounterId";
        field.Type = TType.String;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LastEncounterId);
        oprot.WriteFieldEnd();
      }
      // Bools are written as they stand, so a flagged false goes out as an explicit field 13 with
      // value false.
      if (__isset.acceptedInvitation || forceIsSet) {
        field.Name = "acceptedInvitation";
        field.Type = TType.Bool;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(AcceptedInvitation);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalIAP || forceIsSet) {
        field.Name = "totalIAP";
        field.Type = TType.I32;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalIAP);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalHardCurrencyPurchased || forceIsSet) {
        field.Name = "totalHardCurrencyPurchased";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalHardCurrencyPurchased);
        oprot.WriteFieldEnd();
      }
      if (__isset.totalSoftCurrencyPurchased || forceIsSet) {
        field.Name = "totalSoftCurrencyPurchased";
        field.Type = TType.I32;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(TotalSoftCurrencyPurchased);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbCharactersLooted || forceIsSet) {
        field.Name = "nbCharactersLooted";
        field.Type = TType.I32;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbCharactersLooted);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGachaLoot || forceIsSet) {
        field.Name = "nbGachaLoot";
        field.Type = TType.I32;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGachaLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGachaLootSinceLastCharacter || forceIsSet) {
        field.Name = "nbGachaLootSinceLastCharacter";
        field.Type = TType.I32;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGachaLootSinceLastCharacter);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGiftSent || forceIsSet) {
        field.Name = "nbGiftSent";
        field.Type = TType.I32;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGiftSent);
        oprot.WriteFieldEnd();
      }
      if (__isset.sfxActivated || forceIsSet) {
        field.Name = "sfxActivated";
        field.Type = TType.Bool;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(SfxActivated);
        oprot.WriteFieldEnd();
      }
      if (__isset.musicActivated || forceIsSet) {
        field.Name = "musicActivated";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(MusicActivated);
        oprot.WriteFieldEnd();
      }
      if (__isset.rateMePopupShown || forceIsSet) {
        field.Name = "rateMePopupShown";
        field.Type = TType.Bool;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(RateMePopupShown);
        oprot.WriteFieldEnd();
      }
      // Uses the same null-and-flag rule as the other strings; an empty string still passes and is
      // written.
      if (FacebookReminderTime != null && (__isset.facebookReminderTime || forceIsSet)) {
        field.Name = "facebookReminderTime";
        field.Type = TType.String;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(FacebookReminderTime);
        oprot.WriteFieldEnd();
      }
      if (__isset.facebookReminderMinutesPlayed || forceIsSet) {
        field.Name = "facebookReminderMinutesPlayed";
        field.Type = TType.I32;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(FacebookReminderMinutesPlayed);
        oprot.WriteFieldEnd();
      }
      if (LastLocationId != null && (__isset.lastLocationId || forceIsSet)) {
        field.Name = "lastLocationId";
        field.Type = TType.String;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LastLocationId);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGachaEpicItemLoot || forceIsSet) {
        field.Name = "nbGachaEpicItemLoot";
        field.Type = TType.I32;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGachaEpicItemLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGachaCommonItemLoot || forceIsSet) {
        field.Name = "nbGachaCommonItemLoot";
        field.Type = TType.I32;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGachaCommonItemLoot);
        oprot.WriteFieldEnd();
      }
      if (__isset.nbGachaLegendaryLoot || forceIsSet) {
        field.Name = "nbGachaLegendaryLoot";
        field.Type = TType.I32;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbGachaLegendaryLoot);
        oprot.WriteFieldEnd();
      }
      // The list is written only when non-null; an empty list still counts and is sent.
      if (IapPurchasedAtLeastOnce != null && (__isset.iapPurchasedAtLeastOnce || forceIsSet)) {
        field.Name = "iapPurchasedAtLeastOnce";
        field.Type = TType.List;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        {
          // The header declares String elements and the current Count, then the entries follow in
          // list order. An empty list writes a header with count 0, which Read turns into an
          // empty, flagged list.
          oprot.WriteListBegin(new TList(TType.String, IapPurchasedAtLeastOnce.Count));
          foreach (string _iter65 in IapPurchasedAtLeastOnce)
          {
            oprot.WriteString(_iter65);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The stop marker ends the field sequence; Read's loop exits only when it sees it.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a one-line text of the flagged fields only, in ID order, as Name: value pairs. There
    /// is no force option here, so an instance with no flags raised gives PlayerTrackingItem().
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("PlayerTrackingItem(");
      // __first suppresses the comma before the first printed field, and each block clears it
      // after printing. Example: NbGiftSent = 3 and SfxActivated = true give
      // PlayerTrackingItem(NbGiftSent: 3, SfxActivated: True).
      bool __first = true;
      if (__isset.nbFocusActions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbFocusActions: ");
        __sb.Append(NbFocusActions);
      }
      if (__isset.nbComboActions) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbComboActions: ");
        __sb.Append(NbComboActions);
      }
      if (__isset.nbWeaponFusioned) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbWeaponFusioned: ");
        __sb.Append(NbWeaponFusioned);
      }
      if (__isset.nbWearablesLooted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbWearablesLooted: ");
        __sb.Append(NbWearablesLooted);
      }
      if (__isset.nbRandomEncounters) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbRandomEncounters: ");
        __sb.Append(NbRandomEncounters);
      }
      if (__isset.nbMinPlayed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbMinPlayed: ");
        // StringBuilder.Append(double) formats with the current culture, so the decimal separator
        // in this part of the text can differ between machines.
        __sb.Append(NbMinPlayed);
      }
      if (__isset.totalSoftCurrencyGained) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TotalSoftCurrencyGained: ");
        __sb.Append(TotalSoftCurrencyGained);
      }
      // Strings use the same null-and-flag rule as Write, so a flagged null string is left out
      // here too.
      if (TestingCohort != null && __isset.testingCohort) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TestingCohort: ");
        __sb.Append(TestingCohort);
      }
      if (__isset.nbEncountersCompleted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbEncountersCompleted: ");
        __sb.Append(NbEncountersCompleted);
      }
      if (__isset.nbEncountersStarted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbEncountersStarted: ");
        __sb.Append(NbEncountersStarted);
      }
      if (LastMainEncounterId != null && __isset.lastMainEncounterId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastMainEncounterId: ");
        __sb.Append(LastMainEncounterId);
      }
      if (LastEncounterId != null && __isset.lastEncounterId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastEncounterId: ");
        __sb.Append(LastEncounterId);
      }
      if (__isset.acceptedInvitation) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("AcceptedInvitation: ");
        // Bool values print through StringBuilder.Append(bool) as True or False.
        __sb.Append(AcceptedInvitation);
      }
      if (__isset.totalIAP) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TotalIAP: ");
        __sb.Append(TotalIAP);
      }
      if (__isset.totalHardCurrencyPurchased) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TotalHardCurrencyPurchased: ");
        __sb.Append(TotalHardCurrencyPurchased);
      }
      if (__isset.totalSoftCurrencyPurchased) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TotalSoftCurrencyPurchased: ");
        __sb.Append(TotalSoftCurrencyPurchased);
      }
      if (__isset.nbCharactersLooted) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbCharactersLooted: ");
        __sb.Append(NbCharactersLooted);
      }
      if (__isset.nbGachaLoot) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGachaLoot: ");
        __sb.Append(NbGachaLoot);
      }
      if (__isset.nbGachaLootSinceLastCharacter) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGachaLootSinceLastCharacter: ");
        __sb.Append(NbGachaLootSinceLastCharacter);
      }
      if (__isset.nbGiftSent) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGiftSent: ");
        __sb.Append(NbGiftSent);
      }
      if (__isset.sfxActivated) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SfxActivated: ");
        __sb.Append(SfxActivated);
      }
      if (__isset.musicActivated) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MusicActivated: ");
        __sb.Append(MusicActivated);
      }
      if (__isset.rateMePopupShown) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RateMePopupShown: ");
        __sb.Append(RateMePopupShown);
      }
      if (FacebookReminderTime != null && __isset.facebookReminderTime) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookReminderTime: ");
        __sb.Append(FacebookReminderTime);
      }
      if (__isset.facebookReminderMinutesPlayed) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FacebookReminderMinutesPlayed: ");
        __sb.Append(FacebookReminderMinutesPlayed);
      }
      if (LastLocationId != null && __isset.lastLocationId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LastLocationId: ");
        __sb.Append(LastLocationId);
      }
      if (__isset.nbGachaEpicItemLoot) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGachaEpicItemLoot: ");
        __sb.Append(NbGachaEpicItemLoot);
      }
      if (__isset.nbGachaCommonItemLoot) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGachaCommonItemLoot: ");
        __sb.Append(NbGachaCommonItemLoot);
      }
      if (__isset.nbGachaLegendaryLoot) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbGachaLegendaryLoot: ");
        __sb.Append(NbGachaLegendaryLoot);
      }
      // Like the strings, a null list is left out even when flagged.
      if (IapPurchasedAtLeastOnce != null && __isset.iapPurchasedAtLeastOnce) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IapPurchasedAtLeastOnce: ");
        __sb.Append(IapPurchasedAtLeastOnce);
      }
      // The closing parenthesis is always appended, so the text is balanced even when no field is
      // printed.
      __sb.Append(")");
      return __sb.ToString();
    }

  }

}
