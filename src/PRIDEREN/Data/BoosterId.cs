/*
 * Wraps one 32-bit index for Thrift transfer as field 1, with a flag in __isset recording whether
 * it was ever set.
 */
using System.Collections.Generic;

namespace PRIDEREN.Data {
	/// <summary>
	/// The opening that a copy of a card came from: the index of its booster in the purchase.
	/// </summary>
	[System.Serializable]
	public class BoosterId : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _index;

		/// <summary>
		/// Index defaults to 0, so only this flag tells an unset index apart from a real index 0.
		/// </summary>
		public PRIDEREN.Data.BoosterId.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool index;
		}

		public int Index {
			get {
				return _index;
			}
			set {
				__isset.index = true;
				_index = value;
			}
		}

		public BoosterId() {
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
					// A field 1 of any other type is skipped, leaving Index and its flag
					// untouched.
					if (field.Type == Thrift.Protocol.TType.I32) {
						Index = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("BoosterId");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The index is written only when flagged or forced, so a fresh BoosterId writes an
			// empty struct, just the stop marker.
			if (__isset.index || forceIsSet) {
				field.Name = "index";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Index);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("BoosterId(");
			bool firstPass = true;
			// An unset index prints as BoosterId(); Index 3 prints as BoosterId(Index: 3).
			if (__isset.index) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Index: ");
				sb.Append(Index);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
