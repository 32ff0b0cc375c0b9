/*
 * Holds one VIP permission (its type, a localized name and the variables for that name) and moves
 * it to and from a Thrift protocol. Each property setter also raises a flag in __isset. Write and
 * ToString emit only flagged fields, and for the string and list only non-null ones. Read assigns
 * through those same setters, so whatever arrives is flagged. VipPlanData and VipTierData read and
 * write lists of these by calling Read and Write on each element in turn.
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
public class VipPermissionData : TBase
{
  private VipPermissionType _type;
  private string _localizedName;
  private List<string> _localizationVariables;

  public VipPermissionType Type
  {
    get
    {
      return _type;
    }
    set
    {
      // Marks the field present even when the value is the default 0, so Write will send it.
      __isset.type = true;
      this._type = value;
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

  public List<string> LocalizationVariables
  {
    get
    {
      return _localizationVariables;
    }
    set
    {
      __isset.localizationVariables = true;
      this._localizationVariables = value;
    }
  }


  /// <summary>
  /// Tracks which fields were assigned; a field set to null still counts as set, but Write and
  /// ToString also require non-null for the string and the list.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool type;
    public bool localizedName;
    public bool localizationVariables;
  }

  public VipPermissionData() {
  }

  /// <summary>
  /// Reads fields until the Stop marker, in any order. An unknown ID, or a field whose wire type
  /// does not match, is skipped, leaving that property and its flag untouched. Read does not clear
  /// earlier values, so a reused instance keeps old fields the input omits.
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
            Type = (VipPermissionType)iprot.ReadI32();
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
              // A fresh list replaces any earlier one, then exactly the announced count of strings
              // is read.
              LocalizationVariables = new List<string>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                string _elem3 = null;
                _elem3 = iprot.ReadString();
                LocalizationVariables.Add(_elem3);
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

  /// <summary>
  /// Writes set fields in ID order and ends with the Stop marker that Read's loop waits for.
  /// Because &amp;&amp; binds tighter than ||, forceIsSet writes every field regardless of flag or
  /// null, so LocalizationVariables must be non-null then. For example, with only Type set, field 1
  /// and then Stop are written.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("VipPermissionData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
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
    if (LocalizationVariables != null && __isset.localizationVariables || forceIsSet) {
      field.Name = "localizationVariables";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.String, LocalizationVariables.Count));
        foreach (string _iter4 in LocalizationVariables)
        {
          oprot.WriteString(_iter4);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("VipPermissionData(");
    bool __first = true;
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (LocalizedName != null && __isset.localizedName) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizedName: ");
      __sb.Append(LocalizedName);
    }
    if (LocalizationVariables != null && __isset.localizationVariables) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("LocalizationVariables: ");
      // List<T>.ToString gives the list's type name, not its items.
      __sb.Append(LocalizationVariables);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
