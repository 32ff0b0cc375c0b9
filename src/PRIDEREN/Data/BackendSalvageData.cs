/*
 * Holds string identifiers, string lists keyed by series, color and rarity, currency choices per
 * series or per format, and format-to-series mappings, and converts them to and from the Thrift
 * wire format. Each property setter raises its flag in __isset. Write emits fields 1 to 12 in
 * ascending order, but only those that are non-null and flagged or forced, and ends with a Stop
 * marker. Read loops over incoming fields until that marker and assigns through the same setters,
 * so every field it decodes also becomes flagged. ToString reports the same non-null, flagged
 * fields.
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
  /// All twelve fields, IDs 1 to 12, are optional to Read. A field missing from the stream keeps
  /// whatever value the object already had, so reading into a used instance mixes old and new
  /// values.
  /// </summary>
  [Serializable]
  public class BackendSalvageData : TBase, IComponent
  {
    private string _id;
    private string _craftingConfigId;
    private string _salvageConfigId;
    /// <summary>
    /// A list whose elements are separate maps from format to series lists, so unlike
    /// _salvageFormatMapping it can hold several maps; it travels as field 4 with list type.
    /// </summary>
    private List<Dictionary<FormatType, List<SeriesType>>> _formatMapping;
    private Dictionary<SeriesType, List<string>> _cardsBySeries;
    private Dictionary<ManaColor, List<string>> _cardsByColor;
    private Dictionary<Rarity, List<string>> _cardsByRarity;
    private Dictionary<SeriesType, CurrencyType> _craftingCurrencies;
    private Dictionary<SeriesType, CurrencyType> _salvageCurrencies;
    private string _baseBoosterId;
    private Dictionary<FormatType, CurrencyType> _currencyByFormat;
    /// <summary>
    /// A single map from format to series list, sent as field 12 with map type; each entry is
    /// encoded like an entry in one element of _formatMapping.
    /// </summary>
    private Dictionary<FormatType, List<SeriesType>> _salvageFormatMapping;

    /// <summary>
    /// Holds one flag per field. Only the property setters raise a flag, and this class never
    /// lowers one. Because it is a public mutable field, a caller can clear a flag to keep a
    /// non-null value out of Write (unless forceIsSet is passed) and out of ToString.
    /// </summary>
    public Isset __isset;
    [Serializable]
    public struct Isset {
      public bool id;
      public bool craftingConfigId;
      public bool salvageConfigId;
      public bool formatMapping;
      public bool cardsBySeries;
      public bool cardsByColor;
      public bool cardsByRarity;
      public bool craftingCurrencies;
      public bool salvageCurrencies;
      public bool baseBoosterId;
      public bool currencyByFormat;
      public bool salvageFormatMapping;
    }

    /// <summary>
    /// Leaves all values null and all flags false, so Write on a new instance produces only an
    /// empty struct with its Stop marker.
    /// </summary>
    public BackendSalvageData() {
    }

    /// <summary>
    /// Every setter raises its flag even when given null. Write and ToString still skip null
    /// values, so assigning null in effect drops the field from output.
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

    public string CraftingConfigId
    {
      get
      {
        return _craftingConfigId;
      }
      set
      {
        __isset.craftingConfigId = true;
        this._craftingConfigId = value;
      }
    }

    public string SalvageConfigId
    {
      get
      {
        return _salvageConfigId;
      }
      set
      {
        __isset.salvageConfigId = true;
        this._salvageConfigId = value;
      }
    }

    /// <summary>
    /// The setter stores the given list reference itself, so later changes made through that
    /// reference show up in the next Write.
    /// </summary>
    public List<Dictionary<FormatType, List<SeriesType>>> FormatMapping
    {
      get
      {
        return _formatMapping;
      }
      set
      {
        __isset.formatMapping = true;
        this._formatMapping = value;
      }
    }

    public Dictionary<SeriesType, List<string>> CardsBySeries
    {
      get
      {
        return _cardsBySeries;
      }
      set
      {
        __isset.cardsBySeries = true;
        this._cardsBySeries = value;
      }
    }

    public Dictionary<ManaColor, List<string>> CardsByColor
    {
      get
      {
        return _cardsByColor;
      }
      set
      {
        __isset.cardsByColor = true;
        this._cardsByColor = value;
      }
    }

    public Dictionary<Rarity, List<string>> CardsByRarity
    {
      get
      {
        return _cardsByRarity;
      }
      set
      {
        __isset.cardsByRarity = true;
        this._cardsByRarity = value;
      }
    }

    public Dictionary<SeriesType, CurrencyType> CraftingCurrencies
    {
      get
      {
        return _craftingCurrencies;
      }
      set
      {
        __isset.craftingCurrencies = true;
        this._craftingCurrencies = value;
      }
    }

    public Dictionary<SeriesType, CurrencyType> SalvageCurrencies
    {
      get
      {
        return _salvageCurrencies;
      }
      set
      {
        __isset.salvageCurrencies = true;
        this._salvageCurrencies = value;
      }
    }

    public string BaseBoosterId
    {
      get
      {
        return _baseBoosterId;
      }
      set
      {
        __isset.baseBoosterId = true;
        this._baseBoosterId = value;
      }
    }

    public Dictionary<FormatType, CurrencyType> CurrencyByFormat
    {
      get
      {
        return _currencyByFormat;
      }
      set
      {
        __isset.currencyByFormat = true;
        this._currencyByFormat = value;
      }
    }

    public Dictionary<FormatType, List<SeriesType>> SalvageFormatMapping
    {
      get
      {
        return _salvageFormatMapping;
      }
      set
      {
        __isset.salvageFormatMapping = true;
        this._salvageFormatMapping = value;
      }
    }

    /// <summary>
    /// Consumes one struct from iprot, reading field headers until Stop. Each known ID whose wire
    /// type matches is decoded into a fresh collection or string and assigned through its property.
    /// A known ID with an unexpected type, or any unknown ID, is skipped with TProtocolUtil.Skip,
    /// so the stream stays aligned for the next header.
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
        // These IDs must match the ones used in Write; renumbering only one side would make the
        // other skip the field as unknown.
        switch (field.ID)
        {
          case 1:
            // The wire type is checked before reading, so a string field sent with another type is
            // consumed by Skip instead of being misread.
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              CraftingConfigId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.String) {
              SalvageConfigId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.List) {
              {
                // Builds a list of maps. For each of the list header's Count elements it reads a
                // map header, then for each entry an I32 key and a list of I32 values. Example:
                // list of 1, map of 1, key 0, list of 2 holding 5 and 7 yields one dictionary
                // mapping (FormatType)0 to [(SeriesType)5, (SeriesType)7].
                FormatMapping = new List<Dictionary<FormatType, List<SeriesType>>>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  Dictionary<FormatType, List<SeriesType>> _elem2 = new Dictionary<FormatType, List<SeriesType>>();
                  {
                    TMap _map3 = iprot.ReadMapBegin();
                    for( int _i4 = 0; _i4 < _map3.Count; ++_i4)
                    {
                      FormatType _key5 = default(FormatType);
                      List<SeriesType> _val6 = new List<SeriesType>();
                      // The cast accepts any 32-bit value, including one with no named FormatType
                      // member, so an unexpected number is kept as-is rather than rejected.
                      _key5 = (FormatType)iprot.ReadI32();
                      {
                        TList _list7 = iprot.ReadListBegin();
                        for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
                        {
                          SeriesType _elem9 = default(SeriesType);
                          _elem9 = (SeriesType)iprot.ReadI32();
                          _val6.Add(_elem9);
                        }
                        iprot.ReadListEnd();
                      }
                      // Indexer assignment means a repeated key inside one map keeps the list read
                      // last instead of throwing.
                      _elem2[_key5] = _val6;
                    }
                    iprot.ReadMapEnd();
                  }
                  FormatMapping.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.Map) {
              {
                // Each entry is an I32 series key followed by a list of strings; a list count of
                // zero stores an empty list under that key.
                CardsBySeries = new Dictionary<SeriesType, List<string>>();
                TMap _map10 = iprot.ReadMapBegin();
                for( int _i11 = 0; _i11 < _map10.Count; ++_i11)
                {
                  SeriesType _key12 = default(SeriesType);
                  List<string> _val13 = new List<string>();
                  _key12 = (SeriesType)iprot.ReadI32();
                  {
                    TList _list14 = iprot.ReadListBegin();
                    for( int _i15 = 0; _i15 < _list14.Count; ++_i15)
                    {
                      string _elem16 = null;
                      _elem16 = iprot.ReadString();
                      _val13.Add(_elem16);
                    }
                    iprot.ReadListEnd();
                  }
                  CardsBySeries[_key12] = _val13;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.Map) {
              {
                CardsByColor = new Dictionary<ManaColor, List<string>>();
                TMap _map17 = iprot.ReadMapBegin();
                for( int _i18 = 0; _i18 < _map17.Count; ++_i18)
                {
                  ManaColor _key19 = default(ManaColor);
                  List<string> _val20 = new List<string>();
                  _key19 = (ManaColor)iprot.ReadI32();
                  {
                    TList _list21 = iprot.ReadListBegin();
                    for( int _i22 = 0; _i22 < _list21.Count; ++_i22)
                    {
                      string _elem23 = null;
                      _elem23 = iprot.ReadString();
                      _val20.Add(_elem23);
                    }
                    iprot.ReadListEnd();
                  }
                  CardsByColor[_key19] = _val20;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.Map) {
              {
                CardsByRarity = new Dictionary<Rarity, List<string>>();
                TMap _map24 = iprot.ReadMapBegin();
                for( int _i25 = 0; _i25 < _map24.Count; ++_i25)
                {
                  Rarity _key26 = default(Rarity);
                  List<string> _val27 = new List<string>();
                  _key26 = (Rarity)iprot.ReadI32();
                  {
                    TList _list28 = iprot.ReadListBegin();
                    for( int _i29 = 0; _i29 < _list28.Count; ++_i29)
                    {
                      string _elem30 = null;
                      _elem30 = iprot.ReadString();
                      _val27.Add(_elem30);
                    }
                    iprot.ReadListEnd();
                  }
                  CardsByRarity[_key26] = _val27;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.Map) {
              {
                // A flat map of I32 key to I32 value, both cast to enums, with no list level, so
                // each series maps to exactly one currency; a repeated key keeps its last value.
                CraftingCurrencies = new Dictionary<SeriesType, CurrencyType>();
                TMap _map31 = iprot.ReadMapBegin();
                for( int _i32 = 0; _i32 < _map31.Count; ++_i32)
                {
                  SeriesType _key33 = default(SeriesType);
                  CurrencyType _val34 = default(CurrencyType);
                  _key33 = (SeriesType)iprot.ReadI32();
                  _val34 = (CurrencyType)iprot.ReadI32();
                  CraftingCurrencies[_key33] = _val34;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                SalvageCurrencies = new Dictionary<SeriesType, CurrencyType>();
                TMap _map35 = iprot.ReadMapBegin();
                for( int _i36 = 0; _i36 < _map35.Count; ++_i36)
                {
                  SeriesType _key37 = default(SeriesType);
                  CurrencyType _val38 = default(CurrencyType);
                  _key37 = (SeriesType)iprot.ReadI32();
                  _val38 = (CurrencyType)iprot.ReadI32();
                  SalvageCurrencies[_key37] = _val38;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.String) {
              // As with fields 1 to 3, a string field that arrives with another wire type is
              // skipped and leaves the property untouched.
              BaseBoosterId = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Map) {
              {
                CurrencyByFormat = new Dictionary<FormatType, CurrencyType>();
                TMap _map39 = iprot.ReadMapBegin();
                for( int _i40 = 0; _i40 < _map39.Count; ++_i40)
                {
                  FormatType _key41 = default(FormatType);
                  CurrencyType _val42 = default(CurrencyType);
                  _key41 = (FormatType)iprot.ReadI32();
                  _val42 = (CurrencyType)iprot.ReadI32();
                  CurrencyByFormat[_key41] = _val42;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Map) {
              {
                // Decoded the same way as one element of field 4, but assigned directly as a
                // single dictionary.
                SalvageFormatMapping = new Dictionary<FormatType, List<SeriesType>>();
                TMap _map43 = iprot.ReadMapBegin();
                for( int _i44 = 0; _i44 < _map43.Count; ++_i44)
                {
                  FormatType _key45 = default(FormatType);
                  List<SeriesType> _val46 = new List<SeriesType>();
                  _key45 = (FormatType)iprot.ReadI32();
                  {
                    TList _list47 = iprot.ReadListBegin();
                    for( int _i48 = 0; _i48 < _list47.Count; ++_i48)
                    {
                      SeriesType _elem49 = default(SeriesType);
                      _elem49 = (SeriesType)iprot.ReadI32();
                      _val46.Add(_elem49);
                    }
                    iprot.ReadListEnd();
                  }
                  SalvageFormatMapping[_key45] = _val46;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown IDs are skipped whole, which lets a struct carrying extra fields still decode.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Serializes the struct to oprot. A field is written when its value is non-null and either its
    /// flag is set or forceIsSet is true, so forceIsSet never adds a null field. Each nested
    /// collection writes a header with its Count and then exactly that many elements, which the
    /// count-driven loops in Read depend on.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("BackendSalvageData");
      oprot.WriteStructBegin(struc);
      // A single TField is reused for all fields, so each block must set Name, Type and ID before
      // WriteFieldBegin, or it would carry the previous field's values.
      TField field = new TField();
      if (Id != null && (__isset.id || forceIsSet)) {
        field.Name = "id";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Id);
        oprot.WriteFieldEnd();
      }
      if (CraftingConfigId != null && (__isset.craftingConfigId || forceIsSet)) {
        field.Name = "craftingConfigId";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(CraftingConfigId);
        oprot.WriteFieldEnd();
      }
      if (SalvageConfigId != null && (__isset.salvageConfigId || forceIsSet)) {
        field.Name = "salvageConfigId";
        field.Type = TType.String;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(SalvageConfigId);
        oprot.WriteFieldEnd();
      }
      if (FormatMapping != null && (__isset.formatMapping || forceIsSet)) {
        field.Name = "formatMapping";
        field.Type = TType.List;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        {
          // Element type Map tells a reader that each list element is a map; Read checks only the
          // outer field type, not this element type.
          oprot.WriteListBegin(new TList(TType.Map, FormatMapping.Count));
          foreach (Dictionary<FormatType, List<SeriesType>> _iter50 in FormatMapping)
          {
            {
              // The map header declares I32 keys and List values, matching the per-entry I32 key
              // and nested list written below.
              oprot.WriteMapBegin(new TMap(TType.I32, TType.List, _iter50.Count));
              // Entries go out in the dictionary's enumeration order, so the order on the wire is
              // not sorted by key; Read does not depend on that order.
              foreach (FormatType _iter51 in _iter50.Keys)
              {
                oprot.WriteI32((int)_iter51);
                {
                  // Each value list must be non-null, because its Count is read for the header
                  // before any element is written.
                  oprot.WriteListBegin(new TList(TType.I32, _iter50[_iter51].Count));
                  foreach (SeriesType _iter52 in _iter50[_iter51])
                  {
                    oprot.WriteI32((int)_iter52);
                  }
                  oprot.WriteListEnd();
                }
              }
              oprot.WriteMapEnd();
            }
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CardsBySeries != null && (__isset.cardsBySeries || forceIsSet)) {
        field.Name = "cardsBySeries";
        field.Type = TType.Map;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        {
          // Keys are enum values cast to int and value lists carry strings, matching the field 5
          // decoding in Read.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.List, CardsBySeries.Count));
          foreach (SeriesType _iter53 in CardsBySeries.Keys)
          {
            oprot.WriteI32((int)_iter53);
            {
              oprot.WriteListBegin(new TList(TType.String, CardsBySeries[_iter53].Count));
              foreach (string _iter54 in CardsBySeries[_iter53])
              {
                oprot.WriteString(_iter54);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CardsByColor != null && (__isset.cardsByColor || forceIsSet)) {
        field.Name = "cardsByColor";
        field.Type = TType.Map;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.List, CardsByColor.Count));
          foreach (ManaColor _iter55 in CardsByColor.Keys)
          {
            oprot.WriteI32((int)_iter55);
            {
              oprot.WriteListBegin(new TList(TType.String, CardsByColor[_iter55].Count));
              foreach (string _iter56 in CardsByColor[_iter55])
              {
                oprot.WriteString(_iter56);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CardsByRarity != null && (__isset.cardsByRarity || forceIsSet)) {
        field.Name = "cardsByRarity";
        field.Type = TType.Map;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.List, CardsByRarity.Count));
          foreach (Rarity _iter57 in CardsByRarity.Keys)
          {
            oprot.WriteI32((int)_iter57);
            {
              oprot.WriteListBegin(new TList(TType.String, CardsByRarity[_iter57].Count));
              foreach (string _iter58 in CardsByRarity[_iter57])
              {
                oprot.WriteString(_iter58);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (CraftingCurrencies != null && (__isset.craftingCurrencies || forceIsSet)) {
        field.Name = "craftingCurrencies";
        field.Type = TType.Map;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // A map with I32 keys and I32 values and no nested lists; Read decodes one enum key and
          // one enum value per entry.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, CraftingCurrencies.Count));
          foreach (SeriesType _iter59 in CraftingCurrencies.Keys)
          {
            oprot.WriteI32((int)_iter59);
            oprot.WriteI32((int)CraftingCurrencies[_iter59]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SalvageCurrencies != null && (__isset.salvageCurrencies || forceIsSet)) {
        field.Name = "salvageCurrencies";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, SalvageCurrencies.Count));
          foreach (SeriesType _iter60 in SalvageCurrencies.Keys)
          {
            oprot.WriteI32((int)_iter60);
            oprot.WriteI32((int)SalvageCurrencies[_iter60]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // String fields need only the null-and-flag check; no count header is involved.
      if (BaseBoosterId != null && (__isset.baseBoosterId || forceIsSet)) {
        field.Name = "baseBoosterId";
        field.Type = TType.String;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(BaseBoosterId);
        oprot.WriteFieldEnd();
      }
      if (CurrencyByFormat != null && (__isset.currencyByFormat || forceIsSet)) {
        field.Name = "currencyByFormat";
        field.Type = TType.Map;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.I32, CurrencyByFormat.Count));
          foreach (FormatType _iter61 in CurrencyByFormat.Keys)
          {
            oprot.WriteI32((int)_iter61);
            oprot.WriteI32((int)CurrencyByFormat[_iter61]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SalvageFormatMapping != null && (__isset.salvageFormatMapping || forceIsSet)) {
        field.Name = "salvageFormatMapping";
        field.Type = TType.Map;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        {
          // This is the same per-entry layout as one element of field 4, but here it stands alone
          // as a map instead of inside a list.
          oprot.WriteMapBegin(new TMap(TType.I32, TType.List, SalvageFormatMapping.Count));
          foreach (FormatType _iter62 in SalvageFormatMapping.Keys)
          {
            oprot.WriteI32((int)_iter62);
            {
              oprot.WriteListBegin(new TList(TType.I32, SalvageFormatMapping[_iter62].Count));
              foreach (SeriesType _iter63 in SalvageFormatMapping[_iter62])
              {
                oprot.WriteI32((int)_iter63);
              }
              oprot.WriteListEnd();
            }
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      // The Stop marker ends the struct. Read's field loop breaks only on it, so leaving it out
      // would make a reader run on into the following data.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists each non-null, flagged property as "Name: value". __first puts a comma before every
    /// entry after the first, and forceIsSet has no counterpart here. Example: with only Id = "a"
    /// and BaseBoosterId = "b" set, the result is BackendSalvageData(Id: a, BaseBoosterId: b).
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("BackendSalvageData(");
      bool __first = true;
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (CraftingConfigId != null && __isset.craftingConfigId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CraftingConfigId: ");
        __sb.Append(CraftingConfigId);
      }
      if (SalvageConfigId != null && __isset.salvageConfigId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SalvageConfigId: ");
        __sb.Append(SalvageConfigId);
      }
      if (FormatMapping != null && __isset.formatMapping) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("FormatMapping: ");
        __sb.Append(FormatMapping);
      }
      if (CardsBySeries != null && __isset.cardsBySeries) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardsBySeries: ");
        __sb.Append(CardsBySeries);
      }
      if (CardsByColor != null && __isset.cardsByColor) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardsByColor: ");
        __sb.Append(CardsByColor);
      }
      if (CardsByRarity != null && __isset.cardsByRarity) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CardsByRarity: ");
        __sb.Append(CardsByRarity);
      }
      if (CraftingCurrencies != null && __isset.craftingCurrencies) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CraftingCurrencies: ");
        __sb.Append(CraftingCurrencies);
      }
      if (SalvageCurrencies != null && __isset.salvageCurrencies) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SalvageCurrencies: ");
        __sb.Append(SalvageCurrencies);
      }
      if (BaseBoosterId != null && __isset.baseBoosterId) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BaseBoosterId: ");
        __sb.Append(BaseBoosterId);
      }
      if (CurrencyByFormat != null && __isset.currencyByFormat) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CurrencyByFormat: ");
        __sb.Append(CurrencyByFormat);
      }
      if (SalvageFormatMapping != null && __isset.salvageFormatMapping) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SalvageFormatMapping: ");
        __sb.Append(SalvageFormatMapping);
      }
      // The closing parenthesis is added even when no field qualified, giving
      // BackendSalvageData().
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
