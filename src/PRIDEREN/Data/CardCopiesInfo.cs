/*
 * Holds three integer counts, for creatures, supports and spells, and moves them through Thrift as
 * one struct with field IDs 1 to 3. Each property setter also sets a matching flag in __isset.
 * Write sends only the flagged fields, unless forceIsSet is true, and ToString prints only flagged
 * fields. Read routes each incoming field through the setters, so any field read back is flagged
 * as set.
 */
using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
  /// <summary>
  /// DTO to contain the number of the various card types a player has.
  /// </summary>
  [Serializable]
  public class CardCopiesInfo : TBase
  {
    private int _creatures;
    private int _supports;
    private int _spells;

    /// <summary>
    /// These flags let an explicitly assigned 0 be told apart from a field that was never assigned.
    /// </summary>
    [Serializable]
    public struct Isset {
      public bool creatures;
      public bool supports;
      public bool spells;
    }

    public int Creatures
    {
      get
      {
        return _creatures;
      }
      set
      {
        __isset.creatures = true;
        this._creatures = value;
      }
    }

    public int Supports
    {
      get
      {
        return _supports;
      }
      set
      {
        __isset.supports = true;
        this._supports = value;
      }
    }

    public int Spells
    {
      get
      {
        return _spells;
      }
      set
      {
        __isset.spells = true;
        this._spells = value;
      }
    }

    /// <summary>
    /// This is a public field, so callers can set or clear flags directly and change what Write
    /// emits without touching the values.
    /// </summary>
    public Isset __isset;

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
        switch (field.ID)
        {
          case 1:
            // A field with ID 1 but a type other than I32 is skipped, which leaves Creatures and
            // its flag unchanged.
            if (field.Type == TType.I32) {
              Creatures = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 2:
            if (field.Type == TType.I32) {
              Supports = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          case 3:
            if (field.Type == TType.I32) {
              Spells = iprot.ReadI32();
            } else { 
              TProtocolUtil.Skip(iprot, field.Type);
            }
            break;
          default: 
            // Skipping the field consumes its payload, so the next ReadFieldBegin starts at the
            // following field.
            TProtocolUtil.Skip(iprot, field.Type);
            break;
        }
        iprot.ReadFieldEnd();
      }
      iprot.ReadStructEnd();
    }

    /// <summary>
    /// With forceIsSet true, all three fields are written, and unassigned ones go out as 0.
    /// </summary>
    public void Write(TProtocol oprot, bool forceIsSet = false) {
      TStruct struc = new TStruct("CardCopiesInfo");
      oprot.WriteStructBegin(struc);
      // One TField is reused, and each block overwrites its Name, Type and ID before writing.
      TField field = new TField();
      if (__isset.creatures || forceIsSet) {
        field.Name = "creatures";
        field.Type = TType.I32;
        field.ID = 1;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Creatures);
        oprot.WriteFieldEnd();
      }
      if (__isset.supports || forceIsSet) {
        field.Name = "supports";
        field.Type = TType.I32;
        field.ID = 2;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Supports);
        oprot.WriteFieldEnd();
      }
      if (__isset.spells || forceIsSet) {
        field.Name = "spells";
        field.Type = TType.I32;
        field.ID = 3;
        oprot.WriteFieldBegin(field);
        oprot.WriteI32(Spells);
        oprot.WriteFieldEnd();
      }
      // The Stop marker is what ends Read's loop on the receiving side.
      oprot.WriteFieldStop();
      oprot.WriteStructEnd();
    }

    public override string ToString()
    {
      var __sb = new System.Text.StringBuilder("CardCopiesInfo(");
      // __first puts a comma only between entries; with only Supports=2 and Spells=5 set, the
      // output is "CardCopiesInfo(Supports: 2, Spells: 5)", and with none set it is
      // "CardCopiesInfo()".
      bool __first = true;
      if (__isset.creatures)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Creatures: ");
        __sb.Append(Creatures);
      }
      if (__isset.supports)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Supports: ");
        __sb.Append(Supports);
      }
      if (__isset.spells)
      {
        if(!__first) { __sb.Append(", "); }
        __first = false;
        __sb.Append("Spells: ");
        __sb.Append(Spells);
      }
      __sb.Append(")");
      return __sb.ToString();
    }

  }
}
