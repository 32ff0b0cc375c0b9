/*
 * Records the experience received for one static id, plus a mastered flag, as a string, an int and
 * a bool. Read fills these from Thrift fields 1 to 3 by ID and wire type and skips anything else.
 * Write sends them back under the same IDs, and ToString lists the fields that are present. This
 * is the innermost struct, reached from ServerExpItem's list through ServerExpSourceItem.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Experience one card gained.
	/// </summary>
	[System.Serializable]
	public class ServerExpSourceData : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _static_id;

		private int _xp_received;

		private bool _mastered;

		/// <summary>
		/// The int and bool fields rely on these flags alone for presence, because they have no
		/// null state.
		/// </summary>
		public PRIDEREN.Service.ServerExpSourceData.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool static_id;
			public bool xp_received;
			public bool mastered;
		}

		public string Static_id {
			get {
				return _static_id;
			}
			set {
				__isset.static_id = true;
				_static_id = value;
			}
		}

		public int Xp_received {
			get {
				return _xp_received;
			}
			set {
				__isset.xp_received = true;
				_xp_received = value;
			}
		}

		public bool Mastered {
			get {
				return _mastered;
			}
			set {
				__isset.mastered = true;
				_mastered = value;
			}
		}

		public ServerExpSourceData() {
		}

		/// <summary>
		/// Read never clears a property. Calling it on a reused instance keeps the old values of
		/// any field missing from the new stream.
		/// </summary>
		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Fields are matched on both ID and wire type. An unknown ID, or a known ID with
				// an unexpected type, is skipped so the stream stays aligned, and the property
				// keeps its prior value and flag.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Static_id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Xp_received = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Mastered = iprot.ReadBool();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerExpSourceData");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Static_id != null && __isset.static_id || forceIsSet) {
				field.Name = "static_id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Static_id);
				oprot.WriteFieldEnd();
			}
			// Only the flag guards this field. Xp_received explicitly set to 0 is written as 0,
			// while one never set is left out, so a reader can tell zero from absent.
			if (__isset.xp_received || forceIsSet) {
				field.Name = "xp_received";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Xp_received);
				oprot.WriteFieldEnd();
			}
			// The same rule applies to Mastered: an assigned false is written, and an untouched
			// one is omitted.
			if (__isset.mastered || forceIsSet) {
				field.Name = "mastered";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Mastered);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerExpSourceData(");
			bool firstPass = true;
			if (Static_id != null && __isset.static_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Static_id: ");
				sb.Append(Static_id);
			}
			// The presence tests match Write's without forceIsSet. For example, only Xp_received
			// set to 10 prints ServerExpSourceData(Xp_received: 10).
			if (__isset.xp_received) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Xp_received: ");
				sb.Append(Xp_received);
			}
			if (__isset.mastered) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Mastered: ");
				sb.Append(Mastered);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
