/*
 * Wraps a single Guild as Thrift field 1, and the Guild's own Read and Write handle its contents.
 * Assigning Guild sets __isset.guild. Write and ToString include the guild only when it is both
 * flagged and non-null, except that forceIsSet makes Write include it.
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class JoinGuildResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.Guild _guild;

		public PRIDEREN.Guilds.JoinGuildResponse.Isset __isset;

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

		public JoinGuildResponse() {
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						// A new Guild is constructed before reading, so any previous one is
						// replaced rather than updated.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("JoinGuildResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Assigning null through the setter still flags the field, yet this check then leaves
			// it out unless forceIsSet holds.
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
			var sb = new System.Text.StringBuilder("JoinGuildResponse(");
			bool firstPass = true;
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
