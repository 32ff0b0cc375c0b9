/*
 * A Thrift struct for a custom-pack activity log entry with ten optional fields. These are four
 * kinds of text, two enums sent as I32 (category and size), a product id, a picture string, and
 * two nested CallToActionData structs (ids 9 and 10). Property setters raise per-field __isset
 * flags, and Write and ToString check those flags, so only assigned fields appear. Read decodes
 * fields by id until Stop and skips anything unknown or of an unexpected type. The class also
 * serves as an IComponent and can make shallow copies through Clone.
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
public class ActivityLogCustomPackData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Writing the backing fields directly would bypass __isset, and Write would then omit the value.
  /// </summary>
  private string _id;
  private WidgetCategory _category;
  private WidgetSize _size;
  private string _title;
  private string _message;
  private string _caption;
  private string _picture;
  private string _productId;
  private CallToActionData _callToAction1;
  private CallToActionData _callToAction2;

  /// <summary>
  /// The flag is raised even when null is assigned, but null strings are still skipped on output.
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

  /// <summary>
  /// The category is carried on the wire as its underlying int, under field id 2.
  /// </summary>
  public WidgetCategory Category
  {
    get
    {
      return _category;
    }
    set
    {
      __isset.category = true;
      this._category = value;
    }
  }

  /// <summary>
  /// The size is likewise sent as an int, under field id 3.
  /// </summary>
  public WidgetSize Size
  {
    get
    {
      return _size;
    }
    set
    {
      __isset.size = true;
      this._size = value;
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

  public string Message
  {
    get
    {
      return _message;
    }
    set
    {
      __isset.message = true;
      this._message = value;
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

  public string Picture
  {
    get
    {
      return _picture;
    }
    set
    {
      __isset.picture = true;
      this._picture = value;
    }
  }

  public string ProductId
  {
    get
    {
      return _productId;
    }
    set
    {
      __isset.productId = true;
      this._productId = value;
    }
  }

  /// <summary>
  /// Both call-to-action slots are serialized through the nested struct's own Read and Write.
  /// </summary>
  public CallToActionData CallToAction1
  {
    get
    {
      return _callToAction1;
    }
    set
    {
      __isset.callToAction1 = true;
      this._callToAction1 = value;
    }
  }

  public CallToActionData CallToAction2
  {
    get
    {
      return _callToAction2;
    }
    set
    {
      __isset.callToAction2 = true;
      this._callToAction2 = value;
    }
  }


  /// <summary>
  /// A new instance has every flag false, so writing it produces only the struct header and a Stop
  /// marker.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool category;
    public bool size;
    public bool title;
    public bool message;
    public bool caption;
    public bool picture;
    public bool productId;
    public bool callToAction1;
    public bool callToAction2;
  }

  public ActivityLogCustomPackData() {
  }

  /// <summary>
  /// Field order on the wire does not matter, and an id that repeats overwrites the earlier value.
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
            // The int is cast without a range check, so an unknown number becomes an unnamed enum
            // value and survives a read-write round trip unchanged.
            Category = (WidgetCategory)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Size = (WidgetSize)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Title = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            Message = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            Caption = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            Picture = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.String) {
            ProductId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.Struct) {
            // A new CallToActionData is made for each occurrence; the previous reference, if any,
            // is replaced.
            CallToAction1 = new CallToActionData();
            CallToAction1.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            CallToAction2 = new CallToActionData();
            CallToAction2.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // Unknown ids are skipped whole, including nested structs and lists, so the stream stays
        // aligned.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs for skipped fields too, keeping begin and end calls paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// When forceIsSet is true, every field is written whatever its flag or null state.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ActivityLogCustomPackData");
    oprot.WriteStructBegin(struc);
    // One TField is reused, and each block overwrites its Name, Type and ID before writing.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    // Enum fields have no null state, so a flagged default value is still written as its int.
    if (__isset.category || forceIsSet) {
      field.Name = "category";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Category);
      oprot.WriteFieldEnd();
    }
    if (__isset.size || forceIsSet) {
      field.Name = "size";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Size);
      oprot.WriteFieldEnd();
    }
    if (Title != null && __isset.title || forceIsSet) {
      field.Name = "title";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Title);
      oprot.WriteFieldEnd();
    }
    if (Message != null && __isset.message || forceIsSet) {
      field.Name = "message";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Message);
      oprot.WriteFieldEnd();
    }
    if (Caption != null && __isset.caption || forceIsSet) {
      field.Name = "caption";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Caption);
      oprot.WriteFieldEnd();
    }
    if (Picture != null && __isset.picture || forceIsSet) {
      field.Name = "picture";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Picture);
      oprot.WriteFieldEnd();
    }
    if (ProductId != null && __isset.productId || forceIsSet) {
      field.Name = "productId";
      field.Type = TType.String;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductId);
      oprot.WriteFieldEnd();
    }
    // The nested struct writes its own fields and Stop marker between this field's begin and end.
    if (CallToAction1 != null && __isset.callToAction1 || forceIsSet) {
      field.Name = "callToAction1";
      field.Type = TType.Struct;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      CallToAction1.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (CallToAction2 != null && __isset.callToAction2 || forceIsSet) {
      field.Name = "callToAction2";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      CallToAction2.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Fields are listed in id order, separated by ", ". For example, with Id "p1" and Title "T" set,
  /// the result is "ActivityLogCustomPackData(Id: p1, Title: T)".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActivityLogCustomPackData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.category) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Category: ");
      __sb.Append(Category);
    }
    if (__isset.size) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Size: ");
      __sb.Append(Size);
    }
    if (Title != null && __isset.title) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Title: ");
      __sb.Append(Title);
    }
    if (Message != null && __isset.message) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Message: ");
      __sb.Append(Message);
    }
    if (Caption != null && __isset.caption) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Caption: ");
      __sb.Append(Caption);
    }
    if (Picture != null && __isset.picture) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Picture: ");
      __sb.Append(Picture);
    }
    if (ProductId != null && __isset.productId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductId: ");
      __sb.Append(ProductId);
    }
    if (CallToAction1 != null && __isset.callToAction1) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CallToAction1: ");
      // The outer check has already excluded null, so this branch always calls ToString.
      __sb.Append(CallToAction1== null ? "<null>" : CallToAction1.ToString());
    }
    if (CallToAction2 != null && __isset.callToAction2) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CallToAction2: ");
      __sb.Append(CallToAction2== null ? "<null>" : CallToAction2.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy. The strings and both CallToActionData objects are shared
  /// with the original, while the __isset struct is copied by value, so later flag changes stay
  /// separate.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
