/*
 * Holds one Guild as field 1 of a guild data reply and reads and writes it over a Thrift protocol.
 * Read replaces Guild with a fresh instance filled by Guild.Read whenever field 1 arrives as a
 * struct. Write passes the nested guild to Guild.Write inside field 1. ToString shows the guild
 * only when it is set and non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// A guild.
	/// </summary>
	[System.Serializable]
	public class GetGuildDataResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.Guild _guild;

		public PRIDEREN.Guilds.GetGuildDataResponse.Isset __isset;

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

		public GetGuildDataResponse() {
		}

		/// <summary>
		/// A repeated field 1 replaces the earlier guild with a new instance, and a field 1 that is
		/// not a struct is skipped.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GetGuildDataResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The nested Write gets no forceIsSet, so only the guild's own set fields go out. A
			// forced write expects Guild to be non-null.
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
			var sb = new System.Text.StringBuilder("GetGuildDataResponse(");
			bool firstPass = true;
			if (Guild != null && __isset.guild) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Guild: ");
				sb.Append(Guild);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
