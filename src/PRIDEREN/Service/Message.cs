/*
 * Holds one player message and moves it over a Thrift protocol. Setters flag fields in __isset and
 * Read assigns through them. Write and ToString emit only flagged fields, and the id must also be
 * non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A message to the player, with a reward to claim.
	/// </summary>
	[System.Serializable]
	public class Message : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _id;

		private PRIDEREN.Service.MessageType _type;

		private bool _claimed;

		public PRIDEREN.Service.Message.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool id;
			public bool type;
			public bool claimed;
		}

		public string Id {
			get {
				return _id;
			}
			set {
				__isset.id = true;
				_id = value;
			}
		}

		public PRIDEREN.Service.MessageType Type {
			get {
				return _type;
			}
			set {
				__isset.type = true;
				_type = value;
			}
		}

		public bool Claimed {
			get {
				return _claimed;
			}
			set {
				__isset.claimed = true;
				_claimed = value;
			}
		}

		public Message() {
		}

		/// <summary>
		/// Reads until the Stop marker. Unknown ids, and known ids with an unexpected type, are
		/// skipped.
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
					if (field.Type == Thrift.Protocol.TType.String) {
						Id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						// The type travels as a 32-bit integer and is cast straight to
						// MessageType, so any integer is accepted, whether or not a named member
						// matches.
						Type = (PRIDEREN.Service.MessageType)iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						// Field 3 must arrive as Bool; otherwise it is skipped and Claimed stays
						// unflagged.
						Claimed = iprot.ReadBool();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("Message");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Id != null && __isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Id);
				oprot.WriteFieldEnd();
			}
			if (__isset.type || forceIsSet) {
				field.Name = "type";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// The enum goes out as its underlying integer, the inverse of the cast in Read.
				oprot.WriteI32((int)Type);
				oprot.WriteFieldEnd();
			}
			// A Claimed of false is still written once set, because the flag, not the value,
			// decides.
			if (__isset.claimed || forceIsSet) {
				field.Name = "claimed";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Claimed);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Type prints as its enum member name, or as its number when no member matches. A Claimed
		/// that was never set is left out.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("Message(");
			bool firstPass = true;
			if (Id != null && __isset.id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Id: ");
				sb.Append(Id);
			}
			if (__isset.type) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Type: ");
				sb.Append(Type);
			}
			if (__isset.claimed) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Claimed: ");
				sb.Append(Claimed);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
