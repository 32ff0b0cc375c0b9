/*
 * Carries the result of a game through a Thrift protocol. Its fields are planeswalker id (1, I32),
 * damage taken (2, I32), a list of completed objective ids (3, List of String), a win flag (4,
 * Bool) and a colors string (5, String). Each property setter marks its own flag in __isset, and
 * Write emits only flagged fields; the list and the string must also be non-null. Read dispatches
 * by field id and keeps a value only when its wire type matches, so reordered, unknown or mistyped
 * fields are tolerated. ToString uses the same presence tests to build a comma-separated summary.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Ends a story encounter.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestEndGame : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _planeswalkerId;

		private int _damagesTaken;

		/// <summary>
		/// Held by reference: the setter stores the caller's list itself, so later changes to that
		/// list show up in Write.
		/// </summary>
		private List<string> _completedObjectivesId;

		private bool _win;

		private string _planeswalkerColors;

		public PRIDEREN.Service.ServiceRequestEndGame.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool planeswalkerId;
			public bool damagesTaken;
			public bool completedObjectivesId;
			public bool win;
			public bool planeswalkerColors;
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

		public int DamagesTaken {
			get {
				return _damagesTaken;
			}
			set {
				__isset.damagesTaken = true;
				_damagesTaken = value;
			}
		}

		public List<string> CompletedObjectivesId {
			get {
				return _completedObjectivesId;
			}
			set {
				__isset.completedObjectivesId = true;
				_completedObjectivesId = value;
			}
		}

		public bool Win {
			get {
				return _win;
			}
			set {
				__isset.win = true;
				_win = value;
			}
		}

		public string PlaneswalkerColors {
			get {
				return _planeswalkerColors;
			}
			set {
				__isset.planeswalkerColors = true;
				_planeswalkerColors = value;
			}
		}

		public ServiceRequestEndGame() {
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
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlaneswalkerId = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						DamagesTaken = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A new list is created before the elements are read and replaces any
						// earlier one. Because it is assigned through the property, the field
						// counts as set even when the wire list is empty.
						CompletedObjectivesId = new List<string>();
						// The list header gives the element count, and the loop reads exactly that
						// many strings. For example, a count of 3 makes three ReadString calls
						// before ReadListEnd.
						Thrift.Protocol.TList _list78 = iprot.ReadListBegin();
						for (int _i78 = 0; _i78 < _list78.Count; ++_i78) {
							string _elem78;
							_elem78 = iprot.ReadString();
							CompletedObjectivesId.Add(_elem78);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Win = iprot.ReadBool();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == Thrift.Protocol.TType.String) {
						PlaneswalkerColors = iprot.ReadString();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestEndGame");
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
			// Integers are written whenever flagged, so a DamagesTaken set to 0 still goes out.
			if (__isset.damagesTaken || forceIsSet) {
				field.Name = "damagesTaken";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(DamagesTaken);
				oprot.WriteFieldEnd();
			}
			if (CompletedObjectivesId != null && __isset.completedObjectivesId || forceIsSet) {
				field.Name = "completedObjectivesId";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				// The header carries String as the element type and the current Count, which must
				// match the number of strings the loop below writes. Changing the list during the
				// loop would throw from its enumerator.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, CompletedObjectivesId.Count));
				foreach (string _iter78 in CompletedObjectivesId) {
					oprot.WriteString(_iter78);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Win is written whenever it is flagged, so an explicit false differs on the wire from
			// an unset Win, which is omitted.
			if (__isset.win || forceIsSet) {
				field.Name = "win";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Win);
				oprot.WriteFieldEnd();
			}
			if (PlaneswalkerColors != null && __isset.planeswalkerColors || forceIsSet) {
				field.Name = "planeswalkerColors";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(PlaneswalkerColors);
				oprot.WriteFieldEnd();
			}
			// The stop marker closes the field list even when no field was written.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestEndGame(");
			// firstPass puts a separator only between printed fields. For example, with only Win =
			// true and PlaneswalkerColors = "RG" set, the result is ServiceRequestEndGame(Win:
			// True, PlaneswalkerColors: RG).
			bool firstPass = true;
			if (__isset.planeswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerId: ");
				sb.Append(PlaneswalkerId);
			}
			if (__isset.damagesTaken) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("DamagesTaken: ");
				sb.Append(DamagesTaken);
			}
			if (CompletedObjectivesId != null && __isset.completedObjectivesId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("CompletedObjectivesId: ");
				sb.Append(CompletedObjectivesId);
			}
			if (__isset.win) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Win: ");
				sb.Append(Win);
			}
			if (PlaneswalkerColors != null && __isset.planeswalkerColors) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerColors: ");
				sb.Append(PlaneswalkerColors);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
