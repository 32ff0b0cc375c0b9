/*
 * Describes one VIP tier (its id, VIP type, tier number and the permissions it grants) and moves
 * it to and from a Thrift protocol using fields 1 to 4. Setters raise __isset flags that Write and
 * ToString consult. Read fills properties through those setters and skips unknown or mistyped
 * fields. Permissions are nested VipPermissionData structs handled by their own Read and Write.
 * Clone returns a shallow copy that shares the permission list.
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
public class VipTierData : TBase, IComponent, ICloneable
{
  private string _id;
  private VIPType _vipType;
  private int _tier;
  private List<VipPermissionData> _permissions;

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

  public VIPType VipType
  {
    get
    {
      return _vipType;
    }
    set
    {
      __isset.vipType = true;
      this._vipType = value;
    }
  }

  public int Tier
  {
    get
    {
      return _tier;
    }
    set
    {
      // Tier is an int with no null state, so only this flag decides whether Write sends it: a 0
      // that was set is written, a default 0 is not.
      __isset.tier = true;
      this._tier = value;
    }
  }

  public List<VipPermissionData> Permissions
  {
    get
    {
      return _permissions;
    }
    set
    {
      __isset.permissions = true;
      this._permissions = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool vipType;
    public bool tier;
    public bool permissions;
  }

  public VipTierData() {
  }

  /// <summary>
  /// Reads until the Stop field. Fields missing from the input leave earlier values and flags as
  /// they were, so Read on a reused instance merges rather than replaces.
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
            VipType = (VIPType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Tier = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              // A new list replaces the old one and is filled with the announced count of
              // permissions, each read up to its own Stop marker.
              Permissions = new List<VipPermissionData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                VipPermissionData _elem3 = null;
                _elem3 = new VipPermissionData();
                _elem3.Read(iprot);
                Permissions.Add(_elem3);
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
  /// Writes fields 1 to 4 in order, then Stop. forceIsSet bypasses both the flag and the null
  /// check, so Permissions must be non-null when it is passed, and it is not passed down to the
  /// nested permissions. For example, Tier = 2 with an empty Permissions list gives field 3, then
  /// field 4 holding a zero-length Struct list, then Stop.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("VipTierData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (__isset.vipType || forceIsSet) {
      field.Name = "vipType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)VipType);
      oprot.WriteFieldEnd();
    }
    if (__isset.tier || forceIsSet) {
      field.Name = "tier";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Tier);
      oprot.WriteFieldEnd();
    }
    if (Permissions != null && __isset.permissions || forceIsSet) {
      field.Name = "permissions";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Permissions.Count));
        foreach (VipPermissionData _iter4 in Permissions)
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

  /// <summary>
  /// Prints only flagged fields, separated by commas; Permissions appears as the list's type name.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("VipTierData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (__isset.vipType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("VipType: ");
      __sb.Append(VipType);
    }
    if (__isset.tier) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Tier: ");
      __sb.Append(Tier);
    }
    if (Permissions != null && __isset.permissions) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Permissions: ");
      __sb.Append(Permissions);
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// Shallow copy: the clone and the original share one Permissions list and its elements.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
