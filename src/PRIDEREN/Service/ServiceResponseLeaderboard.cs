/*
 * Carries a leaderboard reply of two lists of Leaderboard rows and an integer position, moved to
 * and from a Thrift protocol. Read matches field IDs 1 and 2 to the two lists, building each from
 * Leaderboard elements that read themselves, and ID 3 to the position. Write sends each part only
 * when its flag in __isset says it was assigned, and the lists must also be non-null. ToString
 * follows the same rules.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// An event leaderboard: its top ten, the lines around the player, and the player's position.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseLeaderboard : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<Leaderboard> _top10;

		private List<Leaderboard> _userLeaderboard;

		/// <summary>
		/// An int has no null, so only __isset.userPosition tells a sent position of 0 from one
		/// never assigned.
		/// </summary>
		private int _userPosition;

		public PRIDEREN.Service.ServiceResponseLeaderboard.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool top10;
			public bool userLeaderboard;
			public bool userPosition;
		}

		public List<Leaderboard> Top10 {
			get {
				return _top10;
			}
			set {
				__isset.top10 = true;
				_top10 = value;
			}
		}

		public List<Leaderboard> UserLeaderboard {
			get {
				return _userLeaderboard;
			}
			set {
				__isset.userLeaderboard = true;
				_userLeaderboard = value;
			}
		}

		public int UserPosition {
			get {
				return _userPosition;
			}
			set {
				// Assigning any value, 0 included, raises the flag; for example UserPosition = 0
				// makes Write emit field 3 with 0, while an untouched instance emits no field 3.
				__isset.userPosition = true;
				_userPosition = value;
			}
		}

		public ServiceResponseLeaderboard() {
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
					if (field.Type == Thrift.Protocol.TType.List) {
						Top10 = new List<Leaderboard>();
						Thrift.Protocol.TList _list266 = iprot.ReadListBegin();
						for (int _i266 = 0; _i266 < _list266.Count; ++_i266) {
							Leaderboard _elem266;
							_elem266 = new Leaderboard();
							_elem266.Read(iprot);
							Top10.Add(_elem266);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Each list field builds a separate List of separate Leaderboard objects,
						// so editing a row in one list never changes the other.
						UserLeaderboard = new List<Leaderboard>();
						Thrift.Protocol.TList _list268 = iprot.ReadListBegin();
						for (int _i268 = 0; _i268 < _list268.Count; ++_i268) {
							Leaderboard _elem268;
							_elem268 = new Leaderboard();
							_elem268.Read(iprot);
							UserLeaderboard.Add(_elem268);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					// Field 3 is taken only as I32; if it arrives with another wire type it is
					// skipped, and UserPosition keeps its previous value and flag.
					if (field.Type == Thrift.Protocol.TType.I32) {
						UserPosition = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseLeaderboard");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Top10 != null && __isset.top10 || forceIsSet) {
				field.Name = "top10";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Top10.Count));
				foreach (Leaderboard _iter266 in Top10) {
					_iter266.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (UserLeaderboard != null && __isset.userLeaderboard || forceIsSet) {
				field.Name = "userLeaderboard";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, UserLeaderboard.Count));
				foreach (Leaderboard _iter268 in UserLeaderboard) {
					_iter268.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Unlike the list fields there is no null test here, because the value is an int; the
			// flag or forceIsSet alone decides.
			if (__isset.userPosition || forceIsSet) {
				field.Name = "userPosition";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(UserPosition);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseLeaderboard(");
			bool firstPass = true;
			if (Top10 != null && __isset.top10) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Top10: ");
				sb.Append(Top10);
			}
			if (UserLeaderboard != null && __isset.userLeaderboard) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("UserLeaderboard: ");
				sb.Append(UserLeaderboard);
			}
			// The position is printed whenever flagged, so a flagged 0 shows as "UserPosition: 0".
			if (__isset.userPosition) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("UserPosition: ");
				sb.Append(UserPosition);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
