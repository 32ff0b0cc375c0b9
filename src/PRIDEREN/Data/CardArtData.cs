/*
 * Holds the art placement record for one card as a Thrift struct: two string identifiers, four
 * RectData regions, a TextureSizeType and a promotional image URL. Every property setter raises a
 * matching flag in __isset, and Read fills the object through those setters, so after Read the
 * flags show exactly which fields arrived. Write and ToString test the same flags and emit only
 * fields that were assigned, so a round trip keeps absent fields absent. Field IDs 1 to 8 are
 * shared by Read and Write, and changing a number on one side breaks compatibility with data
 * written by the other.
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
public class CardArtData : TBase, IComponent, ICloneable
{
  /// <summary>
  /// Backing fields are only reached through the properties, whose setters keep __isset in step;
  /// assigning a field directly would leave its flag stale.
  /// </summary>
  private string _id;
  private string _artId;
  private RectData _fullscreenRect;
  private RectData _handFullRect;
  private RectData _slimRect;
  /// <summary>
  /// An enum is a value type and cannot be null, so __isset.textureSizeRefType alone decides
  /// whether it is written.
  /// </summary>
  private TextureSizeType _textureSizeRefType;
  private string _promotionalImageUrl;
  private RectData _planeswalkerStoryRect;

  public string Id
  {
    get
    {
      return _id;
    }
    set
    {
      // The flag is raised even when value is null; Write still leaves the field out, because it
      // also tests for null.
      __isset.id = true;
      this._id = value;
    }
  }

  public string ArtId
  {
    get
    {
      return _artId;
    }
    set
    {
      __isset.artId = true;
      this._artId = value;
    }
  }

  public RectData FullscreenRect
  {
    get
    {
      return _fullscreenRect;
    }
    set
    {
      __isset.fullscreenRect = true;
      this._fullscreenRect = value;
    }
  }

  public RectData HandFullRect
  {
    get
    {
      return _handFullRect;
    }
    set
    {
      __isset.handFullRect = true;
      this._handFullRect = value;
    }
  }

  public RectData SlimRect
  {
    get
    {
      return _slimRect;
    }
    set
    {
      __isset.slimRect = true;
      this._slimRect = value;
    }
  }

  public TextureSizeType TextureSizeRefType
  {
    get
    {
      return _textureSizeRefType;
    }
    set
    {
      __isset.textureSizeRefType = true;
      this._textureSizeRefType = value;
    }
  }

  public string PromotionalImageUrl
  {
    get
    {
      return _promotionalImageUrl;
    }
    set
    {
      __isset.promotionalImageUrl = true;
      this._promotionalImageUrl = value;
    }
  }

  public RectData PlaneswalkerStoryRect
  {
    get
    {
      return _planeswalkerStoryRect;
    }
    set
    {
      __isset.planeswalkerStoryRect = true;
      this._planeswalkerStoryRect = value;
    }
  }


  /// <summary>
  /// One presence flag per field. Setting a property to a default such as null or 0 still counts as
  /// set. The field is public, so a caller can clear a flag to drop that field from the next Write
  /// without touching its value.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool id;
    public bool artId;
    public bool fullscreenRect;
    public bool handFullRect;
    public bool slimRect;
    public bool textureSizeRefType;
    public bool promotionalImageUrl;
    public bool planeswalkerStoryRect;
  }

  public CardArtData() {
  }

  /// <summary>
  /// Loops over fields until the Stop marker and dispatches on field ID, so the order of fields in
  /// the stream does not matter. Nothing is reset first: a field missing from the stream keeps
  /// whatever value and flag the object already had.
  /// </summary>
  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      TField field = iprot.ReadFieldBegin();
      // Stop ends this struct, so ReadFieldEnd is not called for it.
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
          if (field.Type == TType.String) {
            ArtId = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Struct) {
            // A fresh RectData is assigned before its Read runs, so a previously held instance,
            // possibly shared with a clone, is replaced rather than overwritten.
            FullscreenRect = new RectData();
            FullscreenRect.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.Struct) {
            HandFullRect = new RectData();
            HandFullRect.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            SlimRect = new RectData();
            SlimRect.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.I32) {
            // The cast accepts any 32-bit number, even one with no named TextureSizeType member;
            // it is kept as it is and written back unchanged.
            TextureSizeRefType = (TextureSizeType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 7:
          if (field.Type == TType.String) {
            PromotionalImageUrl = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 8:
          if (field.Type == TType.Struct) {
            PlaneswalkerStoryRect = new RectData();
            PlaneswalkerStoryRect.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        // An unknown ID, e.g. a field 9, is skipped according to its wire type so parsing can
        // continue with the next field.
        default: 
          TProtocolUtil.Skip(iprot, field.Type);
          break;
      }
      iprot.ReadFieldEnd();
    }
    iprot.ReadStructEnd();
  }

  /// <summary>
  /// Writes the header, then the fields in ascending ID order, then the Stop marker that Read waits
  /// for. Reference fields need to be non-null and flagged, while the enum field needs only its
  /// flag; forceIsSet writes all eight.
  /// </summary>
  public void Write(TProtocol oprot, bool forceIsSet = false) {
    TStruct struc = new TStruct("CardArtData");
    oprot.WriteStructBegin(struc);
    // A single TField is reused, and Name, Type and ID are all reassigned before each
    // WriteFieldBegin.
    TField field = new TField();
    // && binds tighter than ||, so this reads as (non-null and flagged) or forced.
    if (Id != null && __isset.id || forceIsSet) {
      field.Name = "id";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Id);
      oprot.WriteFieldEnd();
    }
    if (ArtId != null && __isset.artId || forceIsSet) {
      field.Name = "artId";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ArtId);
      oprot.WriteFieldEnd();
    }
    if (FullscreenRect != null && __isset.fullscreenRect || forceIsSet) {
      field.Name = "fullscreenRect";
      field.Type = TType.Struct;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      FullscreenRect.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (HandFullRect != null && __isset.handFullRect || forceIsSet) {
      field.Name = "handFullRect";
      field.Type = TType.Struct;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      HandFullRect.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (SlimRect != null && __isset.slimRect || forceIsSet) {
      field.Name = "slimRect";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      SlimRect.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (__isset.textureSizeRefType || forceIsSet) {
      field.Name = "textureSizeRefType";
      field.Type = TType.I32;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)TextureSizeRefType);
      oprot.WriteFieldEnd();
    }
    if (PromotionalImageUrl != null && __isset.promotionalImageUrl || forceIsSet) {
      field.Name = "promotionalImageUrl";
      field.Type = TType.String;
      field.ID = 7;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(PromotionalImageUrl);
      oprot.WriteFieldEnd();
    }
    if (PlaneswalkerStoryRect != null && __isset.planeswalkerStoryRect || forceIsSet) {
      field.Name = "planeswalkerStoryRect";
      field.Type = TType.Struct;
      field.ID = 8;
      oprot.WriteFieldBegin(field);
      PlaneswalkerStoryRect.Write(oprot);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  /// <summary>
  /// Applies Write's presence tests without forceIsSet. With only ArtId "a1" set, the result is
  /// "CardArtData(ArtId: a1)"; with nothing set, it is "CardArtData()".
  /// </summary>
  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CardArtData(");
    bool __first = true;
    if (Id != null && __isset.id) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Id: ");
      __sb.Append(Id);
    }
    if (ArtId != null && __isset.artId) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ArtId: ");
      __sb.Append(ArtId);
    }
    if (FullscreenRect != null && __isset.fullscreenRect) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("FullscreenRect: ");
      __sb.Append(FullscreenRect== null ? "<null>" : FullscreenRect.ToString());
    }
    if (HandFullRect != null && __isset.handFullRect) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("HandFullRect: ");
      __sb.Append(HandFullRect== null ? "<null>" : HandFullRect.ToString());
    }
    if (SlimRect != null && __isset.slimRect) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("SlimRect: ");
      __sb.Append(SlimRect== null ? "<null>" : SlimRect.ToString());
    }
    if (__isset.textureSizeRefType) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TextureSizeRefType: ");
      __sb.Append(TextureSizeRefType);
    }
    if (PromotionalImageUrl != null && __isset.promotionalImageUrl) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PromotionalImageUrl: ");
      __sb.Append(PromotionalImageUrl);
    }
    if (PlaneswalkerStoryRect != null && __isset.planeswalkerStoryRect) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("PlaneswalkerStoryRect: ");
      __sb.Append(PlaneswalkerStoryRect== null ? "<null>" : PlaneswalkerStoryRect.ToString());
    }
    __sb.Append(")");
    return __sb.ToString();
  }

  /// <summary>
  /// MemberwiseClone makes a shallow copy. The Isset struct and the enum are copied, but the four
  /// RectData objects are shared, so editing a rect through the clone changes the original;
  /// assigning a new rect to the clone does not.
  /// </summary>
  public object Clone()
  {
    return MemberwiseClone();
  }
}
}
