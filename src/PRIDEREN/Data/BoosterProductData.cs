using System;
using System.
  Text;
using System.
  Collections.Generic;
using System.Linq;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
   [Serializable] 
  public class BoosterProductData : TBase, IComponent, ICloneable
  {
    private string _id;
    private string _background;
    private int _nbCards;
    private int _mythicMin;
    private int _rareMin;
    private int _uncommonMin;
    private int _commonMin;
    private List<CardWeightData> _weights;
    private Dictionary<string, double> _rarityWeights;
    private double _whiteWeight;
    private double _blueWeight;
    private double _blackWeight;
    private double _redWeight;
    private double _greenWeight;
    private double _colorlessWeight;
    private Dictionary<SeriesType, double> _seriesWeights;
    private Dictionary<CardType, double> _typeWeights;
    private Dictionary<CardSubType, double> _subTypeWeights;
    private List<PerCardNameWeight> _perCardNameWeights;
    private Dictionary<EvergreenType, double> _evergreenWeights;
    private double _noEvergreenWeight;
    private bool _hideBoosterInCount;
    private int _masterpieceMin;
    private bool _noDuplicates;
    private bool _hideCardCount;
    private bool _noDuplicatedCard;

    /// <summary>
    /// One flag per field, set by each property setter. Write and ToString use these flags to tell
    /// "never assigned" apart from a default 0, false or 0.0. Assigning a field directly bypasses
    /// the flag, so that field will not be written.
    /// </summary>
    public Isset __isset;

	[Serializable]
    public struct Isset {
      public bool id;
      public bool background;
      public bool nbCards;
      public bool mythicMin;
      public bool rareMin;
      public bool uncommonMin;
      public bool commonMin;
      public bool weights;
      public bool rarityWeights;
      public bool whiteWeight;
      public bool blueWeight;
      public bool blackWeight;
      public bool redWeight;
      public bool greenWeight;
      public bool colorlessWeight;
      public bool seriesWeights;
      public bool typeWeights;
      public bool subTypeWeights;
      public bool perCardNameWeights;
      public bool evergreenWeights;
      public bool noEvergreenWeight;
      public bool hideBoosterInCount;
      public bool masterpieceMin;
      public bool noDuplicates;
      public bool hideCardCount;
      public bool noDuplicatedCard;
    }

    /// <summary>
    /// Every field starts unset: strings and collections are null, numbers are 0 and flags are
    /// false. Writing an object straight after construction emits no fields unless forceIsSet is
    /// used.
    /// </summary>
    public BoosterProductData() {
    }

    public string Id {
      get {
        return _id;
      }
      // Assigning null still marks the field as set. Write skips it anyway because of its null
      // check, except when forceIsSet is true.
      set {
        __isset.id = true;
        this._id = value;
      }
    }

    public string Background {
      get {
        return _background;
      }
      set {
        __isset.background = true;
        this._background = value;
      }
    }

    public int NbCards {
      get {
        return _nbCards;
      }
      // Any assignment marks the field as set, including assigning 0. The value is then written
      // even though it equals the default.
      set {
        __isset.nbCards = true;
        this._nbCards = value;
      }
    }

    public int MythicMin {
      get {
        return _mythicMin;
      }
      set {
        __isset.mythicMin = true;
        this._mythicMin = value;
      }
    }

    public int RareMin {
      get {
        return _rareMin;
      }
      set {
        __isset.rareMin = true;
        this._rareMin = value;
      }
    }

    public int UncommonMin {
      get {
        return _uncommonMin;
      }
      set {
        __isset.uncommonMin = true;
        this._uncommonMin = value;
      }
    }

    public int CommonMin {
      get {
        return _commonMin;
      }
      set {
        __isset.commonMin = true;
        this._commonMin = value;
      }
    }

    public List<CardWeightData> Weights {
      get {
        return _weights;
      }
      // The list is stored by reference, not copied. Later changes made through the caller's
      // reference show up here and in what Write emits.
      set {
        __isset.weights = true;
        this._weights = value;
      }
    }

    public Dictionary<string, double> RarityWeights {
      get {
        return _rarityWeights;
      }
      // The dictionary is stored by reference. Only CopyTo makes an independent copy.
      set {
        __isset.rarityWeights = true;
        this._rarityWeights = value;
      }
    }

    public double WhiteWeight {
      get {
        return _whiteWeight;
      }
      set {
        __isset.whiteWeight = true;
        this._whiteWeight = value;
      }
    }

    public double BlueWeight {
      get {
        return _blueWeight;
      }
      set {
        __isset.blueWeight = true;
        this._blueWeight = value;
      }
    }

    public double BlackWeight {
      get {
        return _blackWeight;
      }
      set {
        __isset.blackWeight = true;
        this._blackWeight = value;
      }
    }

    public double RedWeight {
      get {
        return _redWeight;
      }
      set {
        __isset.redWeight = true;
        this._redWeight = value;
      }
    }

    public double GreenWeight {
      get {
        return _greenWeight;
      }
      set {
        __isset.greenWeight = true;
        this._greenWeight = value;
      }
    }

    public double ColorlessWeight {
      get {
        return _colorlessWeight;
      }
      set {
        __isset.colorlessWeight = true;
        this._colorlessWeight = value;
      }
    }

    public Dictionary<SeriesType, double> SeriesWeights {
      get {
        return _seriesWeights;
      }
      set {
        __isset.seriesWeights = true;
        this._seriesWeights = value;
      }
    }

    public Dictionary<CardType, double> TypeWeights {
      get {
        return _typeWeights;
      }
      set {
        __isset.typeWeights = true;
        this._typeWeights = value;
      }
    }

    public Dictionary<CardSubType, double> SubTypeWeights {
      get {
        return _subTypeWeights;
      }
      set {
        __isset.subTypeWeights = true;
        this._subTypeWeights = value;
      }
    }

    public List<PerCardNameWeight> PerCardNameWeights {
      get {
        return _perCardNameWeights;
      }
      set {
        __isset.perCardNameWeights = true;
        this._perCardNameWeights = value;
      }
    }

    public Dictionary<EvergreenType, double> EvergreenWeights {
      get {
        return _evergreenWeights;
      }
      set {
        __isset.evergreenWeights = true;
        this._evergreenWeights = value;
      }
    }

    public double NoEvergreenWeight {
      get {
        return _noEvergreenWeight;
      }
      set {
        __isset.noEvergreenWeight = true;
        this._noEvergreenWeight = value;
      }
    }

    /// <summary>
    /// Any assignment marks the flag as set, so assigning false is still written out explicitly.
    /// </summary>
    public bool HideBoosterInCount {
      get {
        return _hideBoosterInCount;
      }
      set {
        __isset.hideBoosterInCount = true;
        this._hideBoosterInCount = value;
      }
    }

    public int MasterpieceMin {
      get {
        return _masterpieceMin;
      }
      set {
        __isset.masterpieceMin = true;
        this._masterpieceMin = value;
      }
    }

    public bool NoDuplicates {
      get {
        return _noDuplicates;
      }
      set {
        __isset.noDuplicates = true;
        this._noDuplicates = value;
      }
    }

    public bool HideCardCount {
      get {
        return _hideCardCount;
      }
      set {
        __isset.hideCardCount = true;
        this._hideCardCount = value;
      }
    }

    public bool NoDuplicatedCard {
      get {
        return _noDuplicatedCard;
      }
      set {
        __isset.noDuplicatedCard = true;
        this._noDuplicatedCard = value;
      }
    }

    /// <summary>
    /// Reads fields in whatever order they arrive until the Stop marker. Fields that do not appear
    /// keep their current values and isset flags, because nothing is reset first. Reading into a
    /// reused object can therefore mix old and new data.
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
        // Field IDs are the wire contract and must match Write. Renumbering a case breaks
        // compatibility with data already written.
        switch (field.ID)
        {
          // A field whose wire type differs from the one expected is skipped rather than rejected.
          // A type change in the schema therefore quietly leaves the property unset instead of
          // failing.
          case 1:
            if (field.Type == TType.String) {
              Id = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.String) {
              Background = iprot.ReadString();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              NbCards = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 4:
            if (field.Type == TType.I32) {
              MythicMin = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 5:
            if (field.Type == TType.I32) {
              RareMin = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 6:
            if (field.Type == TType.I32) {
              UncommonMin = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 7:
            if (field.Type == TType.I32) {
              CommonMin = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 8:
            if (field.Type == TType.List) {
              {
                // The list is replaced, not appended to. If field 8 appears twice, only the last
                // occurrence survives.
                Weights = new List<CardWeightData>();
                TList _list0 = iprot.ReadListBegin();
                for( int _i1 = 0; _i1 < _list0.Count; ++_i1)
                {
                  CardWeightData _elem2;
                  _elem2 = new CardWeightData();
                  // Each element reads its own nested struct. The element count comes from the
                  // list header.
                  _elem2.Read(iprot);
                  Weights.Add(_elem2);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 9:
            if (field.Type == TType.Map) {
              {
                RarityWeights = new Dictionary<string, double>();
                TMap _map3 = iprot.ReadMapBegin();
                for( int _i4 = 0; _i4 < _map3.Count; ++_i4)
                {
                  string _key5;
                  double _val6;
                  _key5 = iprot.ReadString();
                  _val6 = iprot.ReadDouble();
                  // The indexer is used rather than Add, so a duplicated key in the incoming map
                  // does not throw: the last value for that key wins, and the dictionary can end
                  // up with fewer entries than the header count.
                  RarityWeights[_key5] = _val6;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 10:
            if (field.Type == TType.Double) {
              WhiteWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 11:
            if (field.Type == TType.Double) {
              BlueWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 12:
            if (field.Type == TType.Double) {
              BlackWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 13:
            if (field.Type == TType.Double) {
              RedWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 14:
            if (field.Type == TType.Double) {
              GreenWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 15:
            if (field.Type == TType.Double) {
              ColorlessWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 16:
            if (field.Type == TType.Map) {
              {
                SeriesWeights = new Dictionary<SeriesType, double>();
                TMap _map7 = iprot.ReadMapBegin();
                for( int _i8 = 0; _i8 < _map7.Count; ++_i8)
                {
                  SeriesType _key9;
                  double _val10;
                  // The raw i32 is cast straight to the enum. The cast never fails, so numbers
                  // with no named SeriesType member are stored as they are.
                  _key9 = (SeriesType)iprot.ReadI32();
                  _val10 = iprot.ReadDouble();
                  SeriesWeights[_key9] = _val10;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 17:
            if (field.Type == TType.Map) {
              {
                TypeWeights = new Dictionary<CardType, double>();
                TMap _map11 = iprot.ReadMapBegin();
                for( int _i12 = 0; _i12 < _map11.Count; ++_i12)
                {
                  CardType _key13;
                  double _val14;
                  // Unknown CardType numbers are kept as they are, just as for SeriesType.
                  _key13 = (CardType)iprot.ReadI32();
                  _val14 = iprot.ReadDouble();
                  TypeWeights[_key13] = _val14;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 18:
            if (field.Type == TType.Map) {
              {
                SubTypeWeights = new Dictionary<CardSubType, double>();
                TMap _map15 = iprot.ReadMapBegin();
                for( int _i16 = 0; _i16 < _map15.Count; ++_i16)
                {
                  CardSubType _key17;
                  double _val18;
                  // Unknown CardSubType numbers are kept as they are.
                  _key17 = (CardSubType)iprot.ReadI32();
                  _val18 = iprot.ReadDouble();
                  SubTypeWeights[_key17] = _val18;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 19:
            if (field.Type == TType.List) {
              {
                PerCardNameWeights = new List<PerCardNameWeight>();
                TList _list19 = iprot.ReadListBegin();
                for( int _i20 = 0; _i20 < _list19.Count; ++_i20)
                {
                  PerCardNameWeight _elem21;
                  _elem21 = new PerCardNameWeight();
                  _elem21.Read(iprot);
                  PerCardNameWeights.Add(_elem21);
                }
                iprot.ReadListEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 20:
            if (field.Type == TType.Map) {
              {
                EvergreenWeights = new Dictionary<EvergreenType, double>();
                TMap _map22 = iprot.ReadMapBegin();
                for( int _i23 = 0; _i23 < _map22.Count; ++_i23)
                {
                  EvergreenType _key24;
                  double _val25;
                  // Unknown EvergreenType numbers are kept as they are, and duplicate keys resolve
                  // last-wins through the indexer.
                  _key24 = (EvergreenType)iprot.ReadI32();
                  _val25 = iprot.ReadDouble();
                  EvergreenWeights[_key24] = _val25;
                }
                iprot.ReadMapEnd();
              }
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 21:
            if (field.Type == TType.Double) {
              NoEvergreenWeight = iprot.ReadDouble();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 22:
            if (field.Type == TType.Bool) {
              HideBoosterInCount = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 23:
            if (field.Type == TType.I32) {
              MasterpieceMin = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 24:
            if (field.Type == TType.Bool) {
              NoDuplicates = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 25:
            if (field.Type == TType.Bool) {
              HideCardCount = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 26:
            if (field.Type == TType.Bool) {
              NoDuplicatedCard = iprot.ReadBool();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          // Unknown field IDs are skipped. This lets data written with newer fields still be read
          // here.
          default: 
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        // ReadFieldEnd must follow every field, including skipped ones, to keep the protocol
        // positioned correctly.
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// Writes only fields whose isset flag is true. For strings, lists and maps the value must also
    /// be non-null. With forceIsSet every field is written regardless of its flag. In that mode a
    /// null string, list or map reaches WriteString or .Count, and the .Count accesses throw
    /// NullReferenceException. Callers passing forceIsSet must make sure every reference field is
    /// populated.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("BoosterProductData");
      oprot.WriteStructBegin(struc);
      TField field = new TField();
      // The && binds tighter than ||, so forceIsSet alone is enough to enter this block.
      if (Id != null && __isset.id || forceIsSet) {
        field.Name = "id";
        field.Type = TType.String;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Id);
        oprot.WriteFieldEnd();
      }
      if (Background != null && __isset.background || forceIsSet) {
        field.Name = "background";
        field.Type = TType.String;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteString(Background);
        oprot.WriteFieldEnd();
      }
      // Value-type fields have no null check. An unset int is written as 0 only when forceIsSet is
      // true.
      if (__isset.nbCards || forceIsSet) {
        field.Name = "nbCards";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(NbCards);
        oprot.WriteFieldEnd();
      }
      if (__isset.mythicMin || forceIsSet) {
        field.Name = "mythicMin";
        field.Type = TType.I32;
        field.ID = 4;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MythicMin);
        oprot.WriteFieldEnd();
      }
      if (__isset.rareMin || forceIsSet) {
        field.Name = "rareMin";
        field.Type = TType.I32;
        field.ID = 5;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(RareMin);
        oprot.WriteFieldEnd();
      }
      if (__isset.uncommonMin || forceIsSet) {
        field.Name = "uncommonMin";
        field.Type = TType.I32;
        field.ID = 6;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(UncommonMin);
        oprot.WriteFieldEnd();
      }
      if (__isset.commonMin || forceIsSet) {
        field.Name = "commonMin";
        field.Type = TType.I32;
        field.ID = 7;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(CommonMin);
        oprot.WriteFieldEnd();
      }
      if (Weights != null && __isset.weights || forceIsSet) {
        field.Name = "weights";
        field.Type = TType.List;
        field.ID = 8;
        oprot.WriteFieldBegin(field);
        {
          // The count is written in the list header before the elements, so the list must not
          // change while it is being written.
          oprot.WriteListBegin(new TList(TType.Struct, Weights.Count));
          foreach (CardWeightData _iter26 in Weights)
          {
            _iter26.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (RarityWeights != null && __isset.rarityWeights || forceIsSet) {
        field.Name = "rarityWeights";
        field.Type = TType.Map;
        field.ID = 9;
        oprot.WriteFieldBegin(field);
        {
          // Entries are written in the dictionary's enumeration order, which is not guaranteed.
          // Two writes of equal maps can therefore produce different bytes.
          oprot.WriteMapBegin(new TMap(TType.String, TType.Double, RarityWeights.Count));
          // Each value is looked up again by key. This assumes the map is not modified during the
          // loop, since changing it would invalidate the Keys enumerator.
          foreach (string _iter27 in RarityWeights.Keys)
          {
            oprot.WriteString(_iter27);
            oprot.WriteDouble(RarityWeights[_iter27]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.whiteWeight || forceIsSet) {
        field.Name = "whiteWeight";
        field.Type = TType.Double;
        field.ID = 10;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(WhiteWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.blueWeight || forceIsSet) {
        field.Name = "blueWeight";
        field.Type = TType.Double;
        field.ID = 11;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(BlueWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.blackWeight || forceIsSet) {
        field.Name = "blackWeight";
        field.Type = TType.Double;
        field.ID = 12;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(BlackWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.redWeight || forceIsSet) {
        field.Name = "redWeight";
        field.Type = TType.Double;
        field.ID = 13;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(RedWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.greenWeight || forceIsSet) {
        field.Name = "greenWeight";
        field.Type = TType.Double;
        field.ID = 14;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(GreenWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.colorlessWeight || forceIsSet) {
        field.Name = "colorlessWeight";
        field.Type = TType.Double;
        field.ID = 15;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(ColorlessWeight);
        oprot.WriteFieldEnd();
      }
      if (SeriesWeights != null && __isset.seriesWeights || forceIsSet) {
        field.Name = "seriesWeights";
        field.Type = TType.Map;
        field.ID = 16;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, SeriesWeights.Count));
          foreach (SeriesType _iter28 in SeriesWeights.Keys)
          {
            // Enum keys go out as their underlying int. Read casts them back without validation,
            // so the numeric values of SeriesType must stay stable.
            oprot.WriteI32((int)_iter28);
            oprot.WriteDouble(SeriesWeights[_iter28]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (TypeWeights != null && __isset.typeWeights || forceIsSet) {
        field.Name = "typeWeights";
        field.Type = TType.Map;
        field.ID = 17;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, TypeWeights.Count));
          foreach (CardType _iter29 in TypeWeights.Keys)
          {
            // CardType numbers are part of the stored format, so reordering or renumbering the
            // enum changes the meaning of saved data.
            oprot.WriteI32((int)_iter29);
            oprot.WriteDouble(TypeWeights[_iter29]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (SubTypeWeights != null && __isset.subTypeWeights || forceIsSet) {
        field.Name = "subTypeWeights";
        field.Type = TType.Map;
        field.ID = 18;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, SubTypeWeights.Count));
          foreach (CardSubType _iter30 in SubTypeWeights.Keys)
          {
            // The same stability rule applies to CardSubType numbers.
            oprot.WriteI32((int)_iter30);
            oprot.WriteDouble(SubTypeWeights[_iter30]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (PerCardNameWeights != null && __isset.perCardNameWeights || forceIsSet) {
        field.Name = "perCardNameWeights";
        field.Type = TType.List;
        field.ID = 19;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteListBegin(new TList(TType.Struct, PerCardNameWeights.Count));
          foreach (PerCardNameWeight _iter31 in PerCardNameWeights)
          {
            _iter31.Write(oprot);
          }
          oprot.WriteListEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (EvergreenWeights != null && __isset.evergreenWeights || forceIsSet) {
        field.Name = "evergreenWeights";
        field.Type = TType.Map;
        field.ID = 20;
        oprot.WriteFieldBegin(field);
        {
          oprot.WriteMapBegin(new TMap(TType.I32, TType.Double, EvergreenWeights.Count));
          foreach (EvergreenType _iter32 in EvergreenWeights.Keys)
          {
            // The same stability rule applies to EvergreenType numbers.
            oprot.WriteI32((int)_iter32);
            oprot.WriteDouble(EvergreenWeights[_iter32]);
          }
          oprot.WriteMapEnd();
        }
        oprot.WriteFieldEnd();
      }
      if (__isset.noEvergreenWeight || forceIsSet) {
        field.Name = "noEvergreenWeight";
        field.Type = TType.Double;
        field.ID = 21;
        oprot.WriteFieldBegin(field);
        oprot.WriteDouble(NoEvergreenWeight);
        oprot.WriteFieldEnd();
      }
      if (__isset.hideBoosterInCount || forceIsSet) {
        field.Name = "hideBoosterInCount";
        field.Type = TType.Bool;
        field.ID = 22;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(HideBoosterInCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.masterpieceMin || forceIsSet) {
        field.Name = "masterpieceMin";
        field.Type = TType.I32;
        field.ID = 23;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(MasterpieceMin);
        oprot.WriteFieldEnd();
      }
      if (__isset.noDuplicates || forceIsSet) {
        field.Name = "noDuplicates";
        field.Type = TType.Bool;
        field.ID = 24;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(NoDuplicates);
        oprot.WriteFieldEnd();
      }
      if (__isset.hideCardCount || forceIsSet) {
        field.Name = "hideCardCount";
        field.Type = TType.Bool;
        field.ID = 25;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(HideCardCount);
        oprot.WriteFieldEnd();
      }
      if (__isset.noDuplicatedCard || forceIsSet) {
        field.Name = "noDuplicatedCard";
        field.Type = TType.Bool;
        field.ID = 26;
        oprot.WriteFieldBegin(field);
        oprot.WriteBool(NoDuplicatedCard);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends the loop in Read. Without it the reader would keep consuming
      // bytes.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    /// <summary>
    /// Lists only the fields that are set, separated by ", ". For example, a pack with only NbCards
    /// 5 and RareMin 1 set prints "BoosterProductData(NbCards: 5, RareMin: 1)".
    /// </summary>
    public override string ToString() {
      StringBuilder __sb = new StringBuilder("BoosterProductData(");
      // __first suppresses the separator before whichever field happens to be printed first.
      bool __first = true;
      if (Id != null && __isset.id) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Id: ");
        __sb.Append(Id);
      }
      if (Background != null && __isset.background) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Background: ");
        __sb.Append(Background);
      }
      if (__isset.nbCards) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NbCards: ");
        __sb.Append(NbCards);
      }
      if (__isset.mythicMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MythicMin: ");
        __sb.Append(MythicMin);
      }
      if (__isset.rareMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RareMin: ");
        __sb.Append(RareMin);
      }
      if (__isset.uncommonMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("UncommonMin: ");
        __sb.Append(UncommonMin);
      }
      if (__isset.commonMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("CommonMin: ");
        __sb.Append(CommonMin);
      }
      if (Weights != null && __isset.weights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Weights: ");
        // Appending a List uses its default ToString, which gives the type name and not the
        // elements, so the contents do not appear in this text.
        __sb.Append(Weights);
      }
      if (RarityWeights != null && __isset.rarityWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RarityWeights: ");
        // Dictionaries also print only their type name here, not their entries.
        __sb.Append(RarityWeights);
      }
      if (__isset.whiteWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("WhiteWeight: ");
        __sb.Append(WhiteWeight);
      }
      if (__isset.blueWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlueWeight: ");
        __sb.Append(BlueWeight);
      }
      if (__isset.blackWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("BlackWeight: ");
        __sb.Append(BlackWeight);
      }
      if (__isset.redWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("RedWeight: ");
        __sb.Append(RedWeight);
      }
      if (__isset.greenWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("GreenWeight: ");
        __sb.Append(GreenWeight);
      }
      if (__isset.colorlessWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("ColorlessWeight: ");
        __sb.Append(ColorlessWeight);
      }
      if (SeriesWeights != null && __isset.seriesWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SeriesWeights: ");
        __sb.Append(SeriesWeights);
      }
      if (TypeWeights != null && __isset.typeWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("TypeWeights: ");
        __sb.Append(TypeWeights);
      }
      if (SubTypeWeights != null && __isset.subTypeWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("SubTypeWeights: ");
        __sb.Append(SubTypeWeights);
      }
      if (PerCardNameWeights != null && __isset.perCardNameWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("PerCardNameWeights: ");
        __sb.Append(PerCardNameWeights);
      }
      if (EvergreenWeights != null && __isset.evergreenWeights) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("EvergreenWeights: ");
        __sb.Append(EvergreenWeights);
      }
      if (__isset.noEvergreenWeight) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NoEvergreenWeight: ");
        __sb.Append(NoEvergreenWeight);
      }
      if (__isset.hideBoosterInCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HideBoosterInCount: ");
        __sb.Append(HideBoosterInCount);
      }
      if (__isset.masterpieceMin) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("MasterpieceMin: ");
        __sb.Append(MasterpieceMin);
      }
      if (__isset.noDuplicates) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NoDuplicates: ");
        __sb.Append(NoDuplicates);
      }
      if (__isset.hideCardCount) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("HideCardCount: ");
        __sb.Append(HideCardCount);
      }
      if (__isset.noDuplicatedCard) {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("NoDuplicatedCard: ");
        __sb.Append(NoDuplicatedCard);
      }
      __sb.Append(")");
      return __sb.ToString();
    }  

    /// <summary>
    /// Returns a deep copy that always gets a fresh Guid string as its Id rather than the source's
    /// Id. Two copies of the same product therefore never share an Id, and Clone inherits this. If
    /// anything looks products up by Id, hold on to the source object and not a copy.
    /// </summary>
    public static BoosterProductData GetCopy(BoosterProductData source)
    {
      BoosterProductData data = new BoosterProductData ();
      // The Id is set before CopyTo runs, and CopyTo never touches Id, so this Guid is the one the
      // copy keeps.
      data.Id = System.Guid.NewGuid ().ToString ();
      BoosterProductData.CopyTo (source, data);
      return data;
    }
    
    /// <summary>
    /// Overwrites every field of target except Id with values from source. Each assignment goes
    /// through a property setter, so afterwards every isset flag on target except id is true, even
    /// for fields that were never set on source. A later Write of target will therefore emit all of
    /// those fields. Unset numbers go out as 0 or 0.0 and unset flags as false, where source would
    /// have omitted them.
    /// </summary>
    public static void CopyTo(BoosterProductData source, BoosterProductData target)
    {
      // Background is a string and is shared by reference. Strings are immutable, so sharing it is
      // harmless.
      target.Background = source.Background;
      target.NbCards = source.NbCards;
      target.MythicMin = source.MythicMin;
      target.RareMin = source.RareMin;
      target.UncommonMin = source.UncommonMin;
      target.CommonMin = source.CommonMin;
      // Lists are copied element by element through each element type's GetCopy, so target never
      // shares list entries with source. A null list stays null.
      target.Weights = CloneList<CardWeightData> (source.Weights, CardWeightData.GetCopy);
      // The Dictionary copy constructor throws ArgumentNullException when its argument is null.
      // This line and the other dictionary copies below therefore require source to hold non-null
      // maps. A BoosterProductData that was read from data lacking one of these maps still has
      // null there, and CopyTo will throw on it.
      target.RarityWeights = new Dictionary<string, double> (source.RarityWeights);
      target.WhiteWeight = source.WhiteWeight;
      target.BlueWeight = source.BlueWeight;
      target.BlackWeight = source.BlackWeight;
      target.RedWeight = source.RedWeight;
      target.GreenWeight = source.GreenWeight;
      target.ColorlessWeight = source.ColorlessWeight;
      target.SeriesWeights = new Dictionary<SeriesType, double> (source.SeriesWeights);
      target.TypeWeights = new Dictionary<CardType, double> (source.TypeWeights);
      target.SubTypeWeights = new Dictionary<CardSubType, double> (source.SubTypeWeights);
      // Same element-wise copy as Weights. Each PerCardNameWeight is duplicated through its own
      // GetCopy.
      target.PerCardNameWeights = CloneList<PerCardNameWeight> (source.PerCardNameWeights, PerCardNameWeight.GetCopy);
      target.EvergreenWeights = new Dictionary<EvergreenType, double> (source.EvergreenWeights);
      target.NoEvergreenWeight = source.NoEvergreenWeight;
      target.HideBoosterInCount = source.HideBoosterInCount;
      target.MasterpieceMin = source.MasterpieceMin;
      target.NoDuplicates = source.NoDuplicates;
      target.HideCardCount = source.HideCardCount;
      target.NoDuplicatedCard = source.NoDuplicatedCard;
    }

    /// <summary>
    /// Builds a new list with each element passed through copyMethod, keeping the original order.
    /// Null input gives null output, and an empty list gives a new empty list. The capacity is
    /// preset to source.Count, so filling it never reallocates.
    /// </summary>
    static List<T> CloneList<T>(List<T> source, System.Func<T, T> copyMethod) {
      if (source == null) {
	    return null;
	    }

	    List<T> list = new List<T>(source.Count);

	    for(int i = 0; i < source.Count; ++i)
	    {
	       list.Add(copyMethod.Invoke(source[i]));
	    } 

	    return list;
    }
    /// <summary>
    /// ICloneable entry point. It goes through GetCopy, so the clone carries a new Id, and the same
    /// non-null-map requirement as CopyTo applies.
    /// </summary>
    public object Clone() 
    {
      return GetCopy(this);
    }

  }
}
