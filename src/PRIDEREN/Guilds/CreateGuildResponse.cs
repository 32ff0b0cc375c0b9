/*
 * Wraps one Guild struct as field 1 of a guild creation reply and moves it through a Thrift
 * protocol. Read builds a fresh Guild and lets Guild.Read consume the nested struct. Write hands
 * the nested struct to Guild.Write, and ToString prints the guild through its own ToString.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// The guild created.
	/// </summary>
	[System.Serializable]
	public class CreateGuildResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.Guild _guild;

		public PRIDEREN.Guilds.CreateGuildResponse.Isset __isset;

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

		public CreateGuildResponse() {
		}

		/// <summary>
		/// Anything other than field 1 as a struct is skipped, so an unknown ID leaves Guild as it
		/// was before Read.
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("CreateGuildResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Guild != null && __isset.guild || forceIsSet) {
				field.Name = "guild";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// Guild.Write is called with forceIsSet left false, so the nested guild writes
				// only its own set fields even when this call forces them. A forced write requires
				// Guild to be non-null.
				Guild.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("CreateGuildResponse(");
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
