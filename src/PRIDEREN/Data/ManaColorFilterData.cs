/*
 * Holds the settings of a mana-colour filter and converts them to and from the Thrift wire format.
 * The settings are a list of colours, an include-planeswalker flag, a boolean operator, a
 * random-selection flag and an amount to select. Each property setter also raises the matching
 * flag in __isset. Write uses those flags to decide which fields to emit, and Read fills the
 * properties through the same setters, so a round trip keeps the same set of flags. ToString lists
 * only the flagged fields.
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
public class ManaColorFilterData : TBase
{
  /// <summary>
  /// Stays null until ManaColors is assigned or field 1 is read, so code that reads ManaColors must
  /// allow for null.
  /// </summary>
  private List<ManaColor> _manaColors;
  /// <summary>
  /// Like every setter here, this one raises its __isset flag whatever the value. Assigning false
  /// or 0 therefore still makes Write emit the field.
  /// </summary>
  public bool IncludePlaneswalker {
    get {
      return _includePlaneswalker;
    }
    set {
      __isset.includePlaneswalker = true;
      this._includePlaneswalker = value;
    }
  }

  private bool _includePlaneswalker;
  public BooleanOperator Operator {
    get {
      return _operator;
    }
    set {
      __isset.@operator = true;
      this._operator = value;
    }
  }

  private BooleanOperator _operator;
  public bool SelectRandom {
    get {
      return _selectRandom;
    }
    set {
      __isset.selectRandom = true;
      this._selectRandom = value;
    }
  }

  private bool _selectRandom;
  public int AmountToSelect {
    get {
      return _amountToSelect;
    }
    set {
      __isset.amountToSelect = true;
      this._amountToSelect = value;
    }
  }

  private int _amountToSelect;

  /// <summary>
  /// Holds one flag per field. The flags start false and are only ever raised, by the property
  /// setters. Write and ToString skip any field whose flag is false.
  /// </summary>
  public Isset __isset;

  public ManaColorFilterData()
  {
  }

	public List<ManaColor> ManaColors {
	  get {
	    return _manaColors;
	  }
	  set {
	    __isset.manaColors = true;
	    this._manaColors = value;
	  }
	}

  /// <summary>
  /// Reads fields until the Stop marker and dispatches each by its ID. A known ID that arrives with
  /// an unexpected wire type is skipped rather than failing. Read never resets anything, so fields
  /// absent from the input keep their earlier values and flags.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    TField field;
    iprot.ReadStructBegin();
    while (true)
    {
      field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one. If field 1 appears twice, only the second
              // list survives.
              ManaColors = new List<ManaColor>();
              TList _list127 = iprot.ReadListBegin();
              for( int _i128 = 0; _i128 < _list127.Count; ++_i128)
              {
                ManaColor _elem129;
                // The enum cast does not check the value, so an integer outside the defined
                // ManaColor members is stored as is.
                _elem129 = (ManaColor)iprot.ReadI32();
                ManaColors.Add(_elem129);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.Bool) {
            IncludePlaneswalker = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Operator = (BooleanOperator)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Bool) {
            SelectRandom = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            AmountToSelect = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs 4 and 5, and any other unlisted ID, are consumed and ignored.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits the flagged fields in ID order 1, 2, 3, 6, 7, then the Stop marker. Passing forceIsSet
  /// writes every field, including defaults never assigned.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ManaColorFilterData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (ManaColors != null && __isset.manaColors || forceIsSet) {
      field.Name = "manaColors";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.I32, ManaColors.Count));
        foreach (ManaColor _iter130 in ManaColors)
        {
          oprot.WriteI32((int)_iter130);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.includePlaneswalker || forceIsSet) {
      field.Name = "includePlaneswalker";
      field.Type = TType.Bool;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(IncludePlaneswalker);
      oprot.WriteFieldEnd();
    }
    if (__isset.@operator || forceIsSet) {
      field.Name = "operator";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Operator);
      oprot.WriteFieldEnd();
    }
    if (__isset.selectRandom || forceIsSet) {
      field.Name = "selectRandom";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(SelectRandom);
      oprot.WriteFieldEnd();
    }
    if (__isset.amountToSelect || forceIsSet) {
      field.Name = "amountToSelect";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(AmountToSelect);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds text like "ManaColorFilterData(IncludePlaneswalker: True, AmountToSelect: 2)", with a
  /// comma placed only between the fields that are present.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ManaColorFilterData(");
    bool __first = true;
    if (ManaColors != null && __isset.manaColors) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ManaColors: ");
      __sb.Append(ManaColors);
    }
    if (__isset.includePlaneswalker) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("IncludePlaneswalker: ");
      __sb.Append(IncludePlaneswalker);
    }
    if (__isset.@operator) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Operator: ");
      __sb.Append(Operator);
    }
    if (__isset.selectRandom) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SelectRandom: ");
      __sb.Append(SelectRandom);
    }
    if (__isset.amountToSelect) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("AmountToSelect: ");
      __sb.Append(AmountToSelect);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  [Serializable]
  public struct Isset {
    public bool manaColors;
    public bool includePlaneswalker;
    public bool @operator;
    public bool selectRandom;
    public bool amountToSelect;
  }

}
}
