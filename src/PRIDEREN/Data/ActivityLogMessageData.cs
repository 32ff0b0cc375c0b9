/*
 * Holds one activity-log message record and moves it to and from a Thrift protocol stream. Every
 * property setter records in the public __isset struct that its field was assigned. Read fills the
 * object through those setters, so each decoded field ends up both stored and flagged. Write and
 * ToString then check the same flags, plus a null check for reference types, to decide which of
 * the 21 numbered fields to emit or print. Clone gives a shallow copy that shares lists and nested
 * structs with the source.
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
/// <summary>
/// Serializable marks the type for .NET runtime serialization as well as the Thrift Read and Write
/// paths below; all of its state, including __isset, lives in instance fields.
/// </summary>
[Serializable]
public class ActivityLogMessageData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing fields have no initializers: strings, lists and nested structs start null, bools start
  /// false, and enum fields start at underlying value 0. Assigning a backing field directly instead
  /// of through its property leaves the matching __isset flag untouched.
  /// </summary>
  private string _id;
  private WidgetCategory _category;
  private WidgetSize _size;
  private string _title;
  private List<string> _titleLocVariable;
  private string _message;
  private List<string> _messageTitleLocVariable;
  private List<string> _variables;
  private string _background;
  private ColorData _backgroundSolidColor;
  private string _picture;
  private CallToActionData _callToAction1;
  private CallToActionData _callToAction2;
  private bool _claimed;
  private bool _expirationCountdown;
  private string _expirationDate;
  private string _giftId;
  private string _productId;
  private ReferralType _referralType;
  private bool _showRemoveButton;
  private OnBoardingBehaviorType _onBoardingBehaviorType;

  /// <summary>
  /// Each setter raises the field's __isset flag before storing, even when the assigned value is
  /// null. A raised flag therefore means "assigned", not "non-null", and Write and ToString add
  /// their own null checks for reference-typed fields.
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
  /// Enum values travel as 32-bit integers: field 2 here, 3 for Size, 19 for ReferralType and 21
  /// for OnBoardingBehaviorType. Read casts any incoming int without checking that it is a defined
  /// member.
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

  /// <summary>
  /// The list is stored by reference, so later changes to the caller's list show up here and in
  /// Write output.
  /// </summary>
  public List<string> TitleLocVariable
  {
    get
    {
      return _titleLocVariable;
    }
    set
    {
      __isset.titleLocVariable = true;
      this._titleLocVariable = value;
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

  public List<string> MessageTitleLocVariable
  {
    get
    {
      return _messageTitleLocVariable;
    }
    set
    {
      __isset.messageTitleLocVariable = true;
      this._messageTitleLocVariable = value;
    }
  }

  public List<string> Variables
  {
    get
    {
      return _variables;
    }
    set
    {
      __isset.variables = true;
      this._variables = value;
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

  /// <summary>
  /// Nested structs are also stored by reference; Read and Write hand them the protocol and let
  /// them encode or decode themselves.
  /// </summary>
  public ColorData BackgroundSolidColor
  {
    get
    {
      return _backgroundSolidColor;
    }
    set
    {
      __isset.backgroundSolidColor = true;
      this._backgroundSolidColor = value;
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
  /// Bool and enum properties cannot be null, so their flags alone decide whether Write emits them.
  /// A false value that was set explicitly is still written once its flag is up.
  /// </summary>
  public bool Claimed
  {
    get
    {
      return _claimed;
    }
    set
    {
      __isset.claimed = true;
      this._claimed = value;
    }
  }

  public bool ExpirationCountdown
  {
    get
    {
      return _expirationCountdown;
    }
    set
    {
      __isset.expirationCountdown = true;
      this._expirationCountdown = value;
    }
  }

  public string ExpirationDate
  {
    get
    {
      return _expirationDate;
    }
    set
    {
      __isset.expirationDate = true;
      this._expirationDate = value;
    }
  }

  public string GiftId
  {
    get
    {
      return _giftId;
    }
    set
    {
      __isset.giftId = true;
      this._giftId = value;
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

  public ReferralType ReferralType
  {
    get
    {
      return _referralType;
    }
    set
    {
      __isset.referralType = true;
      this._referralType = value;
    }
  }

  public bool ShowRemoveButton
  {
    get
    {
      return _showRemoveButton;
    }
    set
    {
      __isset.showRemoveButton = true;
      this._showRemoveButton = value;
    }
  }

  public OnBoardingBehaviorType OnBoardingBehaviorType
  {
    get
    {
      return _onBoardingBehaviorType;
    }
    set
    {
      __isset.onBoardingBehaviorType = true;
      this._onBoardingBehaviorType = value;
    }
  }


  /// <summary>
  /// Public and mutable: code can raise or clear a flag directly to include or suppress a field in
  /// Write and ToString without touching the value. Because Isset is a struct stored in a field,
  /// MemberwiseClone copies it with the object instead of sharing it.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool category;
    public bool size;
    public bool title;
    public bool titleLocVariable;
    public bool message;
    public bool messageTitleLocVariable;
    public bool variables;
    public bool background;
    public bool backgroundSolidColor;
    public bool picture;
    public bool callToAction1;
    public bool callToAction2;
    public bool claimed;
    public bool expirationCountdown;
    public bool expirationDate;
    public bool giftId;
    public bool productId;
    public bool referralType;
    public bool showRemoveButton;
    public bool onBoardingBehaviorType;
  }

  /// <summary>
  /// Leaves every field at its default and every flag false, so Write on a fresh instance emits
  /// only the struct framing and stop marker unless forceIsSet is passed.
  /// </summary>
  public ActivityLogMessageData() {
  }

  /// <summary>
  /// Decodes a struct from iprot by looping over field headers until the Stop marker and
  /// dispatching on field ID. Fields are assigned through the properties, so each decoded one gets
  /// its flag set. Nothing is reset first, so fields absent from the stream keep whatever value and
  /// flag the object already had. A known ID that arrives with an unexpected wire type is skipped
  /// just like an unknown ID, so a type mismatch drops that field without throwing.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    // The loop has no count; it ends only when the protocol returns a header of type Stop.
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      // Dispatch is by numeric ID, not by name, and the IDs match those used in Write; for
      // example, ID 4 is Title in both.
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.String) {
            Id = iprot.ReadString();
          } else { 
            // Skip consumes the value according to its wire type, so the next ReadFieldBegin
            // starts at the following header.
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            // The cast has no range check. An incoming 99 is stored as (WidgetCategory)99 even if
            // no member has that value, and Write sends 99 back unchanged.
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so if field 5 appears twice only the second
              // occurrence survives; elements are not merged.
              TitleLocVariable = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              // The element count comes from the list header, and each iteration reads exactly one
              // string. With a count of 2 the loop calls ReadString twice and then ReadListEnd. A
              // count of 0 yields an empty, non-null list with its flag set.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                TitleLocVariable.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.String) {
            Message = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              MessageTitleLocVariable = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                MessageTitleLocVariable.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              Variables = new List<string>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                string _elem9 = null;
                _elem9 = iprot.ReadString();
                Variables.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.String) {
            Background = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.Struct) {
            // A fresh ColorData reads itself from the same protocol, consuming the nested struct
            // up to its own end before the outer loop takes the next header.
            BackgroundSolidColor = new ColorData();
            BackgroundSolidColor.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 11:
          if (field.Type == TType.String) {
            Picture = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 12:
          if (field.Type == TType.Struct) {
            CallToAction1 = new CallToActionData();
            CallToAction1.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 13:
          if (field.Type == TType.Struct) {
            CallToAction2 = new CallToActionData();
            CallToAction2.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 14:
          if (field.Type == TType.Bool) {
            Claimed = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 15:
          if (field.Type == TType.Bool) {
            ExpirationCountdown = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 16:
          if (field.Type == TType.String) {
            ExpirationDate = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 17:
          if (field.Type == TType.String) {
            GiftId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 18:
          if (field.Type == TType.String) {
            ProductId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 19:
          if (field.Type == TType.I32) {
            ReferralType = (ReferralType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 20:
          if (field.Type == TType.Bool) {
            ShowRemoveButton = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 21:
          if (field.Type == TType.I32) {
            OnBoardingBehaviorType = (OnBoardingBehaviorType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // IDs not listed above are skipped rather than rejected, so extra fields in the stream do
        // not stop decoding.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // ReadFieldEnd runs after every field, including skipped ones, keeping the field begin and
      // end calls paired.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Encodes the object as a Thrift struct, writing fields in ascending ID order from 1 to 21 and
  /// finishing with a stop marker. A field is written when its flag is set and, for strings, lists
  /// and nested structs, its value is non-null. Because &amp;&amp; binds tighter than ||,
  /// forceIsSet alone is enough to enter every branch. For example, with only Title assigned "Hi",
  /// the output is the struct header, field 4 of type String holding "Hi", then the stop marker.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ActivityLogMessageData");
    oprot.WriteStructBegin(struc);
    // A single TField instance is reused, so every branch must overwrite Name, Type and ID before
    // calling WriteFieldBegin.
    TField field = new TField();
    // A string property set to null keeps its raised flag but is left out here, because both the
    // flag and a non-null value are required unless forceIsSet is passed.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    // Value-typed fields have no null check; the flag or forceIsSet alone decides.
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
    if (TitleLocVariable != null && __isset.titleLocVariable || forceIsSet) {
      field.Name = "titleLocVariable";
      field.Type = TType.List;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      {
        // The list header carries the element type and the Count taken before the loop, so the
        // loop must write exactly that many strings.
        oprot.WriteListBegin(new TList(TType.String, TitleLocVariable.Count));
        foreach (string _iter10 in TitleLocVariable)
        {
          oprot.WriteString(_iter10);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Message != null && __isset.message || forceIsSet) {
      field.Name = "message";
      field.Type = TType.String;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Message);
      oprot.WriteFieldEnd();
    }
    if (MessageTitleLocVariable != null && __isset.messageTitleLocVariable || forceIsSet) {
      field.Name = "messageTitleLocVariable";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, MessageTitleLocVariable.Count));
        foreach (string _iter11 in MessageTitleLocVariable)
        {
          oprot.WriteString(_iter11);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Variables != null && __isset.variables || forceIsSet) {
      field.Name = "variables";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Variables.Count));
        foreach (string _iter12 in Variables)
        {
          oprot.WriteString(_iter12);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (BackgroundSolidColor != null && __isset.backgroundSolidColor || forceIsSet) {
      field.Name = "backgroundSolidColor";
      field.Type = TType.Struct;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      // The nested struct writes itself into the same protocol between this field's begin and end
      // calls. It is called without forceIsSet, so its own flags govern its contents.
      BackgroundSolidColor.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Picture != null && __isset.picture || forceIsSet) {
      field.Name = "picture";
      field.Type = TType.String;
      field.ID = 11;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Picture);
      oprot.WriteFieldEnd();
    }
    if (CallToAction1 != null && __isset.callToAction1 || forceIsSet) {
      field.Name = "callToAction1";
      field.Type = TType.Struct;
      field.ID = 12;
      oprot.WriteFieldBegin(field);
      CallToAction1.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (CallToAction2 != null && __isset.callToAction2 || forceIsSet) {
      field.Name = "callToAction2";
      field.Type = TType.Struct;
      field.ID = 13;
      oprot.WriteFieldBegin(field);
      CallToAction2.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.claimed || forceIsSet) {
      field.Name = "claimed";
      field.Type = TType.Bool;
      field.ID = 14;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Claimed);
      oprot.WriteFieldEnd();
    }
    if (__isset.expirationCountdown || forceIsSet) {
      field.Name = "expirationCountdown";
      field.Type = TType.Bool;
      field.ID = 15;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ExpirationCountdown);
      oprot.WriteFieldEnd();
    }
    if (ExpirationDate != null && __isset.expirationDate || forceIsSet) {
      field.Name = "expirationDate";
      field.Type = TType.String;
      field.ID = 16;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ExpirationDate);
      oprot.WriteFieldEnd();
    }
    if (GiftId != null && __isset.giftId || forceIsSet) {
      field.Name = "giftId";
      field.Type = TType.String;
      field.ID = 17;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(GiftId);
      oprot.WriteFieldEnd();
    }
    if (ProductId != null && __isset.productId || forceIsSet) {
      field.Name = "productId";
      field.Type = TType.String;
      field.ID = 18;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductId);
      oprot.WriteFieldEnd();
    }
    if (__isset.referralType || forceIsSet) {
      field.Name = "referralType";
      field.Type = TType.I32;
      field.ID = 19;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)ReferralType);
      oprot.WriteFieldEnd();
    }
    if (__isset.showRemoveButton || forceIsSet) {
      field.Name = "showRemoveButton";
      field.Type = TType.Bool;
      field.ID = 20;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(ShowRemoveButton);
      oprot.WriteFieldEnd();
    }
    if (__isset.onBoardingBehaviorType || forceIsSet) {
      field.Name = "onBoardingBehaviorType";
      field.Type = TType.I32;
      field.ID = 21;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)OnBoardingBehaviorType);
      oprot.WriteFieldEnd();
    }
    // Read's loop waits for this stop marker; without it, a reader would keep consuming headers
    // past the end of this struct.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Builds a one-line description listing, in ID order, only the fields that are flagged and, for
  /// reference types, non-null. With Id "a" and Claimed true it returns "ActivityLogMessageData(Id:
  /// a, Claimed: True)". With nothing set it returns "ActivityLogMessageData()".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ActivityLogMessageData(");
    // __first suppresses the separator before the first printed field, so commas appear only
    // between entries.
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
      // Enum values print by member name, and an undefined value such as 99 prints as the number.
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
    if (TitleLocVariable != null && __isset.titleLocVariable) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TitleLocVariable: ");
      // Append(object) uses the List's own ToString, which gives the list's type name rather than
      // its elements.
      __sb.Append(TitleLocVariable);
    }
    if (Message != null && __isset.message) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Message: ");
      __sb.Append(Message);
    }
    if (MessageTitleLocVariable != null && __isset.messageTitleLocVariable) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("MessageTitleLocVariable: ");
      __sb.Append(MessageTitleLocVariable);
    }
    if (Variables != null && __isset.variables) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Variables: ");
      __sb.Append(Variables);
    }
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (BackgroundSolidColor != null && __isset.backgroundSolidColor) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("BackgroundSolidColor: ");
      // Nested structs print through their own ToString, so their output depends on their own
      // flags.
      __sb.Append(BackgroundSolidColor== null ? "<null>" : BackgroundSolidColor.ToString());
    }
    if (Picture != null && __isset.picture) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Picture: ");
      __sb.Append(Picture);
    }
    if (CallToAction1 != null && __isset.callToAction1) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CallToAction1: ");
      __sb.Append(CallToAction1== null ? "<null>" : CallToAction1.ToString());
    }
    if (CallToAction2 != null && __isset.callToAction2) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("CallToAction2: ");
      __sb.Append(CallToAction2== null ? "<null>" : CallToAction2.ToString());
    }
    if (__isset.claimed) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Claimed: ");
      __sb.Append(Claimed);
    }
    if (__isset.expirationCountdown) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExpirationCountdown: ");
      __sb.Append(ExpirationCountdown);
    }
    if (ExpirationDate != null && __isset.expirationDate) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExpirationDate: ");
      __sb.Append(ExpirationDate);
    }
    if (GiftId != null && __isset.giftId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GiftId: ");
      __sb.Append(GiftId);
    }
    if (ProductId != null && __isset.productId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductId: ");
      __sb.Append(ProductId);
    }
    if (__isset.referralType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ReferralType: ");
      __sb.Append(ReferralType);
    }
    if (__isset.showRemoveButton) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ShowRemoveButton: ");
      __sb.Append(ShowRemoveButton);
    }
    if (__isset.onBoardingBehaviorType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("OnBoardingBehaviorType: ");
      __sb.Append(OnBoardingBehaviorType);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Returns a shallow copy via MemberwiseClone. Value fields and the __isset flags are copied,
  /// while lists and the nested ColorData and CallToActionData objects are shared. Mutating a list
  /// through the clone therefore also changes it in the original.
  /// </summary>
  public ActivityLogMessageData Clone()
  {
    return (ActivityLogMessageData)MemberwiseClone();
  }

  /// <summary>
  /// The explicit ICloneable implementation forwards to the typed Clone, so callers going through
  /// the interface get the same shallow copy, typed as object.
  /// </summary>
  object ICloneable.Clone()
  {
    return Clone();
  }
}
}
