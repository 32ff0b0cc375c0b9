/*
 * Carries a single 32-bit damage count through a Thrift protocol. The DamagesTaken setter records
 * presence in __isset, which Write and ToString consult, so a fresh instance writes only the
 * struct header and stop marker. Read assigns through the property, so a decoded field 1 also
 * counts as set.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The damage taken when an encounter is abandoned.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestAbandonBattle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _damagesTaken;

		public PRIDEREN.Service.ServiceRequestAbandonBattle.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool damagesTaken;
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

		public ServiceRequestAbandonBattle() {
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
					// A field 1 that arrives with any type other than I32 is skipped whole.
					// DamagesTaken keeps its previous value, and stays unflagged if it was never
					// set.
					if (field.Type == Thrift.Protocol.TType.I32) {
						DamagesTaken = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestAbandonBattle");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// forceIsSet writes the field even when it is unset; with nothing assigned, that sends
			// 0.
			if (__isset.damagesTaken || forceIsSet) {
				field.Name = "damagesTaken";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(DamagesTaken);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestAbandonBattle(");
			bool firstPass = true;
			if (__isset.damagesTaken) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("DamagesTaken: ");
				sb.Append(DamagesTaken);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
