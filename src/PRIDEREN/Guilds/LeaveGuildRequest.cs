/*
 * Carries one player id as Thrift field 1 of type i32, marked present by the PlayerId setter or by
 * Read. Write emits it only when it is flagged or forced, so an unassigned request goes out as an
 * empty struct.
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class LeaveGuildRequest : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _playerId;

		public PRIDEREN.Guilds.LeaveGuildRequest.Isset __isset;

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

		public LeaveGuildRequest() {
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
					if (field.Type == Thrift.Protocol.TType.I32) {
						// A field 1 of any type other than I32 is skipped, so PlayerId stays
						// unassigned and its flag stays false.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaveGuildRequest");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Presence is tracked apart from the value, so a PlayerId explicitly set to 0 is
			// written while one never set is not.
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
			var sb = new System.Text.StringBuilder("LeaveGuildRequest(");
			bool firstPass = true;
			// Gives "LeaveGuildRequest(PlayerId: 5)" when PlayerId = 5 was assigned, and
			// "LeaveGuildRequest()" otherwise.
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
