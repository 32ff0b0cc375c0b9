/*
 * Pairs a ServerProfile and a ServerItem as one Thrift response, each an optional nested struct.
 * Read builds a fresh instance for each field it finds and lets that type parse its own bytes.
 * Write passes each one to the nested type's own Write, inside field headers 1 and 2. A field is
 * sent or printed only when its property is non-null and was assigned through the setter.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The profile and the planeswalker healed.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseRegeneratePlaneswalker : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerProfile _profile;

		private ServerItem _planeswalker;

		/// <summary>
		/// Assigning null through a setter still marks the field set, which is why Write and
		/// ToString also test for null.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseRegeneratePlaneswalker.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool profile;
			public bool planeswalker;
		}

		public ServerProfile Profile {
			get {
				return _profile;
			}
			set {
				__isset.profile = true;
				_profile = value;
			}
		}

		public ServerItem Planeswalker {
			get {
				return _planeswalker;
			}
			set {
				__isset.planeswalker = true;
				_planeswalker = value;
			}
		}

		public ServiceResponseRegeneratePlaneswalker() {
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
						// A new instance is created on every read, so any object held before is
						// replaced rather than merged into.
						Profile = new ServerProfile();
						Profile.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Planeswalker = new ServerItem();
						Planeswalker.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseRegeneratePlaneswalker");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// && binds before ||, so this reads as (non-null and set) or forceIsSet, and
			// forceIsSet alone takes this branch.
			if (Profile != null && __isset.profile || forceIsSet) {
				field.Name = "profile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Profile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Planeswalker != null && __isset.planeswalker || forceIsSet) {
				field.Name = "planeswalker";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				Planeswalker.Write(oprot);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the struct; the reader on the other side loops until it sees
			// TType.Stop.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseRegeneratePlaneswalker(");
			bool firstPass = true;
			// Nested structs contribute whatever text their own ToString returns.
			if (Profile != null && __isset.profile) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Profile: ");
				sb.Append(Profile);
			}
			if (Planeswalker != null && __isset.planeswalker) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Planeswalker: ");
				sb.Append(Planeswalker);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
