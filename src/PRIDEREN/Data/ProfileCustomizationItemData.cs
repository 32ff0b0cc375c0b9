/*
 * Holds one profile customization item and converts it to and from a Thrift struct of eleven
 * numbered fields. Every property setter raises a matching flag in __isset, and Read assigns
 * through those setters, so after decoding the flags show exactly which fields arrived. Write and
 * ToString check the same flags. They emit a field only when its flag is set and, for reference
 * types, its value is non-null, unless Write is called with forceIsSet. Clone returns a shallow
 * copy, so the Conditions list and both RectData objects stay shared with the original.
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
public class ProfileCustomizationItemData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing fields. Writing to them directly bypasses the __isset flags, and Write and ToString
  /// would then leave the value out.
  /// </summary>
  private string _id;
  private ProfileCustomizationItemType _itemType;
  private List<ObjectiveCondition> _conditions;
  private string _displayAssetName;
  private string _displayAssetSet;
  private RectData _displayAssetRectDataGrid;
  private RectData _displayAssetRectDataTall;
  private TextureSizeType _textureSizeType;
  private string _displayTitleKeyName;
  private string _displayTitleKeyDesc;
  private CardType _cardType;

  /// <summary>
  /// Setting a property to null still raises its flag. Write and ToString skip the field anyway,
  /// because they also require a non-null value.
  /// </summary>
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

  public ProfileCustomizationItemType ItemType
  {
    get
    {
      return _itemType;
    }
    set
    {
      __isset.itemType = true;
      this._itemType = value;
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
      this._conditions = value;
    }
  }

  public string DisplayAssetName
  {
    get
    {
      return _displayAssetName;
    }
    set
    {
      __isset.displayAssetName = true;
      this._displayAssetName = value;
    }
  }

  public string DisplayAssetSet
  {
    get
    {
      return _displayAssetSet;
    }
    set
    {
      __isset.displayAssetSet = true;
      this._displayAssetSet = value;
    }
  }

  public RectData DisplayAssetRectDataGrid
  {
    get
    {
      return _displayAssetRectDataGrid;
    }
    set
    {
      __isset.displayAssetRectDataGrid = true;
      this._displayAssetRectDataGrid = value;
    }
  }

  public RectData DisplayAssetRectDataTall
  {
    get
    {
      return _displayAssetRectDataTall;
    }
    set
    {
      __isset.displayAssetRectDataTall = true;
      this._displayAssetRectDataTall = value;
    }
  }

  public TextureSizeType TextureSizeType
  {
    get
    {
      return _textureSizeType;
    }
    set
    {
      __isset.textureSizeType = true;
      this._textureSizeType = value;
    }
  }

  public string DisplayTitleKeyName
  {
    get
    {
      return _displayTitleKeyName;
    }
    set
    {
      __isset.displayTitleKeyName = true;
      this._displayTitleKeyName = value;
    }
  }

  public string DisplayTitleKeyDesc
  {
    get
    {
      return _displayTitleKeyDesc;
    }
    set
    {
      __isset.displayTitleKeyDesc = true;
      this._displayTitleKeyDesc = value;
    }
  }

  public CardType CardType
  {
    get
    {
      return _cardType;
    }
    set
    {
      __isset.cardType = true;
      this._cardType = value;
    }
  }


  /// <summary>
  /// Presence flags, one per field. As a struct field they all start false on a new instance, so an
  /// empty object writes only the stop marker. Enum fields need these flags, because an unset enum
  /// field holds 0, just like one set to the value 0.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool itemType;
    public bool conditions;
    public bool displayAssetName;
    public bool displayAssetSet;
    public bool displayAssetRectDataGrid;
    public bool displayAssetRectDataTall;
    public bool textureSizeType;
    public bool displayTitleKeyName;
    public bool displayTitleKeyDesc;
    public bool cardType;
  }

  public ProfileCustomizationItemData() {
  }

  /// <summary>
  /// Decodes fields until the stop marker, choosing the branch by numeric field ID rather than by
  /// name. A known ID that arrives with an unexpected wire type is skipped instead of failing.
  /// Unknown IDs are skipped too, so extra fields from a sender are tolerated. Fields absent from
  /// the input keep their current values and flags, so reading into a used instance merges rather
  /// than resets.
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
            // A C# cast from int to an enum does not check the range, so a number with no named
            // member is kept as that raw value.
            ItemType = (ProfileCustomizationItemType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one. If ID 3 occurs twice, only the last list
              // survives, just as the last value wins for the scalar fields.
              Conditions = new List<ObjectiveCondition>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                // Each element is a nested struct read from the same protocol, in wire order.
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
        case 4:
          if (field.Type == TType.String) {
            DisplayAssetName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            DisplayAssetSet = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Struct) {
            // A new RectData is created on every read, so an existing instance, possibly shared
            // through Clone, is never modified.
            DisplayAssetRectDataGrid = new RectData();
            DisplayAssetRectDataGrid.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            DisplayAssetRectDataTall = new RectData();
            DisplayAssetRectDataTall.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.I32) {
            TextureSizeType = (TextureSizeType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.String) {
            DisplayTitleKeyName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.String) {
            DisplayTitleKeyDesc = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            CardType = (CardType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd follows every field, including skipped ones, so the protocol stays aligned
      // for the next field header.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits fields in ID order 1 to 11, reusing one TField for every header. The three enum fields
  /// are guarded by their flag alone, since they cannot be null. With forceIsSet true, every field
  /// is written whatever its flag.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ProfileCustomizationItemData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // && binds tighter than ||, so forceIsSet alone is enough to write the field.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.itemType || forceIsSet) {
      field.Name = "itemType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      // Enums are written as their int value, the inverse of the cast in Read.
      oprot.WriteI32((int)ItemType);
      oprot.WriteFieldEnd();
    }
    if (Conditions != null && __isset.conditions || forceIsSet) {
      field.Name = "conditions";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The list header announces Struct elements and Conditions.Count. Exactly that many
        // elements follow, each writing its own nested struct.
        oprot.WriteListBegin(new TList(TType.Struct, Conditions.Count));
        foreach (ObjectiveCondition _iter4 in Conditions)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (DisplayAssetName != null && __isset.displayAssetName || forceIsSet) {
      field.Name = "displayAssetName";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayAssetName);
      oprot.WriteFieldEnd();
    }
    if (DisplayAssetSet != null && __isset.displayAssetSet || forceIsSet) {
      field.Name = "displayAssetSet";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayAssetSet);
      oprot.WriteFieldEnd();
    }
    if (DisplayAssetRectDataGrid != null && __isset.displayAssetRectDataGrid || forceIsSet) {
      field.Name = "displayAssetRectDataGrid";
      field.Type = TType.Struct;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      DisplayAssetRectDataGrid.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (DisplayAssetRectDataTall != null && __isset.displayAssetRectDataTall || forceIsSet) {
      field.Name = "displayAssetRectDataTall";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      DisplayAssetRectDataTall.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.textureSizeType || forceIsSet) {
      field.Name = "textureSizeType";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TextureSizeType);
      oprot.WriteFieldEnd();
    }
    if (DisplayTitleKeyName != null && __isset.displayTitleKeyName || forceIsSet) {
      field.Name = "displayTitleKeyName";
      field.Type = TType.String;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayTitleKeyName);
      oprot.WriteFieldEnd();
    }
    if (DisplayTitleKeyDesc != null && __isset.displayTitleKeyDesc || forceIsSet) {
      field.Name = "displayTitleKeyDesc";
      field.Type = TType.String;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayTitleKeyDesc);
      oprot.WriteFieldEnd();
    }
    if (__isset.cardType || forceIsSet) {
      field.Name = "cardType";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)CardType);
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct. Read's field loop ends when it meets TType.Stop here.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a one-line description of the present fields only, adding commas once __first turns
  /// false. For example, with only Id set to "a" and ItemType set to Title, the result is
  /// ProfileCustomizationItemData(Id: a, ItemType: Title).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ProfileCustomizationItemData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.itemType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ItemType: ");
      __sb.Append(ItemType);
    }
    if (Conditions != null && __isset.conditions) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Conditions: ");
      // Appending a List uses List<T>.ToString, which gives the type name rather than the
      // conditions themselves.
      __sb.Append(Conditions);
    }
    if (DisplayAssetName != null && __isset.displayAssetName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayAssetName: ");
      __sb.Append(DisplayAssetName);
    }
    if (DisplayAssetSet != null && __isset.displayAssetSet) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayAssetSet: ");
      __sb.Append(DisplayAssetSet);
    }
    if (DisplayAssetRectDataGrid != null && __isset.displayAssetRectDataGrid) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayAssetRectDataGrid: ");
      __sb.Append(DisplayAssetRectDataGrid== null ? "<null>" : DisplayAssetRectDataGrid.ToString());
    }
    if (DisplayAssetRectDataTall != null && __isset.displayAssetRectDataTall) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayAssetRectDataTall: ");
      __sb.Append(DisplayAssetRectDataTall== null ? "<null>" : DisplayAssetRectDataTall.ToString());
    }
    if (__isset.textureSizeType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TextureSizeType: ");
      __sb.Append(TextureSizeType);
    }
    if (DisplayTitleKeyName != null && __isset.displayTitleKeyName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayTitleKeyName: ");
      __sb.Append(DisplayTitleKeyName);
    }
    if (DisplayTitleKeyDesc != null && __isset.displayTitleKeyDesc) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayTitleKeyDesc: ");
      __sb.Append(DisplayTitleKeyDesc);
    }
    if (__isset.cardType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CardType: ");
      __sb.Append(CardType);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the fields and the __isset struct by value, but the list and RectData
  /// references point to the same objects as the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
