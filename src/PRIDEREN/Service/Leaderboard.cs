/*
 * Holds one leaderboard entry and moves it over a Thrift protocol. Each property setter flags its
 * field in __isset, and Read assigns through those setters as tagged fields arrive. Write and
 * ToString emit only flagged fields, so a value never assigned stays off the wire and out of the
 * text.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// One player's line on an event leaderboard.
	/// </summary>
	[System.Serializable]
	public class Leaderboard : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _accountId;

		private string _name;

		private int _rank;

		private int _score;

		/// <summary>
		/// Records which fields were assigned, by a setter or by Read. A field left at its default
		/// but never set is treated as absent.
		/// </summary>
		public PRIDEREN.Service.Leaderboard.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool accountId;
			public bool name;
			public bool rank;
			public bool score;
		}

		public int AccountId {
			get {
				return _accountId;
			}
			set {
				// Setting a field marks it present even when the value is 0, so Write still sends
				// it.
				__isset.accountId = true;
				_accountId = value;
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

		public Leaderboard() {
		}

		/// <summary>
		/// Reads fields until the Stop marker. A known id is accepted only with its expected type;
		/// a known id with another type, or an unknown id, is skipped. Fields absent from the
		/// stream keep their current values and flags.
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
						AccountId = iprot.ReadI32();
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
						Rank = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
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

		/// <summary>
		/// Writes fields 1 to 4 in id order, then the Stop marker that Read waits for. With
		/// forceIsSet every field is written whatever its flag, and fields never set go out with
		/// their defaults.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Leaderboard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.accountId || forceIsSet) {
				field.Name = "accountId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(AccountId);
				oprot.WriteFieldEnd();
			}
			// The name must also be non-null; because && binds tighter than ||, forceIsSet alone
			// passes this test.
			if (Name != null && __isset.name || forceIsSet) {
				field.Name = "name";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Name);
				oprot.WriteFieldEnd();
			}
			if (__isset.rank || forceIsSet) {
				field.Name = "rank";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Rank);
				oprot.WriteFieldEnd();
			}
			if (__isset.score || forceIsSet) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With the name never set, this gives "Leaderboard(AccountId: 7, Rank: 2, Score: 150)".
		/// firstPass puts ", " only between fields.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("Leaderboard(");
			bool firstPass = true;
			if (__isset.accountId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("AccountId: ");
				sb.Append(AccountId);
			}
			if (Name != null && __isset.name) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Name: ");
				sb.Append(Name);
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
