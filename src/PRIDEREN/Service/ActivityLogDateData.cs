/*
 * Holds one id and timestamp pair and moves it over a Thrift protocol. Read fills the properties
 * from a struct, Write emits only the fields whose isset flag is on, and ToString lists those same
 * fields. The property setters are the only code that raises the flags, so assigning through them
 * is what marks a field for writing.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A date the activity log marks, in milliseconds since 1970.
	/// </summary>
	[System.Serializable]
	public class ActivityLogDateData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _id;

		private long _timestamp;

		/// <summary>
		/// Both flags start false, so a new instance writes an empty struct holding only the stop
		/// marker.
		/// </summary>
		public PRIDEREN.Service.ActivityLogDateData.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;
			public bool timestamp;
		}

		public string Id {
			get {
				return _id;
			}
			set {
				__isset.id = true;
				_id = value;
			}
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

		public ActivityLogDateData() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			// Reads fields until the stop marker. A known field with an unexpected wire type is
			// skipped and keeps its earlier value and flag, and fields missing from the stream are
			// left as they were.
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ActivityLogDateData");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// && binds before ||, so forceIsSet writes the field whatever its flag or value.
			// Without forceIsSet, an id assigned null is left out even though its flag is on.
			if (Id != null && __isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Id);
				oprot.WriteFieldEnd();
			}
			// The timestamp has no null case, so once set it is written even when it is 0.
			if (__isset.timestamp || forceIsSet) {
				field.Name = "timestamp";
				field.Type = Thrift.Protocol.TType.I64;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI64(Timestamp);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ActivityLogDateData(");
			bool firstPass = true;
			if (Id != null && __isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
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
