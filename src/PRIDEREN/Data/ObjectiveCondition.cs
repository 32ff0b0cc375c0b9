/*
 * Carries an id, an ObjectiveType and optional criteria, all moved over a Thrift protocol. The
 * criteria are ComparisonValue structs, lists of ids and enums, an EvergreenType and a nested
 * EventTeamResultData. Every setter raises its flag in __isset, and Write emits flagged fields,
 * reference fields only when they are also non-null. Read builds nested structs and lists and
 * assigns them through the setters. The nested ComparisonValue and EventTeamResultData objects
 * read and write themselves; this class only frames them as Struct fields.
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
public class ObjectiveCondition : TBase
{
  private string _id;
  private ObjectiveType _objectiveType;
  /// <summary>
  /// Five ComparisonValue fields share one type but are independent. They are Value, BasePower,
  /// BaseToughness, BaseShield and ConvertedCost, each with its own flag and with field IDs 3, 9,
  /// 10, 11 and 12.
  /// </summary>
  private ComparisonValue _value;
  private List<string> _entityIds;
  private List<CardSubType> _subTypes;
  private EvergreenType _evergreenVar;
  private List<DeckType> _deckTypes;
  private EventTeamResultData _eventTeamResult;
  private ComparisonValue _basePower;
  private ComparisonValue _baseToughness;
  private ComparisonValue _baseShield;
  private ComparisonValue _convertedCost;
  private List<CardType> _types;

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

  public ObjectiveType ObjectiveType
  {
    get
    {
      return _objectiveType;
    }
    set
    {
      __isset.objectiveType = true;
      this._objectiveType = value;
    }
  }

  public ComparisonValue Value
  {
    get
    {
      return _value;
    }
    set
    {
      __isset.@value = true;
      this._value = value;
    }
  }

  /// <summary>
  /// The getter returns the stored list itself, so items added through it change what Write sends.
  /// Only assignment sets the flag; mutating the list does not.
  /// </summary>
  public List<string> EntityIds
  {
    get
    {
      return _entityIds;
    }
    set
    {
      __isset.entityIds = true;
      this._entityIds = value;
    }
  }

  public List<CardSubType> SubTypes
  {
    get
    {
      return _subTypes;
    }
    set
    {
      __isset.subTypes = true;
      this._subTypes = value;
    }
  }

  public EvergreenType EvergreenVar
  {
    get
    {
      return _evergreenVar;
    }
    set
    {
      __isset.evergreenVar = true;
      this._evergreenVar = value;
    }
  }

  public List<DeckType> DeckTypes
  {
    get
    {
      return _deckTypes;
    }
    set
    {
      __isset.deckTypes = true;
      this._deckTypes = value;
    }
  }

  public EventTeamResultData EventTeamResult
  {
    get
    {
      return _eventTeamResult;
    }
    set
    {
      __isset.eventTeamResult = true;
      this._eventTeamResult = value;
    }
  }

  public ComparisonValue BasePower
  {
    get
    {
      return _basePower;
    }
    set
    {
      __isset.basePower = true;
      this._basePower = value;
    }
  }

  public ComparisonValue BaseToughness
  {
    get
    {
      return _baseToughness;
    }
    set
    {
      __isset.baseToughness = true;
      this._baseToughness = value;
    }
  }

  public ComparisonValue BaseShield
  {
    get
    {
      return _baseShield;
    }
    set
    {
      __isset.baseShield = true;
      this._baseShield = value;
    }
  }

  public ComparisonValue ConvertedCost
  {
    get
    {
      return _convertedCost;
    }
    set
    {
      __isset.convertedCost = true;
      this._convertedCost = value;
    }
  }

  public List<CardType> Types
  {
    get
    {
      return _types;
    }
    set
    {
      __isset.types = true;
      this._types = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool objectiveType;
    public bool @value;
    public bool entityIds;
    public bool subTypes;
    public bool evergreenVar;
    public bool deckTypes;
    public bool eventTeamResult;
    public bool basePower;
    public bool baseToughness;
    public bool baseShield;
    public bool convertedCost;
    public bool types;
  }

  public ObjectiveCondition() {
  }

  /// <summary>
  /// Reads field headers until Stop, dispatching on IDs 1 to 13. A known ID with an unexpected wire
  /// type, or any other ID, goes to TProtocolUtil.Skip, which consumes the value so the next header
  /// lines up. Fields not in the input keep their existing values and flags.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // The header gives the field ID and wire type. A Stop type breaks out before ReadFieldEnd,
      // matching the WriteFieldStop that Write emits last.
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
          if (field.Type == TType.I32) {
            ObjectiveType = (ObjectiveType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // A new instance is created before each nested Read, so a previously held
          // ComparisonValue is replaced, not merged. The nested object reads its own fields from
          // the same protocol.
          if (field.Type == TType.Struct) {
            Value = new ComparisonValue();
            Value.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          // The list is rebuilt from the declared count, so a repeated field 4 replaces the
          // earlier list. A count of 0 gives an empty list that is still flagged, and Write later
          // emits it as an empty list.
          if (field.Type == TType.List) {
            {
              EntityIds = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                EntityIds.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          // Enum lists (SubTypes, DeckTypes, Types) are read as I32 and cast without range checks,
          // so an unknown number is kept as an unnamed value.
          if (field.Type == TType.List) {
            {
              SubTypes = new List<CardSubType>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                CardSubType _elem6 = default(CardSubType);
                _elem6 = (CardSubType)iprot.ReadI32();
                SubTypes.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            EvergreenVar = (EvergreenType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              DeckTypes = new List<DeckType>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                DeckType _elem9 = default(DeckType);
                _elem9 = (DeckType)iprot.ReadI32();
                DeckTypes.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          // EventTeamResult is the only nested struct that isn't a ComparisonValue; it gets a new
          // instance in the same way before its Read.
          if (field.Type == TType.Struct) {
            EventTeamResult = new EventTeamResultData();
            EventTeamResult.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          // Fields 9 to 12 each get their own new ComparisonValue, so after a read they never
          // share a reference.
          if (field.Type == TType.Struct) {
            BasePower = new ComparisonValue();
            BasePower.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            BaseToughness = new ComparisonValue();
            BaseToughness.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.Struct) {
            BaseShield = new ComparisonValue();
            BaseShield.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Struct) {
            ConvertedCost = new ComparisonValue();
            ConvertedCost.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.List) {
            {
              Types = new List<CardType>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                CardType _elem12 = default(CardType);
                _elem12 = (CardType)iprot.ReadI32();
                Types.Add(_elem12);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs after every handled or skipped field, keeping the protocol's field
      // framing balanced.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields 1 to 13 in ID order and ends with a Stop marker, which Read needs to leave its
  /// loop. forceIsSet bypasses both the flag and the null checks and writes every field.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ObjectiveCondition");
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
    // ObjectiveType and EvergreenVar are enums with no null state, so only the flag gates them. A
    // condition never given an ObjectiveType omits field 2 even though the property reads as 0.
    if (__isset.objectiveType || forceIsSet) {
      field.Name = "objectiveType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)ObjectiveType);
      oprot.WriteFieldEnd();
    }
    // A nested struct is framed as a Struct field and then writes its own contents between
    // WriteFieldBegin and WriteFieldEnd.
    if (Value != null && __isset.@value || forceIsSet) {
      field.Name = "value";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      Value.Write(oprot);
      oprot.WriteFieldEnd();
    }
    // The list header carries the element type and count before the items. Two ids produce a
    // String list header with count 2, then two strings, and Read uses that count to know how many
    // to consume.
    if (EntityIds != null && __isset.entityIds || forceIsSet) {
      field.Name = "entityIds";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, EntityIds.Count));
        foreach (string _iter13 in EntityIds)
        {
          oprot.WriteString(_iter13);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (SubTypes != null && __isset.subTypes || forceIsSet) {
      field.Name = "subTypes";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, SubTypes.Count));
        foreach (CardSubType _iter14 in SubTypes)
        {
          oprot.WriteI32((int)_iter14);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.evergreenVar || forceIsSet) {
      field.Name = "evergreenVar";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)EvergreenVar);
      oprot.WriteFieldEnd();
    }
    if (DeckTypes != null && __isset.deckTypes || forceIsSet) {
      field.Name = "deckTypes";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, DeckTypes.Count));
        foreach (DeckType _iter15 in DeckTypes)
        {
          oprot.WriteI32((int)_iter15);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // EventTeamResult is written only when non-null and flagged; its contents come from
    // EventTeamResultData.Write.
    if (EventTeamResult != null && __isset.eventTeamResult || forceIsSet) {
      field.Name = "eventTeamResult";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      EventTeamResult.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (BasePower != null && __isset.basePower || forceIsSet) {
      field.Name = "basePower";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      BasePower.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (BaseToughness != null && __isset.baseToughness || forceIsSet) {
      field.Name = "baseToughness";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      BaseToughness.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (BaseShield != null && __isset.baseShield || forceIsSet) {
      field.Name = "baseShield";
      field.Type = TType.Struct;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      BaseShield.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (ConvertedCost != null && __isset.convertedCost || forceIsSet) {
      field.Name = "convertedCost";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      ConvertedCost.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Types != null && __isset.types || forceIsSet) {
      field.Name = "types";
      field.Type = TType.List;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, Types.Count));
        foreach (CardType _iter16 in Types)
        {
          oprot.WriteI32((int)_iter16);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints flagged fields in ID order, with commas placed via __first. Nested structs use their
  /// own ToString. The four lists are appended as List objects, so they print the list type name
  /// rather than their items.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ObjectiveCondition(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.objectiveType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ObjectiveType: ");
      __sb.Append(ObjectiveType);
    }
    if (Value != null && __isset.@value) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Value: ");
      __sb.Append(Value== null ? "<null>" : Value.ToString());
    }
    if (EntityIds != null && __isset.entityIds) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EntityIds: ");
      __sb.Append(EntityIds);
    }
    if (SubTypes != null && __isset.subTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SubTypes: ");
      __sb.Append(SubTypes);
    }
    if (__isset.evergreenVar) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EvergreenVar: ");
      __sb.Append(EvergreenVar);
    }
    if (DeckTypes != null && __isset.deckTypes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DeckTypes: ");
      __sb.Append(DeckTypes);
    }
    if (EventTeamResult != null && __isset.eventTeamResult) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("EventTeamResult: ");
      __sb.Append(EventTeamResult== null ? "<null>" : EventTeamResult.ToString());
    }
    if (BasePower != null && __isset.basePower) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BasePower: ");
      __sb.Append(BasePower== null ? "<null>" : BasePower.ToString());
    }
    if (BaseToughness != null && __isset.baseToughness) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BaseToughness: ");
      __sb.Append(BaseToughness== null ? "<null>" : BaseToughness.ToString());
    }
    if (BaseShield != null && __isset.baseShield) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BaseShield: ");
      __sb.Append(BaseShield== null ? "<null>" : BaseShield.ToString());
    }
    if (ConvertedCost != null && __isset.convertedCost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ConvertedCost: ");
      __sb.Append(ConvertedCost== null ? "<null>" : ConvertedCost.ToString());
    }
    if (Types != null && __isset.types) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Types: ");
      __sb.Append(Types);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
