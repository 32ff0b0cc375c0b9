/*
 * Carries a list of LeaderboardTeamItem entries across a Thrift protocol. Read accepts field 1
 * only as a List, creating a new list and letting each LeaderboardTeamItem read its own struct.
 * Write does the reverse, emitting a Struct-typed list header with the count and then each item.
 * The teams flag in __isset, raised by the setter, gates both Write and ToString together with a
 * null check.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The scores of an event's teams.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseLeaderboardTeams : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<LeaderboardTeamItem> _teams;

		public PRIDEREN.Service.ServiceResponseLeaderboardTeams.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool teams;
		}

		public List<LeaderboardTeamItem> Teams {
			get {
				return _teams;
			}
			set {
				__isset.teams = true;
				_teams = value;
			}
		}

		public ServiceResponseLeaderboardTeams() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Any field ID other than 1 is skipped whole, so extra fields from the peer are
				// passed over and the loop still reaches the stop marker.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.List) {
						Teams = new List<LeaderboardTeamItem>();
						Thrift.Protocol.TList _list193 = iprot.ReadListBegin();
						for (int _i193 = 0; _i193 < _list193.Count; ++_i193) {
							LeaderboardTeamItem _elem193;
							_elem193 = new LeaderboardTeamItem();
							_elem193.Read(iprot);
							Teams.Add(_elem193);
						}
						iprot.ReadListEnd();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseLeaderboardTeams");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Teams != null && __isset.teams || forceIsSet) {
				field.Name = "teams";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The count in the header is taken before iterating, so the list must stay
				// unchanged until WriteListEnd or the header and the items written will disagree.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Teams.Count));
				foreach (LeaderboardTeamItem _iter193 in Teams) {
					_iter193.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseLeaderboardTeams(");
			bool firstPass = true;
			if (Teams != null && __isset.teams) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Teams: ");
				sb.Append(Teams);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
