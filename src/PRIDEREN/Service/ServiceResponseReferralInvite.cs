/*
 * Carries a single optional 32-bit count across the Thrift wire, with an __isset flag recording
 * whether it was ever assigned. Read assigns through the property, so a field found in the stream
 * marks itself set. Write and ToString then check that flag, so a count never assigned is left out
 * rather than sent as 0.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The referral invites rewarded.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseReferralInvite : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private int _rewardedInviteCount;

		/// <summary>
		/// This flag is public and mutable: clearing rewardedInviteCount here drops the field from
		/// Write and ToString, while the stored value stays.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseReferralInvite.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool rewardedInviteCount;
		}

		public int RewardedInviteCount {
			get {
				return _rewardedInviteCount;
			}
			set {
				__isset.rewardedInviteCount = true;
				_rewardedInviteCount = value;
			}
		}

		public ServiceResponseReferralInvite() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Unknown field IDs are skipped instead of failing, and so is field 1 when its
				// type is not I32, so extra or changed fields from a peer are tolerated.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.I32) {
						RewardedInviteCount = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseReferralInvite");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// forceIsSet writes the field even when it is unset, which sends the default 0.
			if (__isset.rewardedInviteCount || forceIsSet) {
				field.Name = "rewardedInviteCount";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(RewardedInviteCount);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseReferralInvite(");
			bool firstPass = true;
			if (__isset.rewardedInviteCount) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("RewardedInviteCount: ");
				sb.Append(RewardedInviteCount);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
