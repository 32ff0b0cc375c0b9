using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Whether a referral code is valid.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseReferralCodeValidation : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private bool _valid;

		public PRIDEREN.Service.ServiceResponseReferralCodeValidation.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool valid;
		}

		public bool Valid {
			get {
				return _valid;
			}
			set {
				__isset.valid = true;
				_valid = value;
			}
		}

		public ServiceResponseReferralCodeValidation() {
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
					if (field.Type == Thrift.Protocol.TType.Bool) {
						Valid = iprot.ReadBool();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseReferralCodeValidation");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.valid || forceIsSet) {
				field.Name = "valid";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Valid);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseReferralCodeValidation(");
			bool firstPass = true;
			if (__isset.valid) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Valid: ");
				sb.Append(Valid);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
