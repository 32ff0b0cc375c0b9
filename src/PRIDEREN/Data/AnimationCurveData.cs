/*
 * Holds a curve as an id and an ordered list of key records, moves it over a Thrift protocol as
 * fields 1 and 2, and copies its keys into a UnityEngine.AnimationCurve. Read fills fields through
 * the property setters, so each field that arrives is flagged in __isset, and Write sends only
 * flagged, non-null fields. Each key travels through AnimationCurveKeyData's own Read and Write
 * inside field 2's list.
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
public class AnimationCurveData : TBase, IComponent, ICloneable
{
  private string _id;
  private List<AnimationCurveKeyData> _keys;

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

  public List<AnimationCurveKeyData> Keys
  {
    get
    {
      return _keys;
    }
    set
    {
      __isset.keys = true;
      this._keys = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool keys;
  }

  public AnimationCurveData() {
  }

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
          if (field.Type == TType.List) {
            {
              // A fresh list replaces any earlier one, so a repeated field 2 keeps only the last
              // list, and an empty list still leaves Keys non-null and flagged.
              Keys = new List<AnimationCurveKeyData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                AnimationCurveKeyData _elem3 = null;
                _elem3 = new AnimationCurveKeyData();
                _elem3.Read(iprot);
                Keys.Add(_elem3);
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
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("AnimationCurveData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // forceIsSet writes every field whatever its flag; it is not passed to the keys, so each key
    // still writes only its own flagged fields.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (Keys != null && __isset.keys || forceIsSet) {
      field.Name = "keys";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Keys.Count));
        foreach (AnimationCurveKeyData _iter4 in Keys)
        {
          _iter4.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("AnimationCurveData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (Keys != null && __isset.keys) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Keys: ");
      __sb.Append(Keys);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  public object Clone()
  {
    // MemberwiseClone is shallow: clone and original share one Keys list, so adding a key through
    // either shows in both, while __isset is copied by value.
    return MemberwiseClone();
  }

  /// <summary>
  /// Sets the curve's keys to the data's keys (the curve is returned for chaining); a null data
  /// leaves the curve as it is.
  /// </summary>
  public static UnityEngine.AnimationCurve ConvertDataToAnimationCurve(AnimationCurveData data, UnityEngine.AnimationCurve curve)
  {
    if (data == null || data.Keys == null)
    {
      return curve;
    }
    UnityEngine.Keyframe[] keys = new UnityEngine.Keyframe[data.Keys.Count];
    for (int i = 0; i < keys.Length; i++)
    {
      // Each double narrows to float, keeping about seven significant digits; flags aren't
      // checked, so a time or value never set contributes 0.
      keys[i] = new UnityEngine.Keyframe((float)data.Keys[i].Time, (float)data.Keys[i].Value);
      // Assigning through keys[i] changes the Keyframe struct inside the array, because an array
      // element is a variable, not a copy.
      keys[i].inTangent = (float)data.Keys[i].InTangent;
      keys[i].outTangent = (float)data.Keys[i].OutTangent;
    }
    // This replaces every key the curve had; when data carries keys, curve must be non-null or the
    // assignment throws.
    curve.keys = keys;
    return curve;
  }
}
}
