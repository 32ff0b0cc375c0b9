/*
 * Holds a planeswalker id, a deck id and a bool for starting a game, exchanged with a Thrift
 * protocol as fields 1 to 3. All three are value types, so presence lives only in the __isset
 * flags that the setters raise. Read sets the fields through those setters, and Write and ToString
 * consult only the flags.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Starts a story encounter.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestStartGame : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _planeswalkerId;

		private int _deckId;

		private bool _doNotConsiderPlaneswalker;

		/// <summary>
		/// All flags are false on a new instance. A flag stays true after its field is assigned,
		/// whatever the value.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestStartGame.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool planeswalkerId;
			public bool deckId;
			public bool doNotConsiderPlaneswalker;
		}

		public int PlaneswalkerId {
			get {
				return _planeswalkerId;
			}
			set {
				__isset.planeswalkerId = true;
				_planeswalkerId = value;
			}
		}

		public int DeckId {
			get {
				return _deckId;
			}
			set {
				__isset.deckId = true;
				_deckId = value;
			}
		}

		public bool DoNotConsiderPlaneswalker {
			get {
				return _doNotConsiderPlaneswalker;
			}
			set {
				__isset.doNotConsiderPlaneswalker = true;
				_doNotConsiderPlaneswalker = value;
			}
		}

		public ServiceRequestStartGame() {
		}

		/// <summary>
		/// Fields 1 and 2 are taken only as I32 and field 3 only as Bool. Any mismatch or unknown
		/// ID is skipped, leaving that field at its default and unflagged. The flag then lets a
		/// missing deck id be told apart from deck id 0.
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
						PlaneswalkerId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						DeckId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						DoNotConsiderPlaneswalker = iprot.ReadBool();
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
		/// No null checks appear because every field is a value type. With forceIsSet all three go
		/// out, and unset ones are sent as 0 or false.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestStartGame");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.planeswalkerId || forceIsSet) {
				field.Name = "planeswalkerId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlaneswalkerId);
				oprot.WriteFieldEnd();
			}
			if (__isset.deckId || forceIsSet) {
				field.Name = "deckId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(DeckId);
				oprot.WriteFieldEnd();
			}
			if (__isset.doNotConsiderPlaneswalker || forceIsSet) {
				field.Name = "doNotConsiderPlaneswalker";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(DoNotConsiderPlaneswalker);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only DeckId 12 set, it gives ServiceRequestStartGame(DeckId: 12).
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestStartGame(");
			bool firstPass = true;
			if (__isset.planeswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerId: ");
				sb.Append(PlaneswalkerId);
			}
			if (__isset.deckId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("DeckId: ");
				sb.Append(DeckId);
			}
			if (__isset.doNotConsiderPlaneswalker) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("DoNotConsiderPlaneswalker: ");
				sb.Append(DoNotConsiderPlaneswalker);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
