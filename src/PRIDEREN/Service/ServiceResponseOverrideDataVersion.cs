/*
 * Carries one integer version number across a Thrift protocol. Read takes field 1 only as I32 and
 * stores it through the Version property, which raises the version flag. Write sends field 1 when
 * that flag is set or forceIsSet is passed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The static data version that overrides the default one.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseOverrideDataVersion : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		/// <summary>
		/// Defaults to 0; since 0 is also a valid wire value, only __isset.version shows whether a
		/// version was received or assigned.
		/// </summary>
		private int _version;

		public PRIDEREN.Service.ServiceResponseOverrideDataVersion.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool version;
		}

		public int Version {
			get {
				return _version;
			}
			set {
				__isset.version = true;
				_version = value;
			}
		}

		public ServiceResponseOverrideDataVersion() {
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
						Version = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseOverrideDataVersion");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// No null test is needed for an int, so a flagged 0 is written as 0, while an
			// unflagged instance writes an empty struct with just the stop marker.
			if (__isset.version || forceIsSet) {
				field.Name = "version";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Version);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseOverrideDataVersion(");
			bool firstPass = true;
			if (__isset.version) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Version: ");
				sb.Append(Version);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
