/*
 * Carries the result of a referral code check: two string IDs and a list of ServerItem rewards,
 * moved across a Thrift protocol. Read maps field IDs 1 and 2 to the strings and 3 to the list,
 * skipping anything with another ID or wire type. Write emits the parts in that order. Each
 * property setter raises its own flag in __isset, and both Write and ToString send or print a part
 * only when it is flagged and non-null.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// A referral code accepted: who referred the player and the rewards added.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseReferralCodeValidation : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		/// <summary>
		/// Both ID fields are plain strings taken from the wire as they are; nothing here checks
		/// their form or whether they differ.
		/// </summary>
		private string _referrerId;

		private string _primaryReferrerId;

		private List<ServerItem> _addedRewards;

		public PRIDEREN.Service.ServiceResponseReferralCodeValidation.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool referrerId;
			public bool primaryReferrerId;
			public bool addedRewards;
		}

		public string ReferrerId {
			get {
				return _referrerId;
			}
			set {
				__isset.referrerId = true;
				_referrerId = value;
			}
		}

		public string PrimaryReferrerId {
			get {
				return _primaryReferrerId;
			}
			set {
				__isset.primaryReferrerId = true;
				_primaryReferrerId = value;
			}
		}

		public List<ServerItem> AddedRewards {
			get {
				return _addedRewards;
			}
			set {
				__isset.addedRewards = true;
				_addedRewards = value;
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
					// Fields 1 and 2 are both strings, so only the ID tells them apart; swapping
					// the IDs would swap the two referrer values without any read error.
					if (field.Type == Thrift.Protocol.TType.String) {
						ReferrerId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						PrimaryReferrerId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// An empty rewards list on the wire still yields an empty, flagged list,
						// which Write sends back as a list of count 0.
						AddedRewards = new List<ServerItem>();
						Thrift.Protocol.TList _list204 = iprot.ReadListBegin();
						for (int _i204 = 0; _i204 < _list204.Count; ++_i204) {
							ServerItem _elem204;
							_elem204 = new ServerItem();
							_elem204.Read(iprot);
							AddedRewards.Add(_elem204);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseReferralCodeValidation");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Each string field is checked for null and flag on its own, so a reply may carry only
			// one of the two IDs.
			if (ReferrerId != null && __isset.referrerId || forceIsSet) {
				field.Name = "referrerId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ReferrerId);
				oprot.WriteFieldEnd();
			}
			if (PrimaryReferrerId != null && __isset.primaryReferrerId || forceIsSet) {
				field.Name = "primaryReferrerId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(PrimaryReferrerId);
				oprot.WriteFieldEnd();
			}
			// Rewards are written as a Struct-typed list header with the count, then each
			// ServerItem writes itself in list order.
			if (AddedRewards != null && __isset.addedRewards || forceIsSet) {
				field.Name = "addedRewards";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, AddedRewards.Count));
				foreach (ServerItem _iter204 in AddedRewards) {
					_iter204.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseReferralCodeValidation(");
			// The firstPass flag puts a comma only between printed parts, so with only rewards
			// flagged the output has no leading comma.
			bool firstPass = true;
			if (ReferrerId != null && __isset.referrerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ReferrerId: ");
				// Strings are appended without quotes or escaping.
				sb.Append(ReferrerId);
			}
			if (PrimaryReferrerId != null && __isset.primaryReferrerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PrimaryReferrerId: ");
				sb.Append(PrimaryReferrerId);
			}
			if (AddedRewards != null && __isset.addedRewards) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("AddedRewards: ");
				sb.Append(AddedRewards);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
