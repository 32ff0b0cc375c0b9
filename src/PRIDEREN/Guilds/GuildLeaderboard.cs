/*
 * Pairs a nested Guild (field 1) with a rank (field 2) and a score (field 3) and moves them
 * through a Thrift protocol. Read builds a new Guild for field 1 and lets Guild.Read consume it,
 * then reads the two integers. Write emits the set fields in ID order and hands the nested guild
 * to Guild.Write. This struct's rank and score are separate from the Rank and Score inside the
 * nested Guild, which keep their own flags.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// One guild's line on a guild leaderboard.
	/// </summary>
	[System.Serializable]
	public class GuildLeaderboard : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.Guild _guild;

		private int _rank;

		private int _score;

		public PRIDEREN.Guilds.GuildLeaderboard.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool guild;
			public bool rank;
			public bool score;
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

		public int Rank {
			get {
				return _rank;
			}
			set {
				__isset.rank = true;
				_rank = value;
			}
		}

		public int Score {
			get {
				return _score;
			}
			set {
				__isset.score = true;
				_score = value;
			}
		}

		public GuildLeaderboard() {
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
					// Field 1 must be a struct. A new Guild is created each time it arrives, so a
					// repeated field 1 replaces the earlier guild.
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Guild = new PRIDEREN.Guilds.Guild();
						Guild.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Rank = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Score = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildLeaderboard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The nested Guild.Write runs with forceIsSet false even when this call is forced. A
			// forced write requires Guild to be non-null.
			if (Guild != null && __isset.guild || forceIsSet) {
				field.Name = "guild";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Guild.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Rank and Score go out whenever their flags are on, including explicit zeros. For
			// example, a Rank set to 0 writes field 2 as 0.
			if (__isset.rank || forceIsSet) {
				field.Name = "rank";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Rank);
				oprot.WriteFieldEnd();
			}
			if (__isset.score || forceIsSet) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// The nested guild appears through Guild.ToString, for example GuildLeaderboard(Guild:
		/// Guild(Id: 3), Rank: 1).
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildLeaderboard(");
			bool firstPass = true;
			if (Guild != null && __isset.guild) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Guild: ");
				sb.Append(Guild);
			}
			if (__isset.rank) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Rank: ");
				sb.Append(Rank);
			}
			if (__isset.score) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Score: ");
				sb.Append(Score);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
