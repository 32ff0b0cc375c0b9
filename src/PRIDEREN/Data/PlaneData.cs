/*
 * Describes one plane and reads and writes it through a Thrift protocol stream. A plane has an id,
 * name, background, lore, two bool switches, lists of localized params and encounter ids, and a
 * SeriesType value. Each setter raises its __isset flag, and Read assigns only through setters.
 * Write and ToString consult the same flags, so a field takes part in serialization once it has
 * been assigned, whether by code or by Read. The two lists travel as string lists and the series
 * as a 32-bit integer.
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
public class PlaneData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Reference-typed fields start null and value-typed ones start at false or 0. Write treats a
  /// null reference as absent even when its flag is raised.
  /// </summary>
  private string _id;
  private string _name;
  private string _background;
  private string _lore;
  private bool _defaultUnlocked;
  private bool _hiddenInStoryMode;
  private List<string> _localizedParams;
  private SeriesType _planeSeries;
  private List<string> _encounters;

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

  public string Name
  {
    get
    {
      return _name;
    }
    set
    {
      __isset.name = true;
      this._name = value;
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

  public string Lore
  {
    get
    {
      return _lore;
    }
    set
    {
      __isset.lore = true;
      this._lore = value;
    }
  }

  /// <summary>
  /// A default false looks the same as an explicit false except through __isset.defaultUnlocked,
  /// which Write checks to decide whether field 5 is sent.
  /// </summary>
  public bool DefaultUnlocked
  {
    get
    {
      return _defaultUnlocked;
    }
    set
    {
      __isset.defaultUnlocked = true;
      this._defaultUnlocked = value;
    }
  }

  public bool HiddenInStoryMode
  {
    get
    {
      return _hiddenInStoryMode;
    }
    set
    {
      __isset.hiddenInStoryMode = true;
      this._hiddenInStoryMode = value;
    }
  }

  public List<string> LocalizedParams
  {
    get
    {
      return _localizedParams;
    }
    set
    {
      // The caller's list is stored by reference; mutating it afterwards changes what the next
      // Write sends.
      __isset.localizedParams = true;
      this._localizedParams = value;
    }
  }

  public SeriesType PlaneSeries
  {
    get
    {
      return _planeSeries;
    }
    set
    {
      __isset.planeSeries = true;
      this._planeSeries = value;
    }
  }

  public List<string> Encounters
  {
    get
    {
      return _encounters;
    }
    set
    {
      __isset.encounters = true;
      this._encounters = value;
    }
  }


  /// <summary>
  /// Nine flags, one per field. Since the struct is a public field, callers can clear a flag to
  /// drop a field from Write and ToString without changing its value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool name;
    public bool background;
    public bool lore;
    public bool defaultUnlocked;
    public bool hiddenInStoryMode;
    public bool localizedParams;
    public bool planeSeries;
    public bool encounters;
  }

  public PlaneData() {
  }

  /// <summary>
  /// Parses fields keyed by IDs 1 to 9, each checked against its expected wire type; unknown IDs
  /// and type mismatches are skipped. Fields not present leave current values and flags alone, so
  /// reading into a reused instance merges with its earlier content.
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
            Name = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.String) {
            Background = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Lore = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Bool) {
            DefaultUnlocked = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.Bool) {
            HiddenInStoryMode = iprot.ReadBool();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.List) {
            {
              // Replaces any earlier list instead of appending, so a duplicate field 7 keeps only
              // its last contents. For example, a header count of 2 followed by "a" and "b" yields
              // a list holding a then b.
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
        case 8:
          if (field.Type == TType.I32) {
            // The integer is cast to SeriesType with no range check, so unnamed values are kept
            // and later written back unchanged.
            PlaneSeries = (SeriesType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              // Same handling as field 7: a new list is filled with as many strings as the header
              // count gives.
              Encounters = new List<string>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                string _elem6 = null;
                _elem6 = iprot.ReadString();
                Encounters.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      // Every field, skipped or read, is closed with ReadFieldEnd so the reader stays aligned for
      // the next field header.
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Emits fields in ascending ID order, 1 to 9. Reference-typed fields need a non-null value and a
  /// raised flag, and value-typed fields need only the flag. forceIsSet overrides both tests
  /// because &amp;&amp; binds tighter than ||.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("PlaneData");
    oprot.WriteStructBegin(struc);
    // A single TField is reused; name, type and ID are reassigned before each WriteFieldBegin.
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Name != null && __isset.name || forceIsSet) {
      field.Name = "name";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Name);
      oprot.WriteFieldEnd();
    }
    if (Background != null && __isset.background || forceIsSet) {
      field.Name = "background";
      field.Type = TType.String;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Background);
      oprot.WriteFieldEnd();
    }
    if (Lore != null && __isset.lore || forceIsSet) {
      field.Name = "lore";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Lore);
      oprot.WriteFieldEnd();
    }
    // DefaultUnlocked explicitly set to false is still written as field 5, because only its flag
    // is tested.
    if (__isset.defaultUnlocked || forceIsSet) {
      field.Name = "defaultUnlocked";
      field.Type = TType.Bool;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(DefaultUnlocked);
      oprot.WriteFieldEnd();
    }
    if (__isset.hiddenInStoryMode || forceIsSet) {
      field.Name = "hiddenInStoryMode";
      field.Type = TType.Bool;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(HiddenInStoryMode);
      oprot.WriteFieldEnd();
    }
    if (LocalizedParams != null && __isset.localizedParams || forceIsSet) {
      field.Name = "localizedParams";
      field.Type = TType.List;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      {
        // The header gives element type String and the count that Read uses as its loop bound; an
        // empty list writes a header of count 0 and no elements.
        oprot.WriteListBegin(new TList(TType.String, LocalizedParams.Count));
        foreach (string _iter7 in LocalizedParams)
        {
          oprot.WriteString(_iter7);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (__isset.planeSeries || forceIsSet) {
      field.Name = "planeSeries";
      field.Type = TType.I32;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)PlaneSeries);
      oprot.WriteFieldEnd();
    }
    if (Encounters != null && __isset.encounters || forceIsSet) {
      field.Name = "encounters";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, Encounters.Count));
        foreach (string _iter8 in Encounters)
        {
          oprot.WriteString(_iter8);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // Stop closes the struct and ends Read's field loop on the reading side.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists present fields with a comma only between entries. With Name "Alpha" and
  /// HiddenInStoryMode true set, the result is PlaneData(Name: Alpha, HiddenInStoryMode: True).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("PlaneData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Name != null && __isset.name) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Name: ");
      __sb.Append(Name);
    }
    if (Background != null && __isset.background) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Background: ");
      __sb.Append(Background);
    }
    if (Lore != null && __isset.lore) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Lore: ");
      __sb.Append(Lore);
    }
    if (__isset.defaultUnlocked) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DefaultUnlocked: ");
      __sb.Append(DefaultUnlocked);
    }
    if (__isset.hiddenInStoryMode) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("HiddenInStoryMode: ");
      __sb.Append(HiddenInStoryMode);
    }
    if (LocalizedParams != null && __isset.localizedParams) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizedParams: ");
      __sb.Append(LocalizedParams);
    }
    if (__isset.planeSeries) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlaneSeries: ");
      __sb.Append(PlaneSeries);
    }
    if (Encounters != null && __isset.encounters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Encounters: ");
      __sb.Append(Encounters);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone copies the __isset struct and field values but shares both list instances, so
  /// editing Encounters or LocalizedParams on the copy also changes the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
