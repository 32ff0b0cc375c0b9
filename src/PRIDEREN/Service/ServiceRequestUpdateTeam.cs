/*
 * Carries a team number and a list of opposing team numbers across a Thrift protocol. Setting
 * either property raises a flag in __isset, and Write reads those flags to decide which fields go
 * on the wire. Read sets the flags again through the same properties, so a decoded object reports
 * exactly the fields the stream held. Read and Write mirror each other and are keyed by field IDs
 * 1 and 2.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The team of an event and its opponents.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestUpdateTeam : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _team;

		private List<int> _opponentTeam;

		/// <summary>
		/// Per-field presence flags, raised only by the property setters, so a Team of 0 is told
		/// apart from a Team that was never given.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestUpdateTeam.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool team;
			public bool opponentTeam;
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

		public List<int> OpponentTeam {
			get {
				return _opponentTeam;
			}
			set {
				__isset.opponentTeam = true;
				_opponentTeam = value;
			}
		}

		public ServiceRequestUpdateTeam() {
		}

		/// <summary>
		/// Reads fields until the Stop marker. A field whose ID or wire type doesn't match is
		/// skipped rather than failing, and fields absent from the stream leave earlier values and
		/// flags untouched.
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
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list replaces any earlier one, so a repeated field 2 keeps only
						// its last contents.
						OpponentTeam = new List<int>();
						Thrift.Protocol.TList _list129 = iprot.ReadListBegin();
						for (int _i129 = 0; _i129 < _list129.Count; ++_i129) {
							int _elem129;
							_elem129 = iprot.ReadI32();
							OpponentTeam.Add(_elem129);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestUpdateTeam");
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
			// Binds as (OpponentTeam != null && flag) || forceIsSet. Example: [3, 5] writes a list
			// header of type I32 with count 2, then 3 and 5.
			if (OpponentTeam != null && __isset.opponentTeam || forceIsSet) {
				field.Name = "opponentTeam";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, OpponentTeam.Count));
				foreach (int _iter129 in OpponentTeam) {
					oprot.WriteI32(_iter129);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestUpdateTeam(");
			bool firstPass = true;
			if (__isset.team) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Team: ");
				sb.Append(Team);
			}
			if (OpponentTeam != null && __isset.opponentTeam) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("OpponentTeam: ");
				sb.Append(OpponentTeam);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
