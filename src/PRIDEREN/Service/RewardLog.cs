/*
 * Holds one reward record as four optional fields and moves it to and from a Thrift protocol
 * stream. Each property setter marks its field in __isset as given. Write sends only the marked
 * fields, or all of them when forceIsSet is true. Read fills fields through those same setters, so
 * a read followed by a write keeps exactly the fields that arrived. ToString lists the same marked
 * fields. Field IDs 1 to 4 and their wire types must match between Read and Write for the two to
 * agree.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// One reward given.
	/// </summary>
	[System.Serializable]
	public class RewardLog : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.RewardType _rewardType;

		private string _rewardId;

		private int _amount;

		private bool _isBonus;

		/// <summary>
		/// One presence flag per field, all false on a new instance, so a fresh object writes an
		/// empty struct. Assigning a default such as 0 or false through a property still raises the
		/// flag, and that is the only way such a value gets written.
		/// </summary>
		public PRIDEREN.Service.RewardLog.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool rewardType;
			public bool rewardId;
			public bool amount;
			public bool isBonus;
		}

		public PRIDEREN.Data.RewardType RewardType {
			get {
				return _rewardType;
			}
			set {
				__isset.rewardType = true;
				_rewardType = value;
			}
		}

		public string RewardId {
			get {
				return _rewardId;
			}
			set {
				__isset.rewardId = true;
				_rewardId = value;
			}
		}

		public int Amount {
			get {
				return _amount;
			}
			set {
				__isset.amount = true;
				_amount = value;
			}
		}

		public bool IsBonus {
			get {
				return _isBonus;
			}
			set {
				__isset.isBonus = true;
				_isBonus = value;
			}
		}

		public RewardLog() {
		}

		/// <summary>
		/// Reads fields in any order until the Stop marker. A known ID arriving with an unexpected
		/// wire type is skipped instead of read, which leaves that field and its flag untouched.
		/// Unknown IDs are skipped too, so data carrying extra fields still parses.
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
						// The 32-bit value is cast straight to RewardType, so a number with no
						// named member is kept as it is.
						RewardType = (PRIDEREN.Data.RewardType)iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.String) {
						RewardId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Amount = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.Bool) {
						IsBonus = iprot.ReadBool();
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

		/// <summary>
		/// Writes the marked fields in ID order, then a Stop marker. With forceIsSet true every
		/// field is written whatever its flag, so unassigned value fields go out as their defaults,
		/// 0 or false.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("RewardLog");
			oprot.WriteStructBegin(struc);
			// One TField object serves every field, and each block overwrites Name, Type and ID
			// before WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (__isset.rewardType || forceIsSet) {
				field.Name = "rewardType";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32((int)RewardType);
				oprot.WriteFieldEnd();
			}
			// A string field needs a non-null value as well as its flag. Because && binds tighter
			// than ||, forceIsSet bypasses both checks.
			if (RewardId != null && __isset.rewardId || forceIsSet) {
				field.Name = "rewardId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(RewardId);
				oprot.WriteFieldEnd();
			}
			if (__isset.amount || forceIsSet) {
				field.Name = "amount";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Amount);
				oprot.WriteFieldEnd();
			}
			if (__isset.isBonus || forceIsSet) {
				field.Name = "isBonus";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(IsBonus);
				oprot.WriteFieldEnd();
			}
			// The Stop marker is what ends a reader's field loop, as in Read above.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Lists only the marked fields, and firstPass keeps a comma from preceding the first
		/// entry. For example, after Amount = 5 and IsBonus = true it returns "RewardLog(Amount: 5,
		/// IsBonus: True)".
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("RewardLog(");
			bool firstPass = true;
			if (__isset.rewardType) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("RewardType: ");
				sb.Append(RewardType);
			}
			if (RewardId != null && __isset.rewardId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("RewardId: ");
				sb.Append(RewardId);
			}
			if (__isset.amount) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Amount: ");
				sb.Append(Amount);
			}
			if (__isset.isBonus) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("IsBonus: ");
				sb.Append(IsBonus);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
