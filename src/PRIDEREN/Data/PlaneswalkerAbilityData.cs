/*
 * Carries six fields (three 32-bit integers, a nested AbilityData and two string keys) and moves
 * them through a Thrift protocol. Setters flag each field in __isset; Read sets fields through
 * those setters as they arrive, and Write and ToString emit only flagged fields, skipping null
 * references. The nested AbilityData is read and written by handing the same protocol to its own
 * Read and Write, so both structs advance the one stream in step.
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
public class PlaneswalkerAbilityData : TBase
{
  private int _abilityID;
  private int _abilityRank;
  private int _cost;
  private AbilityData _data;
  private string _descriptionKey;
  private string _titleKey;

  public int AbilityID
  {
    get
    {
      return _abilityID;
    }
    set
    {
      __isset.abilityID = true;
      this._abilityID = value;
    }
  }

  public int AbilityRank
  {
    get
    {
      return _abilityRank;
    }
    set
    {
      __isset.abilityRank = true;
      this._abilityRank = value;
    }
  }

  public int Cost
  {
    get
    {
      return _cost;
    }
    set
    {
      __isset.cost = true;
      this._cost = value;
    }
  }

  public AbilityData Data
  {
    get
    {
      return _data;
    }
    set
    {
      __isset.data = true;
      this._data = value;
    }
  }

  public string DescriptionKey
  {
    get
    {
      return _descriptionKey;
    }
    set
    {
      __isset.descriptionKey = true;
      this._descriptionKey = value;
    }
  }

  public string TitleKey
  {
    get
    {
      return _titleKey;
    }
    set
    {
      __isset.titleKey = true;
      this._titleKey = value;
    }
  }


  /// <summary>
  /// Integer fields have no null state, so these flags are the only way Write can tell an assigned
  /// zero from a field never set; for example, Cost = 0 still writes field 3.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool abilityID;
    public bool abilityRank;
    public bool cost;
    public bool data;
    public bool descriptionKey;
    public bool titleKey;
  }

  public PlaneswalkerAbilityData() {
  }

  /// <summary>
  /// Expects the protocol to sit at the start of a struct and consumes everything up to and
  /// including its end marker.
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
      // Matching uses ID and wire type only; field names on the stream are ignored, and a known ID
      // with an unexpected type is skipped rather than failing.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            AbilityID = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            AbilityRank = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Cost = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            // A new AbilityData is created for each occurrence, so this field replaces any
            // previous Data instead of merging into it.
            Data = new AbilityData();
            Data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            DescriptionKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            TitleKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown IDs are consumed with Skip, so streams that carry extra fields still parse.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("PlaneswalkerAbilityData");
    oprot.WriteStructBegin(struc);
    // One TField is reused for every field; each block overwrites Name, Type and ID before calling
    // WriteFieldBegin.
    TField field = new TField();
    if (__isset.abilityID || forceIsSet) {
      field.Name = "abilityID";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AbilityID);
      oprot.WriteFieldEnd();
    }
    if (__isset.abilityRank || forceIsSet) {
      field.Name = "abilityRank";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AbilityRank);
      oprot.WriteFieldEnd();
    }
    if (__isset.cost || forceIsSet) {
      field.Name = "cost";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Cost);
      oprot.WriteFieldEnd();
    }
    // && binds before ||, so forceIsSet alone is enough to enter any of these blocks.
    if (Data != null && __isset.data || forceIsSet) {
      field.Name = "data";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      // The nested struct is written with forceIsSet left at its default, so the force flag does
      // not carry into AbilityData.
      Data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (DescriptionKey != null && __isset.descriptionKey || forceIsSet) {
      field.Name = "descriptionKey";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DescriptionKey);
      oprot.WriteFieldEnd();
    }
    if (TitleKey != null && __isset.titleKey || forceIsSet) {
      field.Name = "titleKey";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(TitleKey);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the field list, and the Read loop relies on it to exit.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only flagged fields, in field-ID order, separated by commas; an instance with nothing
  /// set prints as "PlaneswalkerAbilityData()".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlaneswalkerAbilityData(");
    bool __first = true;
    if (__isset.abilityID) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AbilityID: ");
      __sb.Append(AbilityID);
    }
    if (__isset.abilityRank) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AbilityRank: ");
      __sb.Append(AbilityRank);
    }
    if (__isset.cost) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Cost: ");
      __sb.Append(Cost);
    }
    if (Data != null && __isset.data) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Data: ");
      __sb.Append(Data== null ? "<null>" : Data.ToString());
    }
    if (DescriptionKey != null && __isset.descriptionKey) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DescriptionKey: ");
      __sb.Append(DescriptionKey);
    }
    if (TitleKey != null && __isset.titleKey) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TitleKey: ");
      __sb.Append(TitleKey);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
