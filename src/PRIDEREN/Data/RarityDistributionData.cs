/*
 * Holds a rarity with an integer minimum and maximum, and moves it through an Apache Thrift
 * protocol as a struct of three I32 fields with IDs 1 to 3. Each property setter raises a matching
 * flag in __isset. Read fills the properties through those setters, so a field that was read is
 * also flagged. Write and ToString then emit only flagged fields, so an unset field is left off
 * the wire rather than sent as zero.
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
public class RarityDistributionData : TBase
{
  private Rarity _rarity;
  private int _min;
  private int _max;

  public Rarity Rarity
  {
    get
    {
      return _rarity;
    }
    set
    {
      __isset.rarity = true;
      this._rarity = value;
    }
  }

  public int Min
  {
    get
    {
      return _min;
    }
    set
    {
      __isset.min = true;
      this._min = value;
    }
  }

  public int Max
  {
    get
    {
      return _max;
    }
    set
    {
      __isset.max = true;
      this._max = value;
    }
  }


  /// <summary>
  /// Records which properties have been assigned; all are false for a new instance. Assigning a
  /// default such as 0 still counts as set, and nothing here clears a flag.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool rarity;
    public bool min;
    public bool max;
  }

  public RarityDistributionData() {
  }

  /// <summary>
  /// Reads fields until the Stop marker. An unknown ID, or a field whose wire type is not I32, is
  /// skipped, leaving that property and its flag untouched. Rarity is cast from the raw int with no
  /// range check, so 7 becomes an unnamed Rarity value.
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
          if (field.Type == TType.I32) {
            Rarity = (Rarity)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.I32) {
            Min = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Max = iprot.ReadI32();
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
  /// With forceIsSet all three fields are written even if never assigned: 0 for each, which reads
  /// back as Common for rarity. The single TField is reused, and each block overwrites its Name,
  /// Type and ID before WriteFieldBegin.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("RarityDistributionData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.rarity || forceIsSet) {
      field.Name = "rarity";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Rarity);
      oprot.WriteFieldEnd();
    }
    if (__isset.min || forceIsSet) {
      field.Name = "min";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Min);
      oprot.WriteFieldEnd();
    }
    if (__isset.max || forceIsSet) {
      field.Name = "max";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Max);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Lists only flagged fields, separated by commas: with just Min 2 and Max 5 set the result is
  /// RarityDistributionData(Min: 2, Max: 5).
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("RarityDistributionData(");
    bool __first = true;
    if (__isset.rarity) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rarity: ");
      __sb.Append(Rarity);
    }
    if (__isset.min) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Min: ");
      __sb.Append(Min);
    }
    if (__isset.max) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Max: ");
      __sb.Append(Max);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
