/*
 * Pairs an objective id with the reward logs that objective produced, moved over a Thrift
 * protocol; each RewardLog element reads and writes itself. Setters flag fields in __isset, and
 * Write and ToString include a field only when it is flagged and non-null. MagicContext carries a
 * list of these.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The rewards one objective gave.
	/// </summary>
	[System.Serializable]
	public class ObjectiveRewardLog : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _objectiveId;

		private List<RewardLog> _rewardLogList;

		public PRIDEREN.Service.ObjectiveRewardLog.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool objectiveId;
			public bool rewardLogList;
		}

		public string ObjectiveId {
			get {
				return _objectiveId;
			}
			set {
				__isset.objectiveId = true;
				_objectiveId = value;
			}
		}

		public List<RewardLog> RewardLogList {
			get {
				return _rewardLogList;
			}
			set {
				__isset.rewardLogList = true;
				_rewardLogList = value;
			}
		}

		public ObjectiveRewardLog() {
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
					if (field.Type == Thrift.Protocol.TType.String) {
						// Field 1 must be a String; any other type is skipped, leaving ObjectiveId
						// unset.
						ObjectiveId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A new list replaces any earlier one, and then exactly the count from the
						// list header is read. An empty list gives an empty, flagged list.
						RewardLogList = new List<RewardLog>();
						Thrift.Protocol.TList _list46 = iprot.ReadListBegin();
						for (int _i46 = 0; _i46 < _list46.Count; ++_i46) {
							RewardLog _elem46;
							_elem46 = new RewardLog();
							_elem46.Read(iprot);
							RewardLogList.Add(_elem46);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ObjectiveRewardLog");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// An id that is flagged but null is not written, unless forceIsSet is true.
			if (ObjectiveId != null && __isset.objectiveId || forceIsSet) {
				field.Name = "objectiveId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(ObjectiveId);
				oprot.WriteFieldEnd();
			}
			if (RewardLogList != null && __isset.rewardLogList || forceIsSet) {
				field.Name = "rewardLogList";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// The header gives the element type Struct and the count, which the reader relies
				// on to know when to stop.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, RewardLogList.Count));
				foreach (RewardLog _iter46 in RewardLogList) {
					_iter46.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// With only the id set to "o1", this gives "ObjectiveRewardLog(ObjectiveId: o1)". The
		/// reward list prints as List's default text.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ObjectiveRewardLog(");
			bool firstPass = true;
			if (ObjectiveId != null && __isset.objectiveId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("ObjectiveId: ");
				sb.Append(ObjectiveId);
			}
			if (RewardLogList != null && __isset.rewardLogList) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("RewardLogList: ");
				sb.Append(RewardLogList);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
