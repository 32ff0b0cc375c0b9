/*
 * Carries a nested GameStats struct (field 1) and a bool (field 2) through a Thrift protocol. Each
 * property setter marks its flag in __isset, and Write emits only flagged fields; GameStats must
 * also be non-null. Reading field 1 builds a new GameStats and hands the same protocol to its
 * Read, and this loop resumes once that call returns. ToString follows the same presence rules and
 * appends GameStats through its own string form.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Ends an event encounter.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestEndBattle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private GameStats _gameStats;

		private bool _doNotConsiderPlaneswalker;

		public PRIDEREN.Service.ServiceRequestEndBattle.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool gameStats;
			public bool doNotConsiderPlaneswalker;
		}

		public GameStats GameStats {
			get {
				return _gameStats;
			}
			set {
				__isset.gameStats = true;
				_gameStats = value;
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

		public ServiceRequestEndBattle() {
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
						// A fresh instance replaces any earlier one, so a repeated field 1 keeps
						// only the last copy.
						GameStats = new GameStats();
						GameStats.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					// Field 2 is accepted only as TType.Bool; any other type is skipped.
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

		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestEndBattle");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (GameStats != null && __isset.gameStats || forceIsSet) {
				field.Name = "gameStats";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The nested Write receives only the protocol, so the forceIsSet given here is not
				// passed down.
				GameStats.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// A bool has no null state, so the flag alone decides; a flag set with the value false
			// is still written.
			if (__isset.doNotConsiderPlaneswalker || forceIsSet) {
				field.Name = "doNotConsiderPlaneswalker";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(DoNotConsiderPlaneswalker);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestEndBattle(");
			bool firstPass = true;
			if (GameStats != null && __isset.gameStats) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("GameStats: ");
				sb.Append(GameStats);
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
