/*
 * Bundles three independent tables, Entity records, DailyRewardsData rows and RewardsData rows,
 * into one Thrift struct with fields 1 to 3. Read decodes each list by constructing elements and
 * calling their own Read, and Write walks the same lists in ID order. Each table is flagged
 * separately in __isset, so a stream may carry any subset and only the tables it contains are
 * replaced. Nothing here cross-checks rows between the tables.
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
public class DailyRewardsDB : StaticDB, TBase
{
  private List<Entity> _entities;
  private List<DailyRewardsData> _dailyRewardsDataTable;
  private List<RewardsData> _rewardsDataTable;

  public List<Entity> Entities
  {
    get
    {
      return _entities;
    }
    set
    {
      __isset.entities = true;
      this._entities = value;
    }
  }

  public List<DailyRewardsData> DailyRewardsDataTable
  {
    get
    {
      return _dailyRewardsDataTable;
    }
    set
    {
      __isset.dailyRewardsDataTable = true;
      this._dailyRewardsDataTable = value;
    }
  }

  public List<RewardsData> RewardsDataTable
  {
    get
    {
      return _rewardsDataTable;
    }
    set
    {
      __isset.rewardsDataTable = true;
      this._rewardsDataTable = value;
    }
  }


  /// <summary>
  /// Three independent presence flags; a table becomes eligible for Write once it is assigned
  /// through its setter or decoded by Read, and stays flagged from then on.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool entities;
    public bool dailyRewardsDataTable;
    public bool rewardsDataTable;
  }

  public DailyRewardsDB() {
  }

  /// <summary>
  /// Loops field by field until Stop. Each list field builds a new list sized by its header count,
  /// so a stream containing only field 3 replaces RewardsDataTable and leaves the other two tables
  /// exactly as they were. Unknown IDs and mismatched wire types are skipped.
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
          if (field.Type == TType.List) {
            {
              Entities = new List<Entity>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                Entity _elem3 = null;
                _elem3 = new Entity();
                _elem3.Read(iprot);
                Entities.Add(_elem3);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.List) {
            {
              // Replacing rather than appending means that if field 2 occurs twice in one stream,
              // only the second set of rows is kept.
              DailyRewardsDataTable = new List<DailyRewardsData>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                DailyRewardsData _elem6 = null;
                _elem6 = new DailyRewardsData();
                _elem6.Read(iprot);
                DailyRewardsDataTable.Add(_elem6);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.List) {
            {
              RewardsDataTable = new List<RewardsData>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                RewardsData _elem9 = null;
                _elem9 = new RewardsData();
                _elem9.Read(iprot);
                RewardsDataTable.Add(_elem9);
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
  /// Tables are written in the order 1, 2, 3, each with its count in the list header, and the Stop
  /// marker closes the struct. Passing forceIsSet writes all three lists, which must then all be
  /// non-null.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("DailyRewardsDB");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Entities != null && __isset.entities || forceIsSet) {
      field.Name = "entities";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Entities.Count));
        foreach (Entity _iter10 in Entities)
        {
          _iter10.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (DailyRewardsDataTable != null && __isset.dailyRewardsDataTable || forceIsSet) {
      field.Name = "dailyRewardsDataTable";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        // The count comes from the current list, so rows added after assignment are included; an
        // empty table writes a header with count 0 and no elements.
        oprot.WriteListBegin(new TList(TType.Struct, DailyRewardsDataTable.Count));
        foreach (DailyRewardsData _iter11 in DailyRewardsDataTable)
        {
          _iter11.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (RewardsDataTable != null && __isset.rewardsDataTable || forceIsSet) {
      field.Name = "rewardsDataTable";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, RewardsDataTable.Count));
        foreach (RewardsData _iter12 in RewardsDataTable)
        {
          _iter12.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Emits only flagged, non-null tables joined by ", ". Each list prints through List.ToString, so
  /// this shows presence, not row contents. Example: with only Entities set, the text is
  /// "DailyRewardsDB(Entities: " followed by the list's type name and ")".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("DailyRewardsDB(");
    bool __first = true;
    if (Entities != null && __isset.entities) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Entities: ");
      __sb.Append(Entities);
    }
    if (DailyRewardsDataTable != null && __isset.dailyRewardsDataTable) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("DailyRewardsDataTable: ");
      __sb.Append(DailyRewardsDataTable);
    }
    if (RewardsDataTable != null && __isset.rewardsDataTable) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("RewardsDataTable: ");
      __sb.Append(RewardsDataTable);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
