/*
 * Carries a list of PlayerInfo entries under field 1 and serializes it with Thrift, wrapping each
 * entry's own Read or Write in a list header that records the element count. The setter flags the
 * field, and Write and ToString skip it unless it is both flagged and non-null.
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
public class SimulatorPlayerDefinition : TBase
{
  private List<PlayerInfo> _decks;

  public List<PlayerInfo> Decks
  {
    get
    {
      return _decks;
    }
    set
    {
      __isset.decks = true;
      this._decks = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool decks;
  }

  public SimulatorPlayerDefinition() {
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
          if (field.Type == TType.List) {
            {
              // A new list replaces any earlier one, so reading twice does not pile up entries.
              // The loop runs exactly the count given in the header, so an empty list on the wire
              // yields an empty, flagged Decks.
              Decks = new List<PlayerInfo>();
              TList _list1 = iprot.ReadListBegin();
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                PlayerInfo _elem3 = null;
                // Each element gets its own fresh PlayerInfo, which reads its nested fields from
                // the same protocol before the loop moves on.
                _elem3 = new PlayerInfo();
                _elem3.Read(iprot);
                Decks.Add(_elem3);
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
    TStruct struc = new TStruct("SimulatorPlayerDefinition");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Decks != null && __isset.decks || forceIsSet) {
      field.Name = "decks";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The header records Decks.Count before any element is written, so the list must not
        // change while Write runs.
        oprot.WriteListBegin(new TList(TType.Struct, Decks.Count));
        foreach (PlayerInfo _iter4 in Decks)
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
    StringBuilder __sb = new StringBuilder("SimulatorPlayerDefinition(");
    bool __first = true;
    if (Decks != null && __isset.decks) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Decks: ");
      __sb.Append(Decks);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
