/*
 * Links a localization variable to a field name, an index and a negative flag, and reads and
 * writes them as a Thrift struct with IDs 1 to 3. Setters raise __isset flags and Read assigns
 * through them. Write and ToString include the string only when it is flagged and non-null, and
 * include the int and bool whenever they are flagged. GetRealIndex turns the stored index into a
 * position in a variable list, treating negative values as counted from the end of the list.
 */
using System.Collections.Generic;
using UnityEngine;

namespace PRIDEREN.Data {
  [System.Serializable]
public class LocalizationVarLinkData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase
{
  private string _field;
  private int _index;
  private bool _negative;
  
  [System.Serializable]
  public struct Isset {
    public bool @field;
    public bool index;
    public bool negative;
  }

  public LocalizationVarLinkData() {
  }

  public string Field
  {
    get
    {
      return _field;
    }
    set
    {
      __isset.@field = true;
      this._field = value;
    }
  }

  public int Index
  {
    get
    {
      return _index;
    }
    set
    {
      __isset.index = true;
      this._index = value;
    }
  }

  public bool Negative
  {
    get
    {
      return _negative;
    }
    set
    {
      __isset.negative = true;
      this._negative = value;
    }
  }


  public Isset __isset;

  public void Read (Thrift.Protocol.TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      Thrift.Protocol.TField field = iprot.ReadFieldBegin();
      if (field.Type == Thrift.Protocol.TType.Stop) {
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == Thrift.Protocol.TType.String) {
            Field = iprot.ReadString();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == Thrift.Protocol.TType.I32) {
            Index = iprot.ReadI32();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          // A Bool wire type is required. Any other type for ID 3 is skipped, and Negative keeps
          // its previous value.
          if (field.Type == Thrift.Protocol.TType.Bool) {
            Negative = iprot.ReadBool();
          } else { 
            Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        default: 
          Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
    Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LocalizationVarLinkData");
    oprot.WriteStructBegin(struc);
    Thrift.Protocol.TField field = new Thrift.Protocol.TField();
    if (Field != null && __isset.@field || forceIsSet)
    {
      field.Name = "field";
      field.Type = Thrift.Protocol.TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Field);
      oprot.WriteFieldEnd();
    }
    if (__isset.index || forceIsSet)
    {
      field.Name = "index";
      field.Type = Thrift.Protocol.TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Index);
      oprot.WriteFieldEnd();
    }
    // Because Negative is a bool, an unset field and false look alike, so only the flag decides
    // whether it is written.
    if (__isset.negative || forceIsSet)
    {
      field.Name = "negative";
      field.Type = Thrift.Protocol.TType.Bool;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteBool(Negative);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    System.Text.StringBuilder __sb = new System.Text.StringBuilder("LocalizationVarLinkData(");
    bool __first = true;
    if (Field != null && __isset.@field)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Field: ");
      __sb.Append(Field);
    }
    if (__isset.index)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Index: ");
      __sb.Append(Index);
    }
    if (__isset.negative)
    {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Negative: ");
      __sb.Append(Negative);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Returns 0 for a null pData. A non-negative Index is returned unchanged and is not checked
  /// against the list size. A negative Index is added to lVariables.Count and clamped at 0: Index
  /// -1 with 5 variables gives 4, and Index -7 with 5 gives 0. lVariables is only read in the
  /// negative case, and the Negative flag plays no part here.
  /// </summary>
  public static int GetRealIndex(LocalizationVarLinkData pData, List<string> lVariables)
  {
    int tIndex = 0;
    if (pData != null)
    {
      tIndex = pData.Index;
      if (tIndex < 0)
      {
        tIndex = Mathf.Max(0, lVariables.Count + tIndex);
      }
    }
    return tIndex;
  }
}
}
