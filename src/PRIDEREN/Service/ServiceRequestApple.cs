/*
 * Carries one receipt string through a Thrift protocol. Assigning Iap_receipt marks it present,
 * and Write and ToString include it only when it is both flagged and non-null. Assigning null
 * therefore leaves the flag true but keeps the field out of the output. Read accepts field 1 only
 * as a String and skips other fields and types.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// An app store receipt to validate.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestApple : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _iap_receipt;

		public PRIDEREN.Service.ServiceRequestApple.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool iap_receipt;
		}

		public string Iap_receipt {
			get {
				return _iap_receipt;
			}
			set {
				__isset.iap_receipt = true;
				_iap_receipt = value;
			}
		}

		public ServiceRequestApple() {
		}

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
						Iap_receipt = iprot.ReadString();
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

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestApple");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The && binds tighter than ||, so forceIsSet alone is enough to enter this branch,
			// whatever the value or flag.
			if (Iap_receipt != null && __isset.iap_receipt || forceIsSet) {
				field.Name = "iap_receipt";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Iap_receipt);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestApple(");
			bool firstPass = true;
			// ToString has no force option, so an unset or null receipt prints as an empty
			// ServiceRequestApple().
			if (Iap_receipt != null && __isset.iap_receipt) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Iap_receipt: ");
				sb.Append(Iap_receipt);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
