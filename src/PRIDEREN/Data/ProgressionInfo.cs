/*
 * Groups four lists of progression records (planes, encounters, objectives and chapters) into one
 * Thrift struct with fields 1 to 4. Assigning a list through its property raises its __isset flag,
 * and Read does this for each list it decodes. Write and ToString therefore include exactly the
 * lists that were received or assigned. Each element is a nested struct that reads and writes
 * itself through the same protocol. Unlike the other data classes here, this class offers no
 * Clone.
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
public class ProgressionInfo : TBase
{
  /// <summary>
  /// Backing lists. Replacing them directly bypasses the flags, and Write would then drop them.
  /// </summary>
  private List<PlaneInfo> _planes;
  private List<EncounterInfo> _encounters;
  private List<ObjectiveInfo> _objectives;
  private List<ChapterInfo> _chapters;

  public List<PlaneInfo> Planes
  {
    get
    {
      return _planes;
    }
    set
    {
      // Only assignment raises the flag. Items added later to the list returned by the getter are
      // still written, as long as the list itself was assigned.
      __isset.planes = true;
      this._planes = value;
    }
  }

  public List<EncounterInfo> Encounters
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

  public List<ObjectiveInfo> Objectives
  {
    get
    {
      return _objectives;
    }
    set
    {
      __isset.objectives = true;
      this._objectives = value;
    }
  }

  public List<ChapterInfo> Chapters
  {
    get
    {
      return _chapters;
    }
    set
    {
      __isset.chapters = true;
      this._chapters = value;
    }
  }


  /// <summary>
  /// All four flags start false, so a new instance writes only the stop marker.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool planes;
    public bool encounters;
    public bool objectives;
    public bool chapters;
  }

  public ProgressionInfo() {
  }

  /// <summary>
  /// Decodes until the stop marker. Each list field rebuilds its list from scratch, so a repeated
  /// field ID keeps only its last list. Lists with the wrong wire type and unknown IDs are skipped,
  /// and lists missing from the input keep their previous value.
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
              Planes = new List<PlaneInfo>();
              TList _list1 = iprot.ReadListBegin();
              // The header count drives the loop. A count of zero leaves an empty but flagged
              // list, which Write later sends as an empty list.
              for( int _i2 = 0; _i2 < _list1.Count; ++_i2)
              {
                PlaneInfo _elem3 = null;
                _elem3 = new PlaneInfo();
                // Each element consumes its own nested struct from the stream, so all elements are
                // read in order before ReadListEnd.
                _elem3.Read(iprot);
                Planes.Add(_elem3);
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
              Encounters = new List<EncounterInfo>();
              TList _list4 = iprot.ReadListBegin();
              for( int _i5 = 0; _i5 < _list4.Count; ++_i5)
              {
                EncounterInfo _elem6 = null;
                _elem6 = new EncounterInfo();
                _elem6.Read(iprot);
                Encounters.Add(_elem6);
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
              Objectives = new List<ObjectiveInfo>();
              TList _list7 = iprot.ReadListBegin();
              for( int _i8 = 0; _i8 < _list7.Count; ++_i8)
              {
                ObjectiveInfo _elem9 = null;
                _elem9 = new ObjectiveInfo();
                _elem9.Read(iprot);
                Objectives.Add(_elem9);
              }
              iprot.ReadListEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.List) {
            {
              Chapters = new List<ChapterInfo>();
              TList _list10 = iprot.ReadListBegin();
              for( int _i11 = 0; _i11 < _list10.Count; ++_i11)
              {
                ChapterInfo _elem12 = null;
                _elem12 = new ChapterInfo();
                _elem12.Read(iprot);
                Chapters.Add(_elem12);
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
  /// Writes each present list in ID order: the field header, then a list header giving element type
  /// Struct and the list's count, then every element, then the closing calls. An empty assigned
  /// list is still written, with a count of zero.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("ProgressionInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    if (Planes != null && __isset.planes || forceIsSet) {
      field.Name = "planes";
      field.Type = TType.List;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      {
        // The announced count comes from Count, and foreach then writes exactly that many
        // elements.
        oprot.WriteListBegin(new TList(TType.Struct, Planes.Count));
        foreach (PlaneInfo _iter13 in Planes)
        {
          _iter13.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Encounters != null && __isset.encounters || forceIsSet) {
      field.Name = "encounters";
      field.Type = TType.List;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Encounters.Count));
        foreach (EncounterInfo _iter14 in Encounters)
        {
          _iter14.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Objectives != null && __isset.objectives || forceIsSet) {
      field.Name = "objectives";
      field.Type = TType.List;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Objectives.Count));
        foreach (ObjectiveInfo _iter15 in Objectives)
        {
          _iter15.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Chapters != null && __isset.chapters || forceIsSet) {
      field.Name = "chapters";
      field.Type = TType.List;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      {
        oprot.WriteListBegin(new TList(TType.Struct, Chapters.Count));
        foreach (ChapterInfo _iter16 in Chapters)
        {
          _iter16.Write(oprot);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    // The stop marker ends the struct, so a reader's field loop terminates.
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Present lists are appended through List&lt;T&gt;.ToString, so the output shows each list's
  /// type name rather than its elements.
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("ProgressionInfo(");
    bool __first = true;
    if (Planes != null && __isset.planes) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Planes: ");
      __sb.Append(Planes);
    }
    if (Encounters != null && __isset.encounters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Encounters: ");
      __sb.Append(Encounters);
    }
    if (Objectives != null && __isset.objectives) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Objectives: ");
      __sb.Append(Objectives);
    }
    if (Chapters != null && __isset.chapters) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Chapters: ");
      __sb.Append(Chapters);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
