/*
 * Carries a list of ServerProfile records across a Thrift protocol. Read rebuilds the list from
 * field 1, each ServerProfile reading its own nested struct from the same stream. Write emits a
 * Struct-typed list header with the count followed by each profile. The players flag in __isset,
 * raised by the setter, together with a null check decides whether field 1 is written or printed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Profiles found by name.
	/// </summary>
	[System.Serializable]
	public class ServiceResponsePlayerList : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<ServerProfile> _players;

		public PRIDEREN.Service.ServiceResponsePlayerList.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool players;
		}

		public List<ServerProfile> Players {
			get {
				return _players;
			}
			set {
				__isset.players = true;
				_players = value;
			}
		}

		public ServiceResponsePlayerList() {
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
						// A second field 1 in one struct replaces the list built from the first
						// rather than appending to it.
						Players = new List<ServerProfile>();
						Thrift.Protocol.TList _list199 = iprot.ReadListBegin();
						for (int _i199 = 0; _i199 < _list199.Count; ++_i199) {
							ServerProfile _elem199;
							// Each element is a new ServerProfile, so the list holds its own
							// objects and none are shared with earlier reads.
							_elem199 = new ServerProfile();
							_elem199.Read(iprot);
							Players.Add(_elem199);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponsePlayerList");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Passing forceIsSet as true emits field 1 whatever the flag says.
			if (Players != null && __isset.players || forceIsSet) {
				field.Name = "players";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Players.Count));
				foreach (ServerProfile _iter199 in Players) {
					_iter199.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponsePlayerList(");
			bool firstPass = true;
			if (Players != null && __isset.players) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Players: ");
				sb.Append(Players);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
