/*
 * Holds the data and signature strings of a purchase and moves them to and from a Thrift protocol
 * as fields 1 and 2. Each property setter raises its flag in __isset. Write and ToString include a
 * field only when that flag is set and the value is non-null, so an unset field is left out rather
 * than sent empty. Read fills the properties through those same setters, which is how received
 * fields become marked as present.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A Google Play purchase to validate.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestGoogle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _data;

		private string _signature;

		/// <summary>
		/// Presence flags, all false on a new instance. Only the setters raise them and nothing in
		/// this class clears them, so assigning null still leaves the flag true.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestGoogle.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool data;
			public bool signature;
		}

		public string Data {
			get {
				return _data;
			}
			set {
				__isset.data = true;
				_data = value;
			}
		}

		public string Signature {
			get {
				return _signature;
			}
			set {
				__isset.signature = true;
				_signature = value;
			}
		}

		public ServiceRequestGoogle() {
		}

		/// <summary>
		/// Reads fields until the Stop marker. Fields 1 and 2 are taken only when they arrive as
		/// strings; any other type, or an unknown ID, is skipped and leaves that property and its
		/// flag untouched. If an ID appears twice, the later value wins.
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
						Data = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Signature = iprot.ReadString();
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
		/// With forceIsSet both fields are written whatever their flags. Otherwise a field needs
		/// both its flag and a non-null value. WriteFieldStop closes the struct so that a reader's
		/// loop ends.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestGoogle");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Data != null && __isset.data || forceIsSet) {
				field.Name = "data";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Data);
				oprot.WriteFieldEnd();
			}
			if (Signature != null && __isset.signature || forceIsSet) {
				field.Name = "signature";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Signature);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists only the present fields; for example, Data "a" alone gives
		/// ServiceRequestGoogle(Data: a).
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestGoogle(");
			bool firstPass = true;
			if (Data != null && __isset.data) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Data: ");
				sb.Append(Data);
			}
			if (Signature != null && __isset.signature) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Signature: ");
				sb.Append(Signature);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
