/*
 * Describes one daily reward row with an id, a year, a month, an index, a title and a texture, and
 * serializes it over Thrift as fields 1 to 6. Setters raise per-field flags in __isset; Read
 * assigns through those setters, and Write and ToString emit only flagged fields. The three
 * integers are stored exactly as received, with no range checks on month or index. Clone yields an
 * independent copy because every field is a string or an int.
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
public class DailyRewardsData : TBase, IComponent, ICloneable
{
  private string _id;
  private int _year;
  private int _month;
  private int _index;
  private string _title;
  private string _texture;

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

  public int Year
  {
    get
    {
      return _year;
    }
    set
    {
      __isset.year = true;
      this._year = value;
    }
  }

  public int Month
  {
    get
    {
      return _month;
    }
    set
    {
      __isset.month = true;
      this._month = value;
    }
  }

  public int Index
  {
    get
    {
      return _index;
    }
    set
    {
      __isset.index = true;
      this._index = value;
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

  public string Texture
  {
    get
    {
      return _texture;
    }
    set
    {
      __isset.texture = true;
      this._texture = value;
    }
  }


  /// <summary>
  /// Needed for the integer fields in particular: Year, Month and Index default to 0, and only
  /// these flags tell an unset 0 from an assigned one.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool year;
    public bool month;
    public bool index;
    public bool title;
    public bool texture;
  }

  public DailyRewardsData() {
  }

  /// <summary>
  /// Reads fields in any order until Stop; an ID whose wire type does not match, or any unknown ID,
  /// is skipped. Example: a month arriving as I64 rather than I32 is skipped, leaving Month and its
  /// flag untouched.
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
            Year = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Month = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            Index = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            Texture = iprot.ReadString();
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
  /// Writes flagged fields in ID order 1 to 6 and then the Stop marker. The strings also need a
  /// non-null value unless forceIsSet is true, while the integers depend only on their flags. With
  /// forceIsSet every field is written, so unset integers go out as 0.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DailyRewardsData");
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
    // An explicitly assigned Year of 0 is written, while an unassigned one is omitted, because
    // only the flag is tested.
    if (__isset.year || forceIsSet) {
      field.Name = "year";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Year);
      oprot.WriteFieldEnd();
    }
    if (__isset.month || forceIsSet) {
      field.Name = "month";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Month);
      oprot.WriteFieldEnd();
    }
    if (__isset.index || forceIsSet) {
      field.Name = "index";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Index);
      oprot.WriteFieldEnd();
    }
    if (Title != null && __isset.title || forceIsSet) {
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Texture != null && __isset.texture || forceIsSet) {
      field.Name = "texture";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Texture);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Example: with Id "d1", Month 3 and Index 0 set, the result is "DailyRewardsData(Id: d1, Month:
  /// 3, Index: 0)". Year is omitted because its flag is clear, not because its value is 0.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DailyRewardsData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.year) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Year: ");
      __sb.Append(Year);
    }
    if (__isset.month) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Month: ");
      __sb.Append(Month);
    }
    if (__isset.index) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Index: ");
      __sb.Append(Index);
    }
    if (Title != null && __isset.title) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Texture != null && __isset.texture) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Texture: ");
      __sb.Append(Texture);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// All fields are strings or ints and the flags live in a struct, so this shallow copy shares no
  /// mutable state with the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
