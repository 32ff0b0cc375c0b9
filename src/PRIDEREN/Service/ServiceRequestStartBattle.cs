/*
 * Carries the parameters of a battle start as Thrift fields 1 to 5: two int ids, battle and
 * chapter strings, and a bool. Each setter raises a matching flag in __isset. Read fills the
 * fields through the setters, and Write and ToString emit them in ID order. The value-type fields
 * count as present on their flag alone, while the two strings must also be non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Starts an event encounter.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestStartBattle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _planeswalkerId;

		private int _opponentId;

		private string _battleId;

		private string _chapterId;

		private bool _doNotConsiderPlaneswalker;

		/// <summary>
		/// Presence flags. They let an unset OpponentId or DoNotConsiderPlaneswalker be told apart
		/// from an explicit 0 or false, since the backing fields default to exactly those values.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestStartBattle.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool planeswalkerId;
			public bool opponentId;
			public bool battleId;
			public bool chapterId;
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

		public int OpponentId {
			get {
				return _opponentId;
			}
			set {
				__isset.opponentId = true;
				_opponentId = value;
			}
		}

		public string BattleId {
			get {
				return _battleId;
			}
			set {
				__isset.battleId = true;
				_battleId = value;
			}
		}

		public string ChapterId {
			get {
				return _chapterId;
			}
			set {
				__isset.chapterId = true;
				_chapterId = value;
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

		public ServiceRequestStartBattle() {
		}

		/// <summary>
		/// Each ID is tied to one wire type: 1 and 2 are I32, 3 and 4 are String, and 5 is Bool. A
		/// field with the right ID but the wrong type is skipped rather than converted. Unknown IDs
		/// are skipped too, so the read always continues to the Stop marker.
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
						OpponentId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						BattleId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.String) {
						ChapterId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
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
		/// Fields are written in order 1 to 5, and each block refills the shared TField before
		/// WriteFieldBegin.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestStartBattle");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// For the ints and the bool only the flag matters. An explicit 0 or false is sent,
			// while an unset one is omitted.
			if (__isset.planeswalkerId || forceIsSet) {
				field.Name = "planeswalkerId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlaneswalkerId);
				oprot.WriteFieldEnd();
			}
			if (__isset.opponentId || forceIsSet) {
				field.Name = "opponentId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(OpponentId);
				oprot.WriteFieldEnd();
			}
			// The strings need both the flag and a non-null value, unless forceIsSet is true.
			if (BattleId != null && __isset.battleId || forceIsSet) {
				field.Name = "battleId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(BattleId);
				oprot.WriteFieldEnd();
			}
			if (ChapterId != null && __isset.chapterId || forceIsSet) {
				field.Name = "chapterId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ChapterId);
				oprot.WriteFieldEnd();
			}
			if (__isset.doNotConsiderPlaneswalker || forceIsSet) {
				field.Name = "doNotConsiderPlaneswalker";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(DoNotConsiderPlaneswalker);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Suppose PlaneswalkerId is 3 and DoNotConsiderPlaneswalker is true, with the others
		/// unset. That yields ServiceRequestStartBattle(PlaneswalkerId: 3,
		/// DoNotConsiderPlaneswalker: True), since StringBuilder.Append(bool) writes True or False.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestStartBattle(");
			bool firstPass = true;
			if (__isset.planeswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerId: ");
				sb.Append(PlaneswalkerId);
			}
			if (__isset.opponentId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentId: ");
				sb.Append(OpponentId);
			}
			if (BattleId != null && __isset.battleId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("BattleId: ");
				sb.Append(BattleId);
			}
			if (ChapterId != null && __isset.chapterId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ChapterId: ");
				sb.Append(ChapterId);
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
