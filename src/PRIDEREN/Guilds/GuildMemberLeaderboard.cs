/*
 * Pairs a GuildMember with a rank and a score and serialises them with Thrift, nesting the member
 * as a sub-struct. Setters flag each value in __isset. Read fills the object through them, and
 * Write and ToString emit only flagged values. The nested member is read and written by its own
 * Read and Write.
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class GuildMemberLeaderboard : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Guilds.GuildMember _member;

		private int _rank;

		private int _score;

		public PRIDEREN.Guilds.GuildMemberLeaderboard.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool member;

			public bool rank;

			public bool score;
		}

		public PRIDEREN.Guilds.GuildMember Member {
			get {
				return _member;
			}
			set {
				__isset.member = true;
				_member = value;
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

		public GuildMemberLeaderboard() {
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
						// A fresh GuildMember is created for each occurrence of field 1, so a
						// repeated field replaces the earlier member rather than merging into it.
						Member = new PRIDEREN.Guilds.GuildMember();
						Member.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildMemberLeaderboard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The member is written when it is non-null and flagged, or whenever forceIsSet holds.
			// forceIsSet is not passed on, so the nested Write emits only the member's own flagged
			// fields.
			if (Member != null && __isset.member || forceIsSet) {
				field.Name = "member";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Member.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// Rank and Score here are this struct's own fields 2 and 3, separate from the Rank and
			// Score inside Member; nothing in the code keeps them equal.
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

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildMemberLeaderboard(");
			bool firstPass = true;
			// The nested member is rendered through its own ToString. With Score unset this gives,
			// for example, "GuildMemberLeaderboard(Member: GuildMember(Id: 7), Rank: 1)".
			if (Member != null && __isset.member) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Member: ");
				sb.Append((Member == null) ? "<null>" : Member.ToString());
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
