/*
 * Describes a VIP plan and serializes it over a Thrift protocol. The plan holds an id, VIP type,
 * duration, expiration warning, product id, three reward lists, a repeat interval and a permission
 * list. Fields 1 to 10 map to the properties in declaration order. Read fills them through setters
 * that raise the matching __isset flag, while Write and ToString emit only flagged fields and skip
 * null references. Nested rewards and permissions go through each element's own Read and Write
 * inside the list framing. Clone gives a shallow copy whose lists are shared with the original.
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
public class VipPlanData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing fields are assigned only through the property setters in this class, which keeps each
  /// value in step with its __isset flag.
  /// </summary>
  private string _id;
  private VIPType _vipType;
  private int _duration;
  private int _expirationWarning;
  private string _productId;
  /// <summary>
  /// Fields 6, 8 and 9 hold nested structs; 9 uses RewardsData, a different type from the
  /// RewardData of 6 and 8.
  /// </summary>
  private List<RewardData> _instantRewards;
  private int _repeatedRewardInterval;
  private List<RewardData> _guaranteedRewards;
  private List<RewardsData> _randomRewardsBreakdown;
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

  public int Duration
  {
    get
    {
      return _duration;
    }
    set
    {
      // Value-type fields have no null check in Write, so this flag alone decides whether Duration
      // is sent. An unset Duration of 0 is omitted, while a 0 that was set is written.
      __isset.duration = true;
      this._duration = value;
    }
  }

  public int ExpirationWarning
  {
    get
    {
      return _expirationWarning;
    }
    set
    {
      __isset.expirationWarning = true;
      this._expirationWarning = value;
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

  public List<RewardData> InstantRewards
  {
    get
    {
      return _instantRewards;
    }
    set
    {
      __isset.instantRewards = true;
      this._instantRewards = value;
    }
  }

  public int RepeatedRewardInterval
  {
    get
    {
      return _repeatedRewardInterval;
    }
    set
    {
      __isset.repeatedRewardInterval = true;
      this._repeatedRewardInterval = value;
    }
  }

  public List<RewardData> GuaranteedRewards
  {
    get
    {
      return _guaranteedRewards;
    }
    set
    {
      __isset.guaranteedRewards = true;
      this._guaranteedRewards = value;
    }
  }

  public List<RewardsData> RandomRewardsBreakdown
  {
    get
    {
      return _randomRewardsBreakdown;
    }
    set
    {
      __isset.randomRewardsBreakdown = true;
      this._randomRewardsBreakdown = value;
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


  /// <summary>
  /// Public and mutable: clearing a flag here hides a field from Write and ToString without
  /// changing its value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool vipType;
    public bool duration;
    public bool expirationWarning;
    public bool productId;
    public bool instantRewards;
    public bool repeatedRewardInterval;
    public bool guaranteedRewards;
    public bool randomRewardsBreakdown;
    public bool permissions;
  }

  public VipPlanData() {
  }

  /// <summary>
  /// Loops over fields until Stop, routing each by ID. A wrong wire type or an unknown ID is
  /// skipped via TProtocolUtil.Skip, so input carrying extra fields can still be read. Fields
  /// absent from the input keep their prior values and flags.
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
            // The int is cast straight to VIPType without a range check, so a number with no named
            // member becomes an unnamed enum value.
            VipType = (VIPType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.I32) {
            Duration = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.I32) {
            ExpirationWarning = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.String) {
            ProductId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // Each list case builds a new list, replacing any old one, then reads the announced
              // count of elements, each consuming its own nested struct from the stream.
              InstantRewards = new List<RewardData>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                RewardData _elem3 = null;
                _elem3 = new RewardData();
                _elem3.Read(iprot);
                InstantRewards.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.I32) {
            RepeatedRewardInterval = iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.List) {
            {
              GuaranteedRewards = new List<RewardData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                RewardData _elem6 = null;
                _elem6 = new RewardData();
                _elem6.Read(iprot);
                GuaranteedRewards.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 9:
          if (field.Type == TType.List) {
            {
              RandomRewardsBreakdown = new List<RewardsData>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                RewardsData _elem9 = null;
                _elem9 = new RewardsData();
                _elem9.Read(iprot);
                RandomRewardsBreakdown.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 10:
          if (field.Type == TType.List) {
            {
              // Each VipPermissionData.Read stops at that element's own Stop marker and struct
              // end, leaving the stream at the next element.
              Permissions = new List<VipPermissionData>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                VipPermissionData _elem12 = null;
                _elem12 = new VipPermissionData();
                _elem12.Read(iprot);
                Permissions.Add(_elem12);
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
  /// Writes flagged fields in ID order 1 to 10, reusing one TField, then the Stop marker.
  /// Conditions parse as (non-null &amp;&amp; flag) || forceIsSet, so forceIsSet sends every field
  /// and all four lists must be non-null then. For example, with Id = "a", Duration = 30 and
  /// nothing else set, only fields 1 and 3 are written.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("VipPlanData");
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
    // VipType goes out as its int value and Read casts it back, so the wire form depends on the
    // enum's numeric values.
    if (__isset.vipType || forceIsSet) {
      field.Name = "vipType";
      field.Type = TType.I32;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)VipType);
      oprot.WriteFieldEnd();
    }
    if (__isset.duration || forceIsSet) {
      field.Name = "duration";
      field.Type = TType.I32;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(Duration);
      oprot.WriteFieldEnd();
    }
    if (__isset.expirationWarning || forceIsSet) {
      field.Name = "expirationWarning";
      field.Type = TType.I32;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(ExpirationWarning);
      oprot.WriteFieldEnd();
    }
    if (ProductId != null && __isset.productId || forceIsSet) {
      field.Name = "productId";
      field.Type = TType.String;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductId);
      oprot.WriteFieldEnd();
    }
    if (InstantRewards != null && __isset.instantRewards || forceIsSet) {
      field.Name = "instantRewards";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        // The header carries element type Struct and the count taken now, and foreach throws if
        // the list is modified while it is written.
        oprot.WriteListBegin(new TList(TType.Struct, InstantRewards.Count));
        foreach (RewardData _iter13 in InstantRewards)
        {
          _iter13.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // RepeatedRewardInterval is field 7, written between the lists of fields 6 and 8 because
    // output follows ID order.
    if (__isset.repeatedRewardInterval || forceIsSet) {
      field.Name = "repeatedRewardInterval";
      field.Type = TType.I32;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32(RepeatedRewardInterval);
      oprot.WriteFieldEnd();
    }
    if (GuaranteedRewards != null && __isset.guaranteedRewards || forceIsSet) {
      field.Name = "guaranteedRewards";
      field.Type = TType.List;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, GuaranteedRewards.Count));
        foreach (RewardData _iter14 in GuaranteedRewards)
        {
          _iter14.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (RandomRewardsBreakdown != null && __isset.randomRewardsBreakdown || forceIsSet) {
      field.Name = "randomRewardsBreakdown";
      field.Type = TType.List;
      field.ID = 9;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, RandomRewardsBreakdown.Count));
        foreach (RewardsData _iter15 in RandomRewardsBreakdown)
        {
          _iter15.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Permissions != null && __isset.permissions || forceIsSet) {
      field.Name = "permissions";
      field.Type = TType.List;
      field.ID = 10;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Permissions.Count));
        foreach (VipPermissionData _iter16 in Permissions)
        {
          // Nested Write is called without forceIsSet, so each permission writes only its own
          // flagged fields even when this call forces all of them.
          _iter16.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Joins flagged fields as "Name: value" separated by ", ", using __first to avoid a leading
  /// comma. With only Duration = 30 and ExpirationWarning = 5 set, it gives VipPlanData(Duration:
  /// 30, ExpirationWarning: 5). Lists print through List&lt;T&gt;.ToString, which shows the type
  /// name, not the items.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("VipPlanData(");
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
    if (__isset.duration) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Duration: ");
      __sb.Append(Duration);
    }
    if (__isset.expirationWarning) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ExpirationWarning: ");
      __sb.Append(ExpirationWarning);
    }
    if (ProductId != null && __isset.productId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductId: ");
      __sb.Append(ProductId);
    }
    if (InstantRewards != null && __isset.instantRewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("InstantRewards: ");
      __sb.Append(InstantRewards);
    }
    if (__isset.repeatedRewardInterval) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RepeatedRewardInterval: ");
      __sb.Append(RepeatedRewardInterval);
    }
    if (GuaranteedRewards != null && __isset.guaranteedRewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("GuaranteedRewards: ");
      __sb.Append(GuaranteedRewards);
    }
    if (RandomRewardsBreakdown != null && __isset.randomRewardsBreakdown) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RandomRewardsBreakdown: ");
      __sb.Append(RandomRewardsBreakdown);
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
  /// MemberwiseClone copies strings, ints and the __isset struct by value but shares the four lists
  /// and their elements, so changing a list through the clone changes the original.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
