/*
 * Holds one objective's definition and converts it to and from a Thrift protocol stream. The
 * definition is an id, title, description, image, a list of ObjectiveCondition entries and two
 * reward references. Every property setter also raises the matching flag in __isset, so Read,
 * Write and ToString agree on which fields count as present. Read assigns through the properties.
 * Write emits a field only when its flag is raised and, for these reference-typed fields, its
 * value is non-null. ToString lists the same fields. Nested conditions are handled by calling each
 * ObjectiveCondition's own Read and Write in turn, so both sides depend on that type's field
 * layout.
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
public class ObjectiveData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing fields are meant to change only through the properties below, which keep each one in
  /// step with its __isset flag. A direct assignment would leave the flag down, so Write and
  /// ToString would skip the field.
  /// </summary>
  private string _id;
  private string _title;
  private string _description;
  private string _image;
  private List<ObjectiveCondition> _conditions;
  private string _rewardRef;
  private string _repeatableRewardRef;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // Raising the flag while assigning null still keeps Write silent for this field, because
      // Write also requires a non-null value.
      __isset.id = true;
      this._id = value;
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

  public string Description
  {
    get
    {
      return _description;
    }
    set
    {
      __isset.description = true;
      this._description = value;
    }
  }

  public string Image
  {
    get
    {
      return _image;
    }
    set
    {
      __isset.image = true;
      this._image = value;
    }
  }

  public List<ObjectiveCondition> Conditions
  {
    get
    {
      return _conditions;
    }
    set
    {
      __isset.conditions = true;
      // The caller's list is stored by reference, not copied, so later changes to it show up in
      // what the next Write sends.
      this._conditions = value;
    }
  }

  public string RewardRef
  {
    get
    {
      return _rewardRef;
    }
    set
    {
      __isset.rewardRef = true;
      this._rewardRef = value;
    }
  }

  public string RepeatableRewardRef
  {
    get
    {
      return _repeatableRewardRef;
    }
    set
    {
      __isset.repeatableRewardRef = true;
      this._repeatableRewardRef = value;
    }
  }


  /// <summary>
  /// __isset is a public mutable struct field. Clearing one of its flags makes Write and ToString
  /// omit that field without touching the stored value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool title;
    public bool description;
    public bool image;
    public bool conditions;
    public bool rewardRef;
    public bool repeatableRewardRef;
  }

  public ObjectiveData() {
  }

  /// <summary>
  /// Reads one struct, matching fields by numeric ID, so their order on the wire does not matter;
  /// the loop ends only at the Stop marker. A field with an unknown ID, or whose wire type differs
  /// from the expected one, is skipped rather than failing. Fields absent from the stream keep
  /// their previous values and flags, since nothing is reset first.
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
          if (field.Type == TType.String) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Description = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Image = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so a repeated field 5 keeps only the last
              // list. For example, a list header with count 2 leads to two ObjectiveCondition.Read
              // calls, each consuming one nested struct.
              Conditions = new List<ObjectiveCondition>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                ObjectiveCondition _elem3 = null;
                _elem3 = new ObjectiveCondition();
                _elem3.Read(iprot);
                Conditions.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            RewardRef = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            RepeatableRewardRef = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd follows every field, skipped ones included, to keep the protocol's framing
      // aligned for the next field header.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields 1 to 7 in ID order. Because &amp;&amp; binds tighter than ||, each test reads as
  /// (value non-null and flag raised) or forceIsSet, so forceIsSet alone makes every field be
  /// written whatever its flag.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ObjectiveData");
    oprot.WriteStructBegin(struc);
    // One TField instance is reused; its name, type and ID are overwritten before each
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
    if (Title != null && __isset.title || forceIsSet) {
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Description != null && __isset.description || forceIsSet) {
      field.Name = "description";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    if (Image != null && __isset.image || forceIsSet) {
      field.Name = "image";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Image);
      oprot.WriteFieldEnd();
    }
    if (Conditions != null && __isset.conditions || forceIsSet) {
      field.Name = "conditions";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries element type Struct and the count that Read uses as its loop
        // bound. Each condition then writes itself as a nested struct.
        oprot.WriteListBegin(new TList(TType.Struct, Conditions.Count));
        foreach (ObjectiveCondition _iter4 in Conditions)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (RewardRef != null && __isset.rewardRef || forceIsSet) {
      field.Name = "rewardRef";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RewardRef);
      oprot.WriteFieldEnd();
    }
    if (RepeatableRewardRef != null && __isset.repeatableRewardRef || forceIsSet) {
      field.Name = "repeatableRewardRef";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(RepeatableRewardRef);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct; Read's loop depends on it to terminate.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only fields whose flag is raised and whose value is non-null, and __first puts ", " only
  /// between entries. With just Title set to "A", the result is ObjectiveData(Title: A).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ObjectiveData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Title != null && __isset.title) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Description != null && __isset.description) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Description: ");
      __sb.Append(Description);
    }
    if (Image != null && __isset.image) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Image: ");
      __sb.Append(Image);
    }
    if (Conditions != null && __isset.conditions) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Conditions: ");
      __sb.Append(Conditions);
    }
    if (RewardRef != null && __isset.rewardRef) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardRef: ");
      __sb.Append(RewardRef);
    }
    if (RepeatableRewardRef != null && __isset.repeatableRewardRef) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RepeatableRewardRef: ");
      __sb.Append(RepeatableRewardRef);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy. The __isset struct and field references are copied,
  /// while the Conditions list instance is shared between the original and the copy.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
