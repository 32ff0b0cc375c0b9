/*
 * Describes a card set: four strings and four enum-typed values, all carried over Thrift, with the
 * enums sent as I32 numbers. Property setters record presence in __isset. Read fills fields
 * through the setters, Write emits the flagged fields with IDs 1 to 8, and ToString prints the
 * same subset. Clone gives a field-by-field copy that keeps the source's flags exactly as they
 * are.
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
public class CardSetData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _internalName;
  private string _nameLocalizationKey;
  private string _acronym;
  /// <summary>
  /// Enum fields start at their type's zero value, and Write leaves them out until a setter flags
  /// them.
  /// </summary>
  private SeriesType _series;
  private FormatType _format;
  private CurrencyType _craftingCurrency;
  private CurrencyType _salvagingCurrency;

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

  public string InternalName
  {
    get
    {
      return _internalName;
    }
    set
    {
      __isset.internalName = true;
      this._internalName = value;
    }
  }

  public string NameLocalizationKey
  {
    get
    {
      return _nameLocalizationKey;
    }
    set
    {
      __isset.nameLocalizationKey = true;
      this._nameLocalizationKey = value;
    }
  }

  public string Acronym
  {
    get
    {
      return _acronym;
    }
    set
    {
      __isset.acronym = true;
      this._acronym = value;
    }
  }

  public SeriesType Series
  {
    get
    {
      return _series;
    }
    set
    {
      __isset.series = true;
      this._series = value;
    }
  }

  public FormatType Format
  {
    get
    {
      return _format;
    }
    set
    {
      __isset.format = true;
      this._format = value;
    }
  }

  public CurrencyType CraftingCurrency
  {
    get
    {
      return _craftingCurrency;
    }
    set
    {
      __isset.craftingCurrency = true;
      this._craftingCurrency = value;
    }
  }

  public CurrencyType SalvagingCurrency
  {
    get
    {
      return _salvagingCurrency;
    }
    set
    {
      __isset.salvagingCurrency = true;
      this._salvagingCurrency = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool internalName;
    public bool nameLocalizationKey;
    public bool acronym;
    public bool series;
    public bool format;
    public bool craftingCurrency;
    public bool salvagingCurrency;
  }

  public CardSetData() {
  }

  /// <summary>
  /// Reads IDs 1 to 4 as strings and IDs 5 to 8 as I32. A wrong wire type or an unknown ID is
  /// skipped and leaves that field unchanged.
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
            InternalName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            NameLocalizationKey = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Acronym = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.I32) {
            // The cast does not check the number against SeriesType's members, so any I32, such as
            // 99, is stored as it is and written back unchanged.
            Series = (SeriesType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            Format = (FormatType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            CraftingCurrency = (CurrencyType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            SalvagingCurrency = (CurrencyType)iprot.ReadI32();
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
  /// A string needs a set flag and a non-null value; an enum needs only its flag and is written as
  /// its underlying int. forceIsSet writes all eight IDs regardless of flags.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CardSetData");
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
    if (InternalName != null && __isset.internalName || forceIsSet) {
      field.Name = "internalName";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(InternalName);
      oprot.WriteFieldEnd();
    }
    if (NameLocalizationKey != null && __isset.nameLocalizationKey || forceIsSet) {
      field.Name = "nameLocalizationKey";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(NameLocalizationKey);
      oprot.WriteFieldEnd();
    }
    if (Acronym != null && __isset.acronym || forceIsSet) {
      field.Name = "acronym";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Acronym);
      oprot.WriteFieldEnd();
    }
    if (__isset.series || forceIsSet) {
      field.Name = "series";
      field.Type = TType.I32;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Series);
      oprot.WriteFieldEnd();
    }
    if (__isset.format || forceIsSet) {
      field.Name = "format";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Format);
      oprot.WriteFieldEnd();
    }
    if (__isset.craftingCurrency || forceIsSet) {
      field.Name = "craftingCurrency";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CraftingCurrency);
      oprot.WriteFieldEnd();
    }
    if (__isset.salvagingCurrency || forceIsSet) {
      field.Name = "salvagingCurrency";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)SalvagingCurrency);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints flagged fields in ID order. An enum prints as its member name, or as the plain number
  /// when the value is not a defined member; for example, a Series read as 99 prints 99.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardSetData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (InternalName != null && __isset.internalName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InternalName: ");
      __sb.Append(InternalName);
    }
    if (NameLocalizationKey != null && __isset.nameLocalizationKey) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("NameLocalizationKey: ");
      __sb.Append(NameLocalizationKey);
    }
    if (Acronym != null && __isset.acronym) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Acronym: ");
      __sb.Append(Acronym);
    }
    if (__isset.series) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Series: ");
      __sb.Append(Series);
    }
    if (__isset.format) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Format: ");
      __sb.Append(Format);
    }
    if (__isset.craftingCurrency) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CraftingCurrency: ");
      __sb.Append(CraftingCurrency);
    }
    if (__isset.salvagingCurrency) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SalvagingCurrency: ");
      __sb.Append(SalvagingCurrency);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies every field, including the __isset struct by value. The strings are
  /// shared but immutable, and a later setter call on either object does not affect the other. The
  /// result is typed object, so callers must cast it.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
