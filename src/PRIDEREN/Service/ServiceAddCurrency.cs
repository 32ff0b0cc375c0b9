/*
 * Carries a currency name and an integer operation across a Thrift protocol as fields 1 and 2. The
 * setters raise __isset flags, Read assigns through them, and Write and ToString output only
 * flagged fields, with the currency also required to be non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Adds an amount of a currency (QA).
	/// </summary>
	[System.Serializable]
	public class ServiceAddCurrency : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _currency;

		private int _operation;

		public PRIDEREN.Service.ServiceAddCurrency.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool currency;
			public bool operation;
		}

		public string Currency {
			get {
				return _currency;
			}
			set {
				__isset.currency = true;
				_currency = value;
			}
		}

		public int Operation {
			get {
				return _operation;
			}
			set {
				__isset.operation = true;
				_operation = value;
			}
		}

		public ServiceAddCurrency() {
		}

		/// <summary>
		/// Reads fields until a Stop field arrives; a field with the wrong wire type, or with an ID
		/// other than 1 or 2, is skipped, and fields missing from the stream keep their prior
		/// value.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Currency = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Operation = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default:
					Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}

		/// <summary>
		/// With Currency set and Operation never assigned, only field 1 is written; because the
		/// flag is raised by the setter, an assigned Operation of 0 is still sent. forceIsSet sends
		/// both fields regardless of their flags.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceAddCurrency");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Currency != null && __isset.currency || forceIsSet) {
				field.Name = "currency";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Currency);
				oprot.WriteFieldEnd();
			}
			if (__isset.operation || forceIsSet) {
				field.Name = "operation";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Operation);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With Currency = "gold" and Operation = 50 assigned the result is
		/// "ServiceAddCurrency(Currency: gold, Operation: 50)"; firstPass keeps the separator off
		/// the first entry.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceAddCurrency(");
			bool firstPass = true;
			if (Currency != null && __isset.currency) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Currency: ");
				sb.Append(Currency);
			}
			if (__isset.operation) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Operation: ");
				sb.Append(Operation);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
