/*
 * Describes a product category for display and purchase, covering several groups of data. These
 * are localized naming with parameters, text and background strings, a nested color, a list of
 * date ranges and the product IDs it holds. There are also flags for purchasability, vault tab and
 * timer display. Read fills properties by field IDs 1 to 14. Write emits only fields whose __isset
 * flag is raised and, for reference types, whose value is non-null. Nested ColorData and DateRange
 * values go through their own Read and Write, so this class only frames them as fields and list
 * elements, and Clone gives a shallow copy.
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
public class ProductCategoryData : TBase, IComponent, ICloneable
{
  private string _id;
  private string _localizedName;
  /// <summary>
  /// Parameter strings are kept in the order they were read, with as many entries as the list
  /// header announces.
  /// </summary>
  private List<string> _localizedParams;
  private string _description;
  private string _caption;
  private string _background;
  /// <summary>
  /// Nested struct; stays null until assigned or read from field 7.
  /// </summary>
  private ColorData _color;
  /// <summary>
  /// Each element is a separately read DateRange struct, kept in stream order.
  /// </summary>
  private List<DateRange> _dates;
  /// <summary>
  /// Product ID strings in stream order; duplicates are kept as they arrive.
  /// </summary>
  private List<string> _productids;
  private bool _purchasable;
  /// <summary>
  /// Enum carried on the wire as a 32-bit integer in field 11.
  /// </summary>
  private VaultTab _vaultTab;
  private bool _displayTimerAsRotation;
  /// <summary>
  /// Stored and serialized as an ordinary string; nothing in this class resolves it.
  /// </summary>
  private string _displayTimerFromSegment;
  private bool _forceHideTimer;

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

  public string LocalizedName
  {
    get
    {
      return _localizedName;
    }
    set
    {
      __isset.localizedName = true;
      this._localizedName = value;
    }
  }

  /// <summary>
  /// The setter stores the caller's list reference, so later changes to that list show up in what
  /// Write sends.
  /// </summary>
  public List<string> LocalizedParams
  {
    get
    {
      return _localizedParams;
    }
    set
    {
      __isset.localizedParams = true;
      this._localizedParams = value;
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

  public string Caption
  {
    get
    {
      return _caption;
    }
    set
    {
      __isset.caption = true;
      this._caption = value;
    }
  }

  public string Background
  {
    get
    {
      return _background;
    }
    set
    {
      __isset.background = true;
      this._background = value;
    }
  }

  public ColorData Color
  {
    get
    {
      return _color;
    }
    set
    {
      __isset.color = true;
      this._color = value;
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

  public List<string> Productids
  {
    get
    {
      return _productids;
    }
    set
    {
      __isset.productids = true;
      this._productids = value;
    }
  }

  public bool Purchasable
  {
    get
    {
      return _purchasable;
    }
    set
    {
      __isset.purchasable = true;
      this._purchasable = value;
    }
  }

  public VaultTab VaultTab
  {
    get
    {
      return _vaultTab;
    }
    set
    {
      __isset.vaultTab = true;
      this._vaultTab = value;
    }
  }

  public bool DisplayTimerAsRotation
  {
    get
    {
      return _displayTimerAsRotation;
    }
    set
    {
      __isset.displayTimerAsRotation = true;
      this._displayTimerAsRotation = value;
    }
  }

  public string DisplayTimerFromSegment
  {
    get
    {
      return _displayTimerFromSegment;
    }
    set
    {
      __isset.displayTimerFromSegment = true;
      this._displayTimerFromSegment = value;
    }
  }

  public bool ForceHideTimer
  {
    get
    {
      return _forceHideTimer;
    }
    set
    {
      __isset.forceHideTimer = true;
      this._forceHideTimer = value;
    }
  }


  /// <summary>
  /// Holds fourteen presence flags, one per field. The bool and enum properties default to false
  /// and 0, so only these flags show whether they were ever given a value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool localizedName;
    public bool localizedParams;
    public bool description;
    public bool caption;
    public bool background;
    public bool color;
    public bool dates;
    public bool productids;
    public bool purchasable;
    public bool vaultTab;
    public bool displayTimerAsRotation;
    public bool displayTimerFromSegment;
    public bool forceHideTimer;
  }

  public ProductCategoryData() {
  }

  /// <summary>
  /// Reads until a Stop field, dispatching on ID. Each case checks the wire type first and skips
  /// the value on a mismatch. Unknown IDs are skipped too, so peers that send other fields can
  /// still be read. Fields missing from the stream keep their prior values.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // Stop is the only exit from this loop.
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
            LocalizedName = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so repeated reads do not append. The
              // element count comes from the list header returned by ReadListBegin.
              LocalizedParams = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                LocalizedParams.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Description = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            Caption = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            Background = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.Struct) {
            // ColorData.Read consumes the nested struct through its own Stop marker, so this loop
            // resumes at the category's next field.
            Color = new ColorData();
            Color.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              Dates = new List<DateRange>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                DateRange _elem6 = null;
                // Each element gets its own DateRange instance, read in sequence from the stream.
                _elem6 = new DateRange();
                _elem6.Read(iprot);
                Dates.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              Productids = new List<string>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                string _elem9 = null;
                _elem9 = iprot.ReadString();
                Productids.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Bool) {
            Purchasable = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.I32) {
            // Casting an int to a C# enum does not check that the number names a defined member,
            // so any value from the wire is stored as is.
            VaultTab = (VaultTab)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Bool) {
            DisplayTimerAsRotation = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.String) {
            DisplayTimerFromSegment = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.Bool) {
            ForceHideTimer = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          // Skipping uses the field's wire type to consume the whole value, including nested lists
          // or structs, which keeps the stream aligned.
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits fields in ascending ID order. Without forceIsSet, a reference field needs its flag and a
  /// non-null value, while bool and enum fields need only the flag. With forceIsSet every field is
  /// written.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ProductCategoryData");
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
    if (LocalizedName != null && __isset.localizedName || forceIsSet) {
      field.Name = "localizedName";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(LocalizedName);
      oprot.WriteFieldEnd();
    }
    if (LocalizedParams != null && __isset.localizedParams || forceIsSet) {
      field.Name = "localizedParams";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the count taken before iterating, so the list must stay
        // unchanged during Write. For example, LocalizedParams ["a", "b"] writes a String header
        // with count 2 followed by the two strings.
        oprot.WriteListBegin(new TList(TType.String, LocalizedParams.Count));
        foreach (string _iter10 in LocalizedParams)
        {
          oprot.WriteString(_iter10);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Description != null && __isset.description || forceIsSet) {
      field.Name = "description";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Description);
      oprot.WriteFieldEnd();
    }
    if (Caption != null && __isset.caption || forceIsSet) {
      field.Name = "caption";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Caption);
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (Color != null && __isset.color || forceIsSet) {
      field.Name = "color";
      field.Type = TType.Struct;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      // Calls ColorData.Write without a forceIsSet argument, so the outer forceIsSet value is not
      // passed on to the nested struct.
      Color.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Dates != null && __isset.dates || forceIsSet) {
      field.Name = "dates";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        // Dates go out as a Struct-typed list header followed by each element's own encoding.
        oprot.WriteListBegin(new TList(TType.Struct, Dates.Count));
        foreach (DateRange _iter11 in Dates)
        {
          // As with Color, each DateRange writes itself without receiving forceIsSet.
          _iter11.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Productids != null && __isset.productids || forceIsSet) {
      field.Name = "productids";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Productids.Count));
        foreach (string _iter12 in Productids)
        {
          oprot.WriteString(_iter12);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Gated only by its flag, so an explicitly set false is still written.
    if (__isset.purchasable || forceIsSet) {
      field.Name = "purchasable";
      field.Type = TType.Bool;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Purchasable);
      oprot.WriteFieldEnd();
    }
    if (__isset.vaultTab || forceIsSet) {
      field.Name = "vaultTab";
      field.Type = TType.I32;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      // The enum goes out as its underlying integer, the inverse of the cast in Read.
      oprot.WriteI32((int)VaultTab);
      oprot.WriteFieldEnd();
    }
    if (__isset.displayTimerAsRotation || forceIsSet) {
      field.Name = "displayTimerAsRotation";
      field.Type = TType.Bool;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DisplayTimerAsRotation);
      oprot.WriteFieldEnd();
    }
    if (DisplayTimerFromSegment != null && __isset.displayTimerFromSegment || forceIsSet) {
      field.Name = "displayTimerFromSegment";
      field.Type = TType.String;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(DisplayTimerFromSegment);
      oprot.WriteFieldEnd();
    }
    if (__isset.forceHideTimer || forceIsSet) {
      field.Name = "forceHideTimer";
      field.Type = TType.Bool;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ForceHideTimer);
      oprot.WriteFieldEnd();
    }
    // The Stop marker ends the struct, so a reader's loop like the one in Read terminates.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Prints marked fields in ID order. Enum values print through Enum.ToString, so VaultTab shows
  /// its member name when the number matches one.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ProductCategoryData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (LocalizedName != null && __isset.localizedName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizedName: ");
      __sb.Append(LocalizedName);
    }
    if (LocalizedParams != null && __isset.localizedParams) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizedParams: ");
      // StringBuilder.Append(object) calls List<T>.ToString, which yields the list's type name
      // rather than its elements; Dates and Productids below print the same way.
      __sb.Append(LocalizedParams);
    }
    if (Description != null && __isset.description) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Description: ");
      __sb.Append(Description);
    }
    if (Caption != null && __isset.caption) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Caption: ");
      __sb.Append(Caption);
    }
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (Color != null && __isset.color) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Color: ");
      __sb.Append(Color== null ? "<null>" : Color.ToString());
    }
    if (Dates != null && __isset.dates) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Dates: ");
      __sb.Append(Dates);
    }
    if (Productids != null && __isset.productids) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Productids: ");
      __sb.Append(Productids);
    }
    if (__isset.purchasable) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Purchasable: ");
      __sb.Append(Purchasable);
    }
    if (__isset.vaultTab) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VaultTab: ");
      __sb.Append(VaultTab);
    }
    if (__isset.displayTimerAsRotation) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayTimerAsRotation: ");
      __sb.Append(DisplayTimerAsRotation);
    }
    if (DisplayTimerFromSegment != null && __isset.displayTimerFromSegment) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DisplayTimerFromSegment: ");
      __sb.Append(DisplayTimerFromSegment);
    }
    if (__isset.forceHideTimer) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ForceHideTimer: ");
      __sb.Append(ForceHideTimer);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy. The __isset struct, bools and enum are copied by value,
  /// but the clone shares the original's three lists and its ColorData instance. Changing a list or
  /// the color through either object therefore affects both, while reassigning a property on one
  /// leaves the other alone.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
