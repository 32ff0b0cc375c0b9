/*
 * Holds one 64-bit timestamp and moves it to and from a Thrift protocol stream. Setting Timestamp
 * through the property also marks it present in __isset, and that flag decides whether Write emits
 * field 1 and whether ToString shows it. Read loops over incoming fields until the stop marker,
 * keeping field 1 only when it arrives as I64 and skipping anything else, so unknown or mistyped
 * fields are passed over.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The server's time, in milliseconds since 1970.
	/// </summary>
	[System.Serializable]
	public class ServiceQaGetTime : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private long _timestamp;

		/// <summary>
		/// Presence flags. In a default instance timestamp is false, so a value of 0 is not written
		/// unless it was set through the property or Write is forced.
		/// </summary>
		public PRIDEREN.Service.ServiceQaGetTime.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool timestamp;
		}

		public long Timestamp {
			get {
				return _timestamp;
			}
			set {
				__isset.timestamp = true;
				_timestamp = value;
			}
		}

		public ServiceQaGetTime() {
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
					if (field.Type == Thrift.Protocol.TType.I64) {
						Timestamp = iprot.ReadI64();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceQaGetTime");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.timestamp || forceIsSet) {
				field.Name = "timestamp";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Timestamp);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceQaGetTime(");
			bool firstPass = true;
			if (__isset.timestamp) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Timestamp: ");
				sb.Append(Timestamp);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
