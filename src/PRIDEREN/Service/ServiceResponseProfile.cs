/*
 * Wraps a single ServerProfile for transport over a Thrift protocol. Read hands field 1 to a new
 * ServerProfile to parse the nested struct. Write lets the profile write itself inside field 1
 * when it is non-null and flagged, or when forceIsSet is passed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A profile.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseProfile : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private ServerProfile _profile;

		public PRIDEREN.Service.ServiceResponseProfile.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool profile;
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

		public ServiceResponseProfile() {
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
						// Profile is replaced with a new object before reading, so any instance a
						// caller held from an earlier Read is left unchanged.
						Profile = new ServerProfile();
						Profile.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseProfile");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Field ID 1 and the Struct type written here must match what Read expects, or the
			// reading side skips the profile and leaves Profile unset.
			if (Profile != null && __isset.profile || forceIsSet) {
				field.Name = "profile";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Profile.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseProfile(");
			bool firstPass = true;
			if (Profile != null && __isset.profile) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Profile: ");
				sb.Append(Profile);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
