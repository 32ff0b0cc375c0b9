/*
 * Carries a product SKU and a receipt, both strings, as Thrift fields 1 and 2, with Read, Write
 * and ToString working off the __isset flags that the setters raise.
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
public class AppleConsumableInfo : TBase
{
  private string _productSku;
  private string _receipt;

  public string ProductSku
  {
    get
    {
      return _productSku;
    }
    set
    {
      __isset.productSku = true;
      this._productSku = value;
    }
  }

  public string Receipt
  {
    get
    {
      return _receipt;
    }
    set
    {
      __isset.receipt = true;
      this._receipt = value;
    }
  }


  /// <summary>
  /// A flag turns on whenever its setter runs, even with null; Write still leaves out a null
  /// string, so a field needs both its flag and a value to be sent.
  /// </summary>
  public Isset __isset;
  [Serializable]
  public struct Isset {
    public bool productSku;
    public bool receipt;
  }

  public AppleConsumableInfo() {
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
          // A field that arrives with a type other than String is skipped, and the property keeps
          // whatever it held before this Read.
          if (field.Type == TType.String) {
            ProductSku = iprot.ReadString();
          } else { 
            TProtocolUtil.Skip(iprot, field.Type);
          }
          break;
        case 2:
          if (field.Type == TType.String) {
            Receipt = iprot.ReadString();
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
    TStruct struc = new TStruct("AppleConsumableInfo");
    oprot.WriteStructBegin(struc);
    TField field = new TField();
    // forceIsSet writes both fields whatever their flags.
    if (ProductSku != null && __isset.productSku || forceIsSet) {
      field.Name = "productSku";
      field.Type = TType.String;
      field.ID = 1;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(ProductSku);
      oprot.WriteFieldEnd();
    }
    if (Receipt != null && __isset.receipt || forceIsSet) {
      field.Name = "receipt";
      field.Type = TType.String;
      field.ID = 2;
      oprot.WriteFieldBegin(field);
      oprot.WriteString(Receipt);
      oprot.WriteFieldEnd();
    }
    oprot.WriteFieldStop();
    oprot.WriteStructEnd();
  }

  public override string ToString() {
    StringBuilder __sb = new StringBuilder("AppleConsumableInfo(");
    bool __first = true;
    // ToString applies the same null-and-flag test as Write, so it shows exactly the fields a
    // normal Write would send.
    if (ProductSku != null && __isset.productSku) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("ProductSku: ");
      __sb.Append(ProductSku);
    }
    if (Receipt != null && __isset.receipt) {
      if(!__first) { __sb.Append(", "); }
      __first = false;
      __sb.Append("Receipt: ");
      __sb.Append(Receipt);
    }
    __sb.Append(")");
    return __sb.ToString();
  }
}
}
