/*
 * Holds a record of a type, a text with a map of localized texts, an argument string, a nested
 * ColorData and a list of reward strings, and moves it over Thrift as fields 1 to 6. Setters raise
 * flags in __isset that Read triggers as it fills fields, and Write and ToString emit only flagged
 * fields, reference fields only when also non-null. The color is read and written by ColorData's
 * own methods, nested as a struct field.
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
public class CallToActionData : TBase
{
  /// <summary>
  /// An enum field always has a value; an unset Type holds the enum's zero value.
  /// </summary>
  private CallToActionType _type;
  private string _text;
  private Dictionary<string, string> _textLocalizationMap;
  private string _argument;
  private ColorData _color;
  private List<string> _rewards;

  public CallToActionType Type
  {
    get
    {
      return _type;
    }
    set
    {
      __isset.type = true;
      this._type = value;
    }
  }

  public string Text
  {
    get
    {
      return _text;
    }
    set
    {
      __isset.text = true;
      this._text = value;
    }
  }

  public Dictionary<string, string> TextLocalizationMap
  {
    get
    {
      return _textLocalizationMap;
    }
    set
    {
      __isset.textLocalizationMap = true;
      this._textLocalizationMap = value;
    }
  }

  public string Argument
  {
    get
    {
      return _argument;
    }
    set
    {
      __isset.argument = true;
      this._argument = value;
    }
  }

  public ColorData Color
  {
    get
    {
      return _color;
    }
    set
    {
      __isset.color = true;
      this._color = value;
    }
  }

  public List<string> Rewards
  {
    get
    {
      return _rewards;
    }
    set
    {
      __isset.rewards = true;
      this._rewards = value;
    }
  }


  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool type;
    public bool text;
    public bool textLocalizationMap;
    public bool argument;
    public bool color;
    public bool rewards;
  }

  public CallToActionData() {
  }

  public void Read (TProtocol iprot)
  {
    iprot.ReadStructBegin();
    while (true)
    {
      // Each field header's ID picks the branch; Stop ends the loop, and unknown IDs fall to the
      // default skip so a struct carrying extra fields still reads.
      TField field = iprot.ReadFieldBegin();
      if (field.Type == TType.Stop) { 
        break;
      }
      switch (field.ID)
      {
        case 1:
          if (field.Type == TType.I32) {
            // The raw int is cast to CallToActionType without a range check, so a number that
            // names no member is kept as it is and written back unchanged.
            Type = (CallToActionType)iprot.ReadI32();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Text = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 3:
          if (field.Type == TType.Map) {
            {
              // A new dictionary replaces the old one each time field 3 arrives.
              TextLocalizationMap = new Dictionary<string, string>();
              TMap _map1 = iprot.ReadMapBegin();
              for( int _i2 = 0; _i2 < _map1.Count; ++_i2)
              {
                string _key3 = null;
                string _val4 = null;
                _key3 = iprot.ReadString();
                _val4 = iprot.ReadString();
                // The indexer, not Add, stores each pair, so a key repeated on the wire keeps its
                // last value instead of throwing.
                TextLocalizationMap[_key3] = _val4;
              }
              iprot.ReadMapEnd();
            }
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 4:
          if (field.Type == TType.String) {
            Argument = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 5:
          if (field.Type == TType.Struct) {
            // A fresh ColorData is made before reading, so no values from an earlier color carry
            // over; it reads its own struct up to its stop marker.
            Color = new ColorData();
            Color.Read(iprot);
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 6:
          if (field.Type == TType.List) {
            {
              // Rewards is rebuilt the same way as the map: a new list, then the declared count of
              // strings in order.
              Rewards = new List<string>();
              TList _list5 = iprot.ReadListBegin();
              for( int _i6 = 0; _i6 < _list5.Count; ++_i6)
              {
                string _elem7 = null;
                _elem7 = iprot.ReadString();
                Rewards.Add(_elem7);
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
    TStruct struc = new TStruct("CallToActionData");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // Type is written as its int value and needs only the flag; an unset Type is left out.
    if (__isset.type || forceIsSet) {
      field.Name = "type";
      field.Type = TType.I32;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteI32((int)Type);
      oprot.WriteFieldEnd();
    }
    if (Text != null && __isset.text || forceIsSet) {
      field.Name = "text";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Text);
      oprot.WriteFieldEnd();
    }
    if (TextLocalizationMap != null && __isset.textLocalizationMap || forceIsSet) {
      field.Name = "textLocalizationMap";
      field.Type = TType.Map;
      field.ID = 3;
      oprot.WriteFieldBegin(field);
      {
        // The map header declares String keys and values with the current count; pairs follow in
        // the dictionary's enumeration order, which need not match the order they were read.
        oprot.WriteMapBegin(new TMap(TType.String, TType.String, TextLocalizationMap.Count));
        foreach (string _iter8 in TextLocalizationMap.Keys)
        {
          oprot.WriteString(_iter8);
          oprot.WriteString(TextLocalizationMap[_iter8]);
        }
        oprot.WriteMapEnd();
      }
      oprot.WriteFieldEnd();
    }
    if (Argument != null && __isset.argument || forceIsSet) {
      field.Name = "argument";
      field.Type = TType.String;
      field.ID = 4;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Argument);
      oprot.WriteFieldEnd();
    }
    if (Color != null && __isset.color || forceIsSet) {
      field.Name = "color";
      field.Type = TType.Struct;
      field.ID = 5;
      oprot.WriteFieldBegin(field);
      // ColorData writes its own struct begin, fields and stop; forceIsSet is not passed on, so
      // its flags decide what goes inside.
      Color.Write(oprot);
      oprot.WriteFieldEnd();
    }
    if (Rewards != null && __isset.rewards || forceIsSet) {
      field.Name = "rewards";
      field.Type = TType.List;
      field.ID = 6;
      oprot.WriteFieldBegin(field);
      {
        // The reward list goes out in list order, after a header with String as element type.
        oprot.WriteListBegin(new TList(TType.String, Rewards.Count));
        foreach (string _iter9 in Rewards)
        {
          oprot.WriteString(_iter9);
        }
        oprot.WriteListEnd();
      }
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("CallToActionData(");
    bool __first = true;
    // Type prints through the enum's ToString, so a defined member shows its name and an undefined
    // one shows its number.
    if (__isset.type) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Type: ");
      __sb.Append(Type);
    }
    if (Text != null && __isset.text) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Text: ");
      __sb.Append(Text);
    }
    if (TextLocalizationMap != null && __isset.textLocalizationMap) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("TextLocalizationMap: ");
      __sb.Append(TextLocalizationMap);
    }
    if (Argument != null && __isset.argument) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Argument: ");
      __sb.Append(Argument);
    }
    if (Color != null && __isset.color) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Color: ");
      // Color prints through ColorData's own ToString, nesting its parentheses inside this one.
      __sb.Append(Color== null ? "<null>" : Color.ToString());
    }
    if (Rewards != null && __isset.rewards) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Rewards: ");
      __sb.Append(Rewards);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
