/*
 * Holds a single Guild as Thrift field 1, with the same layout as JoinGuildResponse. Read
 * constructs a Guild and lets it consume its own fields, and Write calls Guild.Write between the
 * field markers.
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class LeaveGuildResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.Guild _guild;

		public PRIDEREN.Guilds.LeaveGuildResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool guild;
		}

		public PRIDEREN.Guilds.Guild Guild {
			get {
				return _guild;
			}
			set {
				__isset.guild = true;
				_guild = value;
			}
		}

		public LeaveGuildResponse() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Only ID 1 with type Struct is accepted. Anything else is skipped, which keeps
				// the stream aligned on the next field.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Guild = new PRIDEREN.Guilds.Guild();
						Guild.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaveGuildResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Write's forceIsSet is not forwarded, so the nested Guild.Write uses its default.
			if (Guild != null && __isset.guild || forceIsSet) {
				field.Name = "guild";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Guild.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("LeaveGuildResponse(");
			bool firstPass = true;
			// A Guild that is flagged but null is left out, giving "LeaveGuildResponse()".
			if (Guild != null && __isset.guild) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Guild: ");
				sb.Append((Guild == null) ? "<null>" : Guild.ToString());
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
