/*
 * Holds one custom promotion event record and moves it to and from a Thrift protocol stream: an
 * id, a PromotionType, an active flag, a list of DateRange windows, a nested
 * CustomEventDiscountData and a nested LocalizationData. Every property setter raises a matching
 * flag in __isset, and Write and ToString consult those flags, so only values assigned through the
 * setters or decoded by Read are emitted. Read hands list elements and nested structs to their own
 * Read methods, and Write mirrors this in field-ID order 1 to 6. Clone gives a shallow copy that
 * shares the list and nested objects.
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
public class CustomEventData : TBase, IComponent, ICloneable
{
  private string _id;
  private PromotionType _type;
  private bool _active;
  /// <summary>
  /// Each entry is a DateRange struct; the order read from the stream is the order written back.
  /// </summary>
  private List<DateRange> _dates;
  private CustomEventDiscountData _data;
  private LocalizationData _localization;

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

  public PromotionType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public bool Active
  {
    get
    {
      return _active;
    }
    set
    {
      __isset.active = true;
      this._active = value;
    }
  }

  public List<DateRange> Dates
  {
    get
    {
      return _dates;
    }
    set
    {
      __isset.dates = true;
      this._dates = value;
    }
  }

  public CustomEventDiscountData Data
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

  public LocalizationData Localization
  {
    get
    {
      return _localization;
    }
    set
    {
      __isset.localization = true;
      this._localization = value;
    }
  }


  /// <summary>
  /// Presence flags, one per field. Setters only ever set them to true, so once a field is
  /// assigned, even to null, its flag stays raised for the life of the object. Because Isset is a
  /// struct, a memberwise clone gets its own copy of the flags.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool type;
    public bool active;
    public bool dates;
    public bool data;
    public bool localization;
  }

  public CustomEventData() {
  }

  /// <summary>
  /// Consumes fields until the Stop marker, in any order. A known ID arriving with an unexpected
  /// wire type, or an unknown ID, is skipped without touching state. Fields absent from the stream
  /// keep whatever the object already held, so reusing an instance can mix old and new values.
  /// Example: if field 2 arrives as a String, it is skipped and Type stays at its prior value.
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
          if (field.Type == TType.I32) {
            // The integer is cast straight to PromotionType with no range check, so a number with
            // no named member is kept as is.
            Type = (PromotionType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Bool) {
            Active = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any previous Dates, so if field 4 appears twice only the
              // last list's elements remain.
              Dates = new List<DateRange>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                DateRange _elem3 = null;
                _elem3 = new DateRange();
                _elem3.Read(iprot);
                Dates.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            Data = new CustomEventDiscountData();
            Data.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            Localization = new LocalizationData();
            Localization.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes fields in ascending ID order and ends with a Stop marker, the form Read expects. Each
  /// condition groups as (value present and flag set) or forceIsSet, so passing true writes all six
  /// fields, including value-type defaults, and a caller doing so needs every reference field to be
  /// non-null.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CustomEventData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Reference fields need both a non-null value and a raised flag; assigning null through the
    // setter raises the flag but still suppresses output here.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    // Value-type fields depend on the flag alone, so an unset Type is omitted while an explicitly
    // assigned default value is written.
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (__isset.active || forceIsSet) {
      field.Name = "active";
      field.Type = TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Active);
      oprot.WriteFieldEnd();
    }
    if (Dates != null && __isset.dates || forceIsSet) {
      field.Name = "dates";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the element count, which Read uses to know how many DateRange
        // structs follow.
        oprot.WriteListBegin(new TList(TType.Struct, Dates.Count));
        foreach (DateRange _iter4 in Dates)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Data != null && __isset.data || forceIsSet) {
      field.Name = "data";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      Data.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Localization != null && __isset.localization || forceIsSet) {
      field.Name = "localization";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      Localization.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists the fields that are both flagged and non-null, comma-separated by tracking __first.
  /// Example: with only Id "a" and Active set to false, the result is "CustomEventData(Id: a,
  /// Active: False)". Dates is appended through List.ToString, which yields the list's type name
  /// rather than its elements.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CustomEventData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (__isset.active) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Active: ");
      __sb.Append(Active);
    }
    if (Dates != null && __isset.dates) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Dates: ");
      __sb.Append(Dates);
    }
    if (Data != null && __isset.data) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Data: ");
      __sb.Append(Data== null ? "<null>" : Data.ToString());
    }
    if (Localization != null && __isset.localization) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Localization: ");
      __sb.Append(Localization== null ? "<null>" : Localization.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies references, so the clone and the original share the same Dates list and
  /// the same Data and Localization objects; changing the list contents through one shows in the
  /// other.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
