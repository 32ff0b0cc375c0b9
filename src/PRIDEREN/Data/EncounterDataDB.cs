/*
 * Holds seven lists of encounter-related records and moves them to and from a Thrift protocol
 * stream. Each property setter stores its list and also raises the matching flag in __isset. Write
 * and ToString check those flags, so a list only appears in output after it was assigned through
 * its property or filled by Read. Read matches incoming fields by numeric ID and builds each list
 * by calling Read on a fresh element, while Write emits the same IDs 1 to 7 through each element's
 * own Write. The ID-to-list mapping must stay identical in both methods, or data serialized
 * earlier will land in the wrong list.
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
/// Implementing TBase lets this record be nested inside other Thrift structs; [Serializable] also
/// serializes the private lists together with the __isset flags.
/// </summary>
[Serializable]
public class EncounterDataDB : StaticDB, TBase
{
  /// <summary>
  /// These backing fields are normally changed only through the properties. Writing to one directly
  /// leaves its __isset flag false, and Write and ToString then skip that list.
  /// </summary>
  private List<Entity> _entities;
  private List<EncounterData> _encounters;
  private List<ObjectiveData> _encounterObjectives;
  private List<RewardData> _rewards;
  private List<RewardsData> _encounterRewards;
  private List<EncounterSpecialRuleData> _specialRules;
  private List<EncounterTutorialEventData> _tutorialEvents;

  /// <summary>
  /// Assigning null still sets the flag, but Write and ToString also test for null, so a null list
  /// is treated as absent unless forceIsSet is used.
  /// </summary>
  public List<Entity> Entities
  {
    get
    {
      return _entities;
    }
    set
    {
      __isset.entities = true;
      this._entities = value;
    }
  }

  public List<EncounterData> Encounters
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

  public List<ObjectiveData> EncounterObjectives
  {
    get
    {
      return _encounterObjectives;
    }
    set
    {
      __isset.encounterObjectives = true;
      this._encounterObjectives = value;
    }
  }

  public List<RewardData> Rewards
  {
    get
    {
      return _rewards;
    }
    set
    {
      __isset.rewards = true;
      this._rewards = value;
    }
  }

  public List<RewardsData> EncounterRewards
  {
    get
    {
      return _encounterRewards;
    }
    set
    {
      __isset.encounterRewards = true;
      this._encounterRewards = value;
    }
  }

  public List<EncounterSpecialRuleData> SpecialRules
  {
    get
    {
      return _specialRules;
    }
    set
    {
      __isset.specialRules = true;
      this._specialRules = value;
    }
  }

  public List<EncounterTutorialEventData> TutorialEvents
  {
    get
    {
      return _tutorialEvents;
    }
    set
    {
      __isset.tutorialEvents = true;
      this._tutorialEvents = value;
    }
  }


  /// <summary>
  /// This field is public and mutable, so clearing a flag hides the list from Write and ToString
  /// without discarding the list. A new instance starts with every flag false.
  /// </summary>
  public Isset __isset;
  /// <summary>
  /// Isset is a struct, so copying __isset into a local gives an independent copy, and changes to
  /// that copy do not affect this instance.
  /// </summary>
  [Serializable]
  public struct Isset {
    public bool entities;
    public bool encounters;
    public bool encounterObjectives;
    public bool rewards;
    public bool encounterRewards;
    public bool specialRules;
    public bool tutorialEvents;
  }

  public EncounterDataDB() {
  }

  /// <summary>
  /// Fills the lists from iprot until the Stop marker. Only lists present in the input are
  /// replaced. A list absent from the stream keeps the value and flag the instance already had, so
  /// a second Read on the same instance can mix old and new data.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // Stop marks the end of this struct's fields and carries no usable ID, so it is tested
      // before the switch.
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          // Both the ID and the wire type must match. A field with ID 1 but a non-list type is
          // skipped rather than misread, which keeps the stream position correct.
          if (field.Type == TType.List) {
            {
              // A new list is created each time the ID occurs, so if ID 1 appears twice only the
              // last list survives. Going through the property sets __isset.entities, even when
              // the list is empty (count 0).
              Entities = new List<Entity>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header. Each element consumes its own bytes
              // through Entity.Read, so the loop must run exactly Count times to leave the stream
              // at ReadListEnd.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Entity _elem3 = null;
                _elem3 = new Entity();
                _elem3.Read(iprot);
                Entities.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              Encounters = new List<EncounterData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                EncounterData _elem6 = null;
                _elem6 = new EncounterData();
                _elem6.Read(iprot);
                Encounters.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              EncounterObjectives = new List<ObjectiveData>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                ObjectiveData _elem9 = null;
                _elem9 = new ObjectiveData();
                _elem9.Read(iprot);
                EncounterObjectives.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              Rewards = new List<RewardData>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                RewardData _elem12 = null;
                _elem12 = new RewardData();
                _elem12.Read(iprot);
                Rewards.Add(_elem12);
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
              EncounterRewards = new List<RewardsData>();
              TList _list13 = iprot.ReadListBegin();
              for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
              {
                RewardsData _elem15 = null;
                _elem15 = new RewardsData();
                _elem15.Read(iprot);
                EncounterRewards.Add(_elem15);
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
              SpecialRules = new List<EncounterSpecialRuleData>();
              TList _list16 = iprot.ReadListBegin();
              for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
              {
                EncounterSpecialRuleData _elem18 = null;
                _elem18 = new EncounterSpecialRuleData();
                _elem18.Read(iprot);
                SpecialRules.Add(_elem18);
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
              TutorialEvents = new List<EncounterTutorialEventData>();
              TList _list19 = iprot.ReadListBegin();
              for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
              {
                EncounterTutorialEventData _elem21 = null;
                _elem21 = new EncounterTutorialEventData();
                _elem21.Read(iprot);
                TutorialEvents.Add(_elem21);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown field IDs, such as an 8 from a sender with more fields, are skipped whole so the
        // remaining fields still parse.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes only the lists that are both non-null and flagged; passing forceIsSet as true bypasses
  /// both tests for every list. Fields go out in ID order 1 to 7 and end with a Stop marker, which
  /// tells the reader where the struct ends.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("EncounterDataDB");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused for every field. Name, Type and ID are all reassigned before
    // each WriteFieldBegin, so nothing carries over from the previous field.
    TField field = new TField();
    // This parses as (Entities != null && __isset.entities) || forceIsSet, because && binds
    // tighter than ||.
    if (Entities != null && __isset.entities || forceIsSet) {
      field.Name = "entities";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header records element type Struct and the current Count, and that count must match
        // the number of elements written. Changing Entities during the foreach below would throw.
        oprot.WriteListBegin(new TList(TType.Struct, Entities.Count));
        foreach (Entity _iter22 in Entities)
        {
          _iter22.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Encounters != null && __isset.encounters || forceIsSet) {
      field.Name = "encounters";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Encounters.Count));
        foreach (EncounterData _iter23 in Encounters)
        {
          _iter23.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (EncounterObjectives != null && __isset.encounterObjectives || forceIsSet) {
      field.Name = "encounterObjectives";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, EncounterObjectives.Count));
        foreach (ObjectiveData _iter24 in EncounterObjectives)
        {
          _iter24.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Rewards != null && __isset.rewards || forceIsSet) {
      field.Name = "rewards";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Rewards.Count));
        foreach (RewardData _iter25 in Rewards)
        {
          _iter25.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (EncounterRewards != null && __isset.encounterRewards || forceIsSet) {
      field.Name = "encounterRewards";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, EncounterRewards.Count));
        foreach (RewardsData _iter26 in EncounterRewards)
        {
          _iter26.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SpecialRules != null && __isset.specialRules || forceIsSet) {
      field.Name = "specialRules";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, SpecialRules.Count));
        foreach (EncounterSpecialRuleData _iter27 in SpecialRules)
        {
          _iter27.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (TutorialEvents != null && __isset.tutorialEvents || forceIsSet) {
      field.Name = "tutorialEvents";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, TutorialEvents.Count));
        foreach (EncounterTutorialEventData _iter28 in TutorialEvents)
        {
          _iter28.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Includes only the fields that Write would emit without forceIsSet, in the same order.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("EncounterDataDB(");
    // __first suppresses the leading separator. With only Encounters and Rewards set, the result
    // is "EncounterDataDB(Encounters: ..., Rewards: ...)"; with nothing set, it is
    // "EncounterDataDB()".
    bool __first = true;
    if (Entities != null && __isset.entities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Entities: ");
      // StringBuilder.Append(object) calls the list's own ToString, which gives its type name, so
      // element contents do not appear in this text.
      __sb.Append(Entities);
    }
    if (Encounters != null && __isset.encounters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Encounters: ");
      __sb.Append(Encounters);
    }
    if (EncounterObjectives != null && __isset.encounterObjectives) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EncounterObjectives: ");
      __sb.Append(EncounterObjectives);
    }
    if (Rewards != null && __isset.rewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rewards: ");
      __sb.Append(Rewards);
    }
    if (EncounterRewards != null && __isset.encounterRewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EncounterRewards: ");
      __sb.Append(EncounterRewards);
    }
    if (SpecialRules != null && __isset.specialRules) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SpecialRules: ");
      __sb.Append(SpecialRules);
    }
    if (TutorialEvents != null && __isset.tutorialEvents) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TutorialEvents: ");
      __sb.Append(TutorialEvents);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
