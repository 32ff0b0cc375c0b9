/*
 * Carries a single integer player id as field 1 and reads and writes it over a Thrift protocol.
 * The setter marks __isset.playerId, and that flag alone decides whether Write emits the field.
 * Read sets the id only when field 1 arrives as I32, and ToString prints it only when it is
 * flagged.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// The member who becomes leader.
	/// </summary>
	[System.Serializable]
	public class ModifyGuildLeaderRequest : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _playerId;

		public PRIDEREN.Guilds.ModifyGuildLeaderRequest.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool playerId;
		}

		public int PlayerId {
			get {
				return _playerId;
			}
			set {
				__isset.playerId = true;
				_playerId = value;
			}
		}

		public ModifyGuildLeaderRequest() {
		}

		/// <summary>
		/// Any other field or wire type is skipped. If no valid field 1 arrives, PlayerId keeps its
		/// earlier value, which is 0 with the flag off on a new instance.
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
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlayerId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ModifyGuildLeaderRequest");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// An int cannot be null, so an explicit PlayerId of 0 is written, while an unset one
			// is omitted unless forceIsSet is passed.
			if (__isset.playerId || forceIsSet) {
				field.Name = "playerId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlayerId);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ModifyGuildLeaderRequest(");
			bool firstPass = true;
			if (__isset.playerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlayerId: ");
				sb.Append(PlayerId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
