/*
 * Holds one guild member's id, name, score, role and rank, and moves them to and from a Thrift
 * protocol stream. Each property setter records in __isset that a value was supplied. Read fills
 * the object through those setters, and Write and ToString check the same flags to decide which
 * fields to emit. A field therefore counts as present only after it has been assigned or read,
 * never because its value is nonzero.
 */
namespace PRIDEREN.Guilds {
	[System.Serializable]
	public class GuildMember : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _id;

		private string _name;

		private int _score;

		private PRIDEREN.Guilds.GuildRole _role;

		private int _rank;

		/// <summary>
		/// One presence flag per field, all false on a new object. They are public, so setting a
		/// flag directly makes Write emit the field's current value, which is the type default if
		/// it was never assigned.
		/// </summary>
		public PRIDEREN.Guilds.GuildMember.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;

			public bool name;

			public bool score;

			public bool role;

			public bool rank;
		}

		public int Id {
			get {
				return _id;
			}
			set {
				// The setter marks its flag even when the value equals the default, so assigning 0
				// still causes Id to be written.
				__isset.id = true;
				_id = value;
			}
		}

		public string Name {
			get {
				return _name;
			}
			set {
				__isset.name = true;
				_name = value;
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

		public PRIDEREN.Guilds.GuildRole Role {
			get {
				return _role;
			}
			set {
				__isset.role = true;
				_role = value;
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

		public GuildMember() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			// Reads fields in whatever order the stream holds them until the Stop marker. A field
			// whose ID is unknown, or whose wire type does not match, is skipped, which leaves
			// that property and its flag as they were.
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Id = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						Name = iprot.ReadString();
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
				case 4:
					if (field.Type == Thrift.Protocol.TType.I32) {
						// The int is cast to GuildRole without being checked against the enum's
						// defined members, so an unlisted number is kept as is.
						Role = ((PRIDEREN.Guilds.GuildRole)iprot.ReadI32());
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Rank = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GuildMember");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Fields are emitted in ID order 1 to 5 and share one TField object. With forceIsSet
			// every field is written whatever its flag. Example: a member with only Id = 7 and
			// Rank = 3 assigned writes fields 1 and 5, then the Stop marker.
			if (__isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Id);
				oprot.WriteFieldEnd();
			}
			// && binds tighter than ||, so the name is written when it is both non-null and
			// flagged, or whenever forceIsSet is true.
			if (Name != null && __isset.name || forceIsSet) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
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
			if (__isset.role || forceIsSet) {
				field.Name = "role";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)Role);
				oprot.WriteFieldEnd();
			}
			if (__isset.rank || forceIsSet) {
				field.Name = "rank";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Rank);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GuildMember(");
			// firstPass suppresses the separator before the first emitted field. The Id 7, Rank 3
			// member gives "GuildMember(Id: 7, Rank: 3)", and a member with nothing set gives
			// "GuildMember()".
			bool firstPass = true;
			if (__isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
			if (Name != null && __isset.name) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Name: ");
				sb.Append(Name);
			}
			if (__isset.score) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Score: ");
				sb.Append(Score);
			}
			if (__isset.role) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Role: ");
				sb.Append(Role);
			}
			if (__isset.rank) {
				if (!firstPass) {
					sb.Append(", ");
				}

				firstPass = false;
				sb.Append("Rank: ");
				sb.Append(Rank);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
