/*
 * Holds one team's score on an event leaderboard and moves it over a Thrift protocol. Setters flag
 * fields in __isset and Read assigns through them. Write and ToString emit only flagged fields.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The score of one team of an event.
	/// </summary>
	[System.Serializable]
	public class LeaderboardTeamItem : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _team;

		private int _score;

		/// <summary>
		/// Both flags start false, so a new item writes no fields until a property is assigned.
		/// </summary>
		public PRIDEREN.Service.LeaderboardTeamItem.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool team;
			public bool score;
		}

		public int Team {
			get {
				return _team;
			}
			set {
				__isset.team = true;
				_team = value;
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

		public LeaderboardTeamItem() {
		}

		/// <summary>
		/// Field 1 is the team and field 2 the score, both I32. A field with another type, or an
		/// unknown id, is skipped, and the loop ends at the Stop marker.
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
						Team = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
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
		/// Writes the team and then the score, each only when set or when forceIsSet is true, then
		/// the Stop marker. With neither set, the struct carries no fields.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("LeaderboardTeamItem");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.team || forceIsSet) {
				field.Name = "team";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Team);
				oprot.WriteFieldEnd();
			}
			if (__isset.score || forceIsSet) {
				field.Name = "score";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Score);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// A team set to 3 with no score gives "LeaderboardTeamItem(Team: 3)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("LeaderboardTeamItem(");
			bool firstPass = true;
			if (__isset.team) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Team: ");
				sb.Append(Team);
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
