/*
 * Holds the data for one store product and moves it to and from a Thrift protocol stream. Each
 * property setter also raises a matching flag in the public __isset struct. Write uses those
 * flags, plus a null check for reference-typed fields, to decide which fields go on the wire. Read
 * fills the properties through the same setters, so fields it decodes come back flagged. ToString
 * lists only flagged fields. GetCopy, CopyTo and Clone are three different ways of duplicating an
 * instance: a fresh Id with some fields copied, some fields copied onto an existing target, or a
 * shallow memberwise copy.
 */
using System;
using System.Text;
using System.Collections.Generic;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
  /// <summary>
  /// Each private field below backs one property. The numeric field IDs used on the wire are fixed
  /// in Read and Write, not here, so the order in which these fields are declared has no effect on
  /// the encoding.
  /// </summary>
  [System.Serializable] public class ProductStoreData : TBase, IComponent, ICloneable 
  {
    /// <summary>
    /// Set by Read from field 1, and by GetCopy to a new GUID string. CopyTo never writes it, so a
    /// target keeps its own Id.
    /// </summary>
    private string _id;
    private bool _enabled;
    private bool _consumable;
    private string _name;
    private string _description;
    private string _caption;
    private string _productBanner;
    /// <summary>
    /// Holds the list reference given to the setter or built by Read, not a copy. A caller that
    /// keeps the list can still change what the next Write emits.
    /// </summary>
    private List<DateRange> _dates;
    private int _maxPurchase;
    private long _timer;
    private WidgetPromotionLayout _promoLayout;
    private string _nameLocKey;
    /// <summary>
    /// Enum-typed fields such as this one and _promoLayout travel as plain I32 values; see the
    /// casts in Read and Write.
    /// </summary>
    private ProductVaultType _vaultType;
    private string _boosterBackground;
    private string _iconTop;
    private string _iconMiddle;
    private string _longDescription;
    private string _skuPromotionReference;
    private string _offerLocKey;
    private string _purchaseGroup;
    private List<string> _purchaseGroups;
    private bool _hidesLongDates;
    /// <summary>
    /// _visibleSegments and _purchasableSegments have the same element type but separate IDs (25
    /// and 26) and separate flags.
    /// </summary>
    private List<SegmentData> _visibleSegments;
    private List<SegmentData> _purchasableSegments;
    private string _unlockTextKey;
    private CallToActionData _callToAction;
    private bool _cardTextNoAlpha;
    private string _displayTimerFromSegment;
    private List<string> _localizedParams;
    private string _giftRewardReferenceName;
    private string _iconPath;
    private string _iconName;
    private ColorData _color;

    /// <summary>
    /// One flag per field. Each is raised by its property setter and never lowered anywhere in this
    /// class. The flag is what separates a field deliberately given a default value (for example
    /// Enabled = false) from one never touched, which the value alone cannot show for bool, int,
    /// long and enum fields.
    /// </summary>
    [System.Serializable] public struct Isset {
      public bool id;
      public bool enabled;
      public bool consumable;
      public bool name;
      public bool description;
      public bool caption;
      public bool productBanner;
      public bool dates;
      public bool maxPurchase;
      public bool timer;
      public bool promoLayout;
      public bool nameLocKey;
      public bool vaultType;
      public bool boosterBackground;
      public bool iconTop;
      public bool iconMiddle;
      public bool longDescription;
      public bool skuPromotionReference;
      public bool offerLocKey;
      public bool purchaseGroup;
      public bool purchaseGroups;
      public bool hidesLongDates;
      public bool visibleSegments;
      public bool purchasableSegments;
      public bool unlockTextKey;
      public bool callToAction;
      public bool cardTextNoAlpha;
      public bool displayTimerFromSegment;
      public bool localizedParams;
      public bool giftRewardReferenceName;
      public bool iconPath;
      public bool iconName;
      public bool color;
    }

    /// <summary>
    /// Leaves every field at its CLR default and every __isset flag false. Write on a fresh
    /// instance therefore emits only the struct markers and the stop field.
    /// </summary>
    public ProductStoreData() {
    }

    /// <summary>
    /// Assigning any value, null included, raises __isset.id. Write still leaves field 1 out while
    /// Id is null, because it tests both the flag and the value.
    /// </summary>
    public string Id {
      get {
        return _id;
      }
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    /// <summary>
    /// For value-typed properties like this one, the flag alone decides whether Write emits the
    /// field: setting Enabled = false still writes field 2 holding false.
    /// </summary>
    public bool Enabled {
      get {
        return _enabled;
      }
      set {
        __isset.enabled = true;
        this._enabled = value;
      }
    }

    public bool Consumable {
      get {
        return _consumable;
      }
      set {
        __isset.consumable = true;
        this._consumable = value;
      }
    }

    public string Name {
      get {
        return _name;
      }
      set {
        __isset.name = true;
        this._name = value;
      }
    }

    public string Description {
      get {
        return _description;
      }
      set {
        __isset.description = true;
        this._description = value;
      }
    }

    public string Caption {
      get {
        return _caption;
      }
      set {
        __isset.caption = true;
        this._caption = value;
      }
    }

    public string ProductBanner {
      get {
        return _productBanner;
      }
      set {
        __isset.productBanner = true;
        this._productBanner = value;
      }
    }

    /// <summary>
    /// Stores the caller's list reference as is; later changes made through that reference show up
    /// in the next Write or ToString.
    /// </summary>
    public List<DateRange> Dates {
      get {
        return _dates;
      }
      set {
        __isset.dates = true;
        this._dates = value;
      }
    }

    public int MaxPurchase {
      get {
        return _maxPurchase;
      }
      set {
        __isset.maxPurchase = true;
        this._maxPurchase = value;
      }
    }

    /// <summary>
    /// Encoded as an I64 under field 12. No unit or range is enforced here.
    /// </summary>
    public long Timer {
      get {
        return _timer;
      }
      set {
        __isset.timer = true;
        this._timer = value;
      }
    }

    /// <summary>
    /// Read casts any int from the stream to this enum without a range check, so PromoLayout may
    /// hold a number that has no named member.
    /// </summary>
    public WidgetPromotionLayout PromoLayout {
      get {
        return _promoLayout;
      }
      set {
        __isset.promoLayout = true;
        this._promoLayout = value;
      }
    }

    public string NameLocKey {
      get {
        return _nameLocKey;
      }
      set {
        __isset.nameLocKey = true;
        this._nameLocKey = value;
      }
    }

    public ProductVaultType VaultType {
      get {
        return _vaultType;
      }
      set {
        __isset.vaultType = true;
        this._vaultType = value;
      }
    }

    public string BoosterBackground {
      get {
        return _boosterBackground;
      }
      set {
        __isset.boosterBackground = true;
        this._boosterBackground = value;
      }
    }

    public string IconTop {
      get {
        return _iconTop;
      }
      set {
        __isset.iconTop = true;
        this._iconTop = value;
      }
    }

    public string IconMiddle {
      get {
        return _iconMiddle;
      }
      set {
        __isset.iconMiddle = true;
        this._iconMiddle = value;
      }
    }

    public string LongDescription {
      get {
        return _longDescription;
      }
      set {
        __isset.longDescription = true;
        this._longDescription = value;
      }
    }

    public string SkuPromotionReference {
      get {
        return _skuPromotionReference;
      }
      set {
        __isset.skuPromotionReference = true;
        this._skuPromotionReference = value;
      }
    }

    public string OfferLocKey {
      get {
        return _offerLocKey;
      }
      set {
        __isset.offerLocKey = true;
        this._offerLocKey = value;
      }
    }

    public string PurchaseGroup {
      get {
        return _purchaseGroup;
      }
      set {
        __isset.purchaseGroup = true;
        this._purchaseGroup = value;
      }
    }

    public List<string> PurchaseGroups {
      get {
        return _purchaseGroups;
      }
      set {
        __isset.purchaseGroups = true;
        this._purchaseGroups = value;
      }
    }

    public bool HidesLongDates {
      get {
        return _hidesLongDates;
      }
      set {
        __isset.hidesLongDates = true;
        this._hidesLongDates = value;
      }
    }

    public List<SegmentData> VisibleSegments {
      get {
        return _visibleSegments;
      }
      set {
        __isset.visibleSegments = true;
        this._visibleSegments = value;
      }
    }

    public List<SegmentData> PurchasableSegments {
      get {
        return _purchasableSegments;
      }
      set {
        __isset.purchasableSegments = true;
        this._purchasableSegments = value;
      }
    }

    public string UnlockTextKey {
      get {
        return _unlockTextKey;
      }
      set {
        __isset.unlockTextKey = true;
        this._unlockTextKey = value;
      }
    }

    /// <summary>
    /// Nested struct. Read replaces it with a new CallToActionData before decoding into it, and
    /// Write hands its body to CallToAction.Write.
    /// </summary>
    public CallToActionData CallToAction {
      get {
        return _callToAction;
      }
      set {
        __isset.callToAction = true;
        this._callToAction = value;
      }
    }

    public bool CardTextNoAlpha {
      get {
        return _cardTextNoAlpha;
      }
      set {
        __isset.cardTextNoAlpha = true;
        this._cardTextNoAlpha = value;
      }
    }

    public string DisplayTimerFromSegment {
      get {
        return _displayTimerFromSegment;
      }
      set {
        __isset.displayTimerFromSegment = true;
        this._displayTimerFromSegment = value;
      }
    }

    public List<string> LocalizedParams {
      get {
        return _localizedParams;
      }
      set {
        __isset.localizedParams = true;
        this._localizedParams = value;
      }
    }

    public string GiftRewardReferenceName {
      get {
        return _giftRewardReferenceName;
      }
      set {
        __isset.giftRewardReferenceName = true;
        this._giftRewardReferenceName = value;
      }
    }

    public string IconPath {
      get {
        return _iconPath;
      }
      set {
        __isset.iconPath = true;
        this._iconPath = value;
      }
    }

    public string IconName {
      get {
        return _iconName;
      }
      set {
        __isset.iconName = true;
        this._iconName = value;
      }
    }

    public ColorData Color {
      get {
        return _color;
      }
      set {
        __isset.color = true;
        this._color = value;
      }
    }

    /// <summary>
    /// Public and mutable, so outside code can raise or clear flags directly. That changes what
    /// Write and ToString include without touching the values.
    /// </summary>
    public Isset __isset;

    /// <summary>
    /// Decodes one struct from iprot into this instance, looping over field headers until the stop
    /// marker. A known ID with the expected wire type is assigned through its property setter,
    /// which raises its __isset flag. A known ID with another wire type, or any unknown ID, is
    /// skipped and leaves the property and its flag untouched. Fields absent from the stream are
    /// not reset, so reading into a used instance leaves earlier values mixed with the newly read
    /// ones.
    /// </summary>
    public void Read (TProtocol iprot)
    {
      TField field;
      // Opens the struct context that ReadStructEnd closes after the loop; the two calls bracket
      // all the field reads.
      iprot.ReadStructBegin();
      while (true)
      {
        // Each pass reads one field header, which gives the wire type and numeric ID; the value
        // itself is read by the matching case below.
        field = iprot.ReadFieldBegin();
        // The stop marker that Write emits with WriteFieldStop ends the struct. The loop has no
        // other exit.
        if (field.Type == TType.Stop) { 
          break;
        }
        // Dispatch is on the numeric ID, not the field name, so only the IDs have to agree between
        // writer and reader. IDs 6 and 7 have no case and fall to default.
        switch (field.ID)
        {
          case 1:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
            } else { 
              // Type mismatch: Skip consumes the value whatever its type, so the next
              // ReadFieldBegin starts at a field boundary. For example, a field 1 sent as I32
              // leaves Id unchanged and __isset.id not raised.
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.Bool) {
              Enabled = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.Bool) {
              Consumable = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.String) {
              Name = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.String) {
              Description = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // The IDs jump from 5 to 8 here; a field 6 or 7 in the stream is consumed by the default
          // branch.
          case 8:
            if (field.Type == TType.String) {
              Caption = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.String) {
              ProductBanner = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            // A list field is a header with an element type and count, then that many elements,
            // then ReadListEnd. For example, a header with Count 3 produces three DateRange
            // objects, appended in stream order.
            if (field.Type == TType.List) {
              {
                // A new list replaces any earlier Dates on every read, so a repeated read never
                // appends to an old list. The element type in the list header is not checked
                // against Struct.
                Dates = new List<DateRange>();
                // A count of 0 still leaves Dates as an empty, flagged list rather than null.
                TList _list4 = iprot.ReadListBegin();
                for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
                {
                  DateRange _elem6;
                  _elem6 = new DateRange();
                  // Each DateRange decodes its own nested struct, consuming bytes up to its own
                  // stop marker before the next element starts.
                  _elem6.Read(iprot);
                  Dates.Add(_elem6);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.I32) {
              MaxPurchase = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.I64) {
              Timer = iprot.ReadI64();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.I32) {
              // The raw I32 is cast straight to the enum. An unnamed number survives the cast and
              // is written back unchanged by Write.
              PromoLayout = (WidgetPromotionLayout)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.String) {
              NameLocKey = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.I32) {
              VaultType = (ProductVaultType)iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.String) {
              BoosterBackground = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.String) {
              IconTop = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.String) {
              IconMiddle = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.String) {
              LongDescription = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.String) {
              SkuPromotionReference = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.String) {
              OfferLocKey = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.String) {
              PurchaseGroup = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.List) {
              {
                // The strings in the list are read one by one with ReadString. An empty list still
                // sets PurchaseGroups to an empty list and raises its flag.
                PurchaseGroups = new List<string>();
                TList _list7 = iprot.ReadListBegin();
                for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
                {
                  string _elem9;
                  _elem9 = iprot.ReadString();
                  PurchaseGroups.Add(_elem9);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.Bool) {
              HidesLongDates = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.List) {
              {
                // VisibleSegments and PurchasableSegments (field 26) are decoded the same way but
                // into separate lists. Identical segment data in both fields yields distinct
                // objects.
                VisibleSegments = new List<SegmentData>();
                TList _list10 = iprot.ReadListBegin();
                for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
                {
                  SegmentData _elem12;
                  _elem12 = new SegmentData();
                  _elem12.Read(iprot);
                  VisibleSegments.Add(_elem12);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.List) {
              {
                PurchasableSegments = new List<SegmentData>();
                TList _list13 = iprot.ReadListBegin();
                for( int _i14 = 0; _i14 < _list13.Count; ++_i14)
                {
                  SegmentData _elem15;
                  _elem15 = new SegmentData();
                  _elem15.Read(iprot);
                  PurchasableSegments.Add(_elem15);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 27:
            if (field.Type == TType.String) {
              UnlockTextKey = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 28:
            if (field.Type == TType.Struct) {
              // The object is created before its Read so the nested decode has a target. The
              // setter raises __isset.callToAction before any nested bytes are read.
              CallToAction = new CallToActionData();
              CallToAction.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 29:
            if (field.Type == TType.Bool) {
              CardTextNoAlpha = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 30:
            if (field.Type == TType.String) {
              DisplayTimerFromSegment = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 31:
            if (field.Type == TType.List) {
              {
                // Same string-list pattern as PurchaseGroups: a new list on each read, with
                // elements in stream order.
                LocalizedParams = new List<string>();
                TList _list16 = iprot.ReadListBegin();
                for( int _i17 = 0; _i17 < _list16.Count; ++_i17)
                {
                  string _elem18;
                  _elem18 = iprot.ReadString();
                  LocalizedParams.Add(_elem18);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 32:
            if (field.Type == TType.String) {
              GiftRewardReferenceName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 33:
            if (field.Type == TType.String) {
              IconPath = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 34:
            if (field.Type == TType.String) {
              IconName = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 35:
            if (field.Type == TType.Struct) {
              Color = new ColorData();
              Color.Read(iprot);
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs, including 6 and 7, are skipped rather than rejected, so data carrying
          // extra fields still reads. Their values are not kept, so a later Write does not emit
          // them.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // Closes every field, whether it was decoded, skipped or unknown, which keeps the
        // field-begin and field-end protocol calls balanced.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Encodes the instance to oprot as struct ProductStoreData, one field at a time in ascending
    /// ID order, then a stop field. A reference-typed field is written only if it is non-null and
    /// flagged; a value-typed field only if it is flagged. forceIsSet overrides both tests for
    /// every field, because each condition parses as (value != null &amp;&amp; flag) || forceIsSet.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("ProductStoreData");
      oprot.WriteStructBegin(struc);
      // One TField is reused for every field. Its Name, Type and ID are overwritten before each
      // WriteFieldBegin, so all three assignments must stay with each field block.
      TField field = new TField();
      // Example: after Id = null, __isset.id is true but the null test fails, so field 1 is left
      // out. After Id = "x", field 1 is written as a String.
      if (Id != null && __isset.id || forceIsSet) {
        field.Name = "id";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Id);
        oprot.WriteFieldEnd();
      }
      // Example: a fresh instance that never had Enabled assigned writes no field 2, while one
      // given Enabled = false writes field 2 holding false.
      if (__isset.enabled || forceIsSet) {
        field.Name = "enabled";
        field.Type = TType.Bool;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Enabled);
        oprot.WriteFieldEnd();
      }
      if (__isset.consumable || forceIsSet) {
        field.Name = "consumable";
        field.Type = TType.Bool;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(Consumable);
        oprot.WriteFieldEnd();
      }
      if (Name != null && __isset.name || forceIsSet) {
        field.Name = "name";
        field.Type = TType.String;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Name);
        oprot.WriteFieldEnd();
      }
      if (Description != null && __isset.description || forceIsSet) {
        field.Name = "description";
        field.Type = TType.String;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Description);
        oprot.WriteFieldEnd();
      }
      if (Caption != null && __isset.caption || forceIsSet) {
        field.Name = "caption";
        field.Type = TType.String;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Caption);
        oprot.WriteFieldEnd();
      }
      if (ProductBanner != null && __isset.productBanner || forceIsSet) {
        field.Name = "productBanner";
        field.Type = TType.String;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(ProductBanner);
        oprot.WriteFieldEnd();
      }
      // The list header carries element type Struct and the current Dates.Count, and exactly that
      // many elements follow. The list must not change while Write runs.
      if (Dates != null && __isset.dates || forceIsSet) {
        field.Name = "dates";
        field.Type = TType.List;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, Dates.Count));
          foreach (DateRange _iter19 in Dates)
          {
            _iter19.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      // A MaxPurchase of 0 is written only when it was explicitly set. An unset 0 is omitted, so a
      // reader keeps whatever value it already had.
      if (__isset.maxPurchase || forceIsSet) {
        field.Name = "maxPurchase";
        field.Type = TType.I32;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MaxPurchase);
        oprot.WriteFieldEnd();
      }
      if (__isset.timer || forceIsSet) {
        field.Name = "timer";
        field.Type = TType.I64;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteI64(Timer);
        oprot.WriteFieldEnd();
      }
      // Enums are written as their underlying int, matching the cast in Read.
      if (__isset.promoLayout || forceIsSet) {
        field.Name = "promoLayout";
        field.Type = TType.I32;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)PromoLayout);
        oprot.WriteFieldEnd();
      }
      if (NameLocKey != null && __isset.nameLocKey || forceIsSet) {
        field.Name = "nameLocKey";
        field.Type = TType.String;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(NameLocKey);
        oprot.WriteFieldEnd();
      }
      if (__isset.vaultType || forceIsSet) {
        field.Name = "vaultType";
        field.Type = TType.I32;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32((int)VaultType);
        oprot.WriteFieldEnd();
      }
      if (BoosterBackground != null && __isset.boosterBackground || forceIsSet) {
        field.Name = "boosterBackground";
        field.Type = TType.String;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(BoosterBackground);
        oprot.WriteFieldEnd();
      }
      if (IconTop != null && __isset.iconTop || forceIsSet) {
        field.Name = "iconTop";
        field.Type = TType.String;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconTop);
        oprot.WriteFieldEnd();
      }
      if (IconMiddle != null && __isset.iconMiddle || forceIsSet) {
        field.Name = "iconMiddle";
        field.Type = TType.String;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconMiddle);
        oprot.WriteFieldEnd();
      }
      if (LongDescription != null && __isset.longDescription || forceIsSet) {
        field.Name = "longDescription";
        field.Type = TType.String;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(LongDescription);
        oprot.WriteFieldEnd();
      }
      if (SkuPromotionReference != null && __isset.skuPromotionReference || forceIsSet) {
        field.Name = "skuPromotionReference";
        field.Type = TType.String;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SkuPromotionReference);
        oprot.WriteFieldEnd();
      }
      if (OfferLocKey != null && __isset.offerLocKey || forceIsSet) {
        field.Name = "offerLocKey";
        field.Type = TType.String;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(OfferLocKey);
        oprot.WriteFieldEnd();
      }
      if (PurchaseGroup != null && __isset.purchaseGroup || forceIsSet) {
        field.Name = "purchaseGroup";
        field.Type = TType.String;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(PurchaseGroup);
        oprot.WriteFieldEnd();
      }
      if (PurchaseGroups != null && __isset.purchaseGroups || forceIsSet) {
        field.Name = "purchaseGroups";
        field.Type = TType.List;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        {
          // The header declares String elements and the count; each entry then goes through
          // WriteString in list order.
          oprot.WriteListBegin(new TList(TType.String, PurchaseGroups.Count));
          foreach (string _iter20 in PurchaseGroups)
          {
            oprot.WriteString(_iter20);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.hidesLongDates || forceIsSet) {
        field.Name = "hidesLongDates";
        field.Type = TType.Bool;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(HidesLongDates);
        oprot.WriteFieldEnd();
      }
      if (VisibleSegments != null && __isset.visibleSegments || forceIsSet) {
        field.Name = "visibleSegments";
        field.Type = TType.List;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, VisibleSegments.Count));
          foreach (SegmentData _iter21 in VisibleSegments)
          {
            _iter21.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PurchasableSegments != null && __isset.purchasableSegments || forceIsSet) {
        field.Name = "purchasableSegments";
        field.Type = TType.List;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PurchasableSegments.Count));
          foreach (SegmentData _iter22 in PurchasableSegments)
          {
            _iter22.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (UnlockTextKey != null && __isset.unlockTextKey || forceIsSet) {
        field.Name = "unlockTextKey";
        field.Type = TType.String;
        field.ID = 27;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(UnlockTextKey);
        oprot.WriteFieldEnd();
      }
      // A nested struct writes its own fields and stop marker between this field's begin and end
      // calls.
      if (CallToAction != null && __isset.callToAction || forceIsSet) {
        field.Name = "callToAction";
        field.Type = TType.Struct;
        field.ID = 28;
        oprot.WriteFieldBegin(field);
        CallToAction.Write(oprot);
        oprot.WriteFieldEnd();
      }
      if (__isset.cardTextNoAlpha || forceIsSet) {
        field.Name = "cardTextNoAlpha";
        field.Type = TType.Bool;
        field.ID = 29;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(CardTextNoAlpha);
        oprot.WriteFieldEnd();
      }
      if (DisplayTimerFromSegment != null && __isset.displayTimerFromSegment || forceIsSet) {
        field.Name = "displayTimerFromSegment";
        field.Type = TType.String;
        field.ID = 30;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(DisplayTimerFromSegment);
        oprot.WriteFieldEnd();
      }
      if (LocalizedParams != null && __isset.localizedParams || forceIsSet) {
        field.Name = "localizedParams";
        field.Type = TType.List;
        field.ID = 31;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.String, LocalizedParams.Count));
          foreach (string _iter23 in LocalizedParams)
          {
            oprot.WriteString(_iter23);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (GiftRewardReferenceName != null && __isset.giftRewardReferenceName || forceIsSet) {
        field.Name = "giftRewardReferenceName";
        field.Type = TType.String;
        field.ID = 32;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(GiftRewardReferenceName);
        oprot.WriteFieldEnd();
      }
      if (IconPath != null && __isset.iconPath || forceIsSet) {
        field.Name = "iconPath";
        field.Type = TType.String;
        field.ID = 33;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconPath);
        oprot.WriteFieldEnd();
      }
      if (IconName != null && __isset.iconName || forceIsSet) {
        field.Name = "iconName";
        field.Type = TType.String;
        field.ID = 34;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(IconName);
        oprot.WriteFieldEnd();
      }
      // Color has the highest ID, so it is written just before the stop field.
      if (Color != null && __isset.color || forceIsSet) {
        field.Name = "color";
        field.Type = TType.Struct;
        field.ID = 35;
        oprot.WriteFieldBegin(field);
        Color.Write(oprot);
        oprot.WriteFieldEnd();
      }
      // The stop field marks the end for Read's loop; without it a reader would take the following
      // bytes as more fields.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Builds a one-line summary such as "ProductStoreData(Name: value, ...)". It lists, in
    /// ascending ID order, only the fields that pass the same tests as Write without forceIsSet. An
    /// instance with nothing flagged prints "ProductStoreData()".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("ProductStoreData(");
      // Turns false after the first listed field, so every later field is preceded by a comma and
      // a space.
      bool __first = true;
      // Same inclusion rule as Write: a flagged but null reference field is left out, so after Id
      // = null nothing is printed for Id.
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (__isset.enabled) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Enabled: ");
        // Booleans go through Append(bool), giving True or False.
        __sb.Append(Enabled);
      }
      if (__isset.consumable) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Consumable: ");
        __sb.Append(Consumable);
      }
      if (Name != null && __isset.name) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Name: ");
        __sb.Append(Name);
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
      if (ProductBanner != null && __isset.productBanner) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ProductBanner: ");
        __sb.Append(ProductBanner);
      }
      if (Dates != null && __isset.dates) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Dates: ");
        // Append(object) calls the list's own ToString, which for List<T> gives its type name
        // rather than its elements. The same holds for the other list fields.
        __sb.Append(Dates);
      }
      if (__isset.maxPurchase) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MaxPurchase: ");
        __sb.Append(MaxPurchase);
      }
      if (__isset.timer) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Timer: ");
        __sb.Append(Timer);
      }
      if (__isset.promoLayout) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PromoLayout: ");
        // Enum values append by name when a named member matches, and otherwise as the number.
        __sb.Append(PromoLayout);
      }
      if (NameLocKey != null && __isset.nameLocKey) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NameLocKey: ");
        __sb.Append(NameLocKey);
      }
      if (__isset.vaultType) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VaultType: ");
        __sb.Append(VaultType);
      }
      if (BoosterBackground != null && __isset.boosterBackground) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BoosterBackground: ");
        __sb.Append(BoosterBackground);
      }
      if (IconTop != null && __isset.iconTop) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IconTop: ");
        __sb.Append(IconTop);
      }
      if (IconMiddle != null && __isset.iconMiddle) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IconMiddle: ");
        __sb.Append(IconMiddle);
      }
      if (LongDescription != null && __isset.longDescription) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LongDescription: ");
        __sb.Append(LongDescription);
      }
      if (SkuPromotionReference != null && __isset.skuPromotionReference) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SkuPromotionReference: ");
        __sb.Append(SkuPromotionReference);
      }
      if (OfferLocKey != null && __isset.offerLocKey) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("OfferLocKey: ");
        __sb.Append(OfferLocKey);
      }
      if (PurchaseGroup != null && __isset.purchaseGroup) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchaseGroup: ");
        __sb.Append(PurchaseGroup);
      }
      if (PurchaseGroups != null && __isset.purchaseGroups) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchaseGroups: ");
        __sb.Append(PurchaseGroups);
      }
      if (__isset.hidesLongDates) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HidesLongDates: ");
        __sb.Append(HidesLongDates);
      }
      if (VisibleSegments != null && __isset.visibleSegments) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("VisibleSegments: ");
        __sb.Append(VisibleSegments);
      }
      if (PurchasableSegments != null && __isset.purchasableSegments) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PurchasableSegments: ");
        __sb.Append(PurchasableSegments);
      }
      if (UnlockTextKey != null && __isset.unlockTextKey) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UnlockTextKey: ");
        __sb.Append(UnlockTextKey);
      }
      if (CallToAction != null && __isset.callToAction) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CallToAction: ");
        // A nested struct contributes its own ToString text in place.
        __sb.Append(CallToAction== null ? "<null>" : CallToAction.ToString());
      }
      if (__isset.cardTextNoAlpha) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardTextNoAlpha: ");
        __sb.Append(CardTextNoAlpha);
      }
      if (DisplayTimerFromSegment != null && __isset.displayTimerFromSegment) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("DisplayTimerFromSegment: ");
        __sb.Append(DisplayTimerFromSegment);
      }
      if (LocalizedParams != null && __isset.localizedParams) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("LocalizedParams: ");
        __sb.Append(LocalizedParams);
      }
      if (GiftRewardReferenceName != null && __isset.giftRewardReferenceName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GiftRewardReferenceName: ");
        __sb.Append(GiftRewardReferenceName);
      }
      if (IconPath != null && __isset.iconPath) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IconPath: ");
        __sb.Append(IconPath);
      }
      if (IconName != null && __isset.iconName) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("IconName: ");
        __sb.Append(IconName);
      }
      if (Color != null && __isset.color) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Color: ");
        __sb.Append(Color== null ? "<null>" : Color.ToString());
      }
      __sb.Append(")");
      return __sb.ToString();
    }
    
    /// <summary>
    /// Returns a new instance with a freshly generated GUID string as Id and the other fields
    /// filled by CopyTo, so the copy never shares the source's Id. Example: a source with Id "a"
    /// and Timer 30 gives a copy with a new GUID Id, Timer 30 and __isset.timer raised.
    /// </summary>
    public static ProductStoreData GetCopy(ProductStoreData source)
    {
        ProductStoreData productStoreData = new ProductStoreData();
        // Id is assigned before CopyTo runs, and CopyTo never writes Id, so this value survives.
        productStoreData.Id = System.Guid.NewGuid().ToString();

        CopyTo(source, productStoreData);

        return productStoreData;
    }


    /// <summary>
    /// Copies Enabled through IconMiddle from source onto target and returns target. The target's
    /// Id and every field after IconMiddle keep their values. Each assignment goes through a
    /// setter, so the target's flag is raised even when the source's flag was not. For example, an
    /// unset source Enabled (false) becomes a flagged false that Write emits for the target.
    /// </summary>
    public static ProductStoreData CopyTo(ProductStoreData source, ProductStoreData target)
    {
        target.Enabled = source.Enabled;
        target.Consumable = source.Consumable;
        // Strings are assigned by reference. Of the copied fields, only Dates gets a new
        // container.
        target.Name = source.Name;
        target.Description = source.Description;
        target.Caption = source.Caption;
        target.ProductBanner = source.ProductBanner;
        // source.Dates must be non-null, because CloneDateRange reads its Count at once. With a
        // null list, CopyTo throws before any later field is copied, leaving the target partly
        // updated.
        target.Dates =  CloneDateRange(source.Dates);
        target.MaxPurchase = source.MaxPurchase;
        target.Timer = source.Timer;
        target.PromoLayout = source.PromoLayout;
        target.NameLocKey = source.NameLocKey;
        target.VaultType = source.VaultType;
        target.BoosterBackground = source.BoosterBackground;
        target.IconTop = source.IconTop;
        target.IconMiddle = source.IconMiddle;

        // Returns the same object that was passed in; GetCopy ignores this and returns its own
        // reference.
        return target;
    }


    /// <summary>
    /// Builds a new list holding one new DateRange per source element, each copying StartDate and
    /// EndDate. Adding, removing or replacing elements in the copy does not affect the source list.
    /// Capacity is preset to source.Count, and an empty source yields an empty list.
    /// </summary>
    private static List<DateRange> CloneDateRange(List<DateRange> source)
    {
        List<DateRange> ret = new List<DateRange>(source.Count);

        for (int i = 0; i < source.Count; i++)
        {
            // Only StartDate and EndDate are carried over to each new element; nothing else of the
            // source element is assigned here.
            ret.Add(new DateRange()
            {
                StartDate = source[i].StartDate,
                EndDate = source[i].EndDate
            });
        }

        return ret;
    }

    /// <summary>
    /// MemberwiseClone makes a shallow copy. The Isset struct and value fields are copied, while
    /// the lists, CallToAction and Color are the same objects in both instances, so a change to a
    /// list through either one shows in both. Unlike GetCopy, the Id is kept.
    /// </summary>
    public object Clone()
    {
        return MemberwiseClone();
    }
}
}
