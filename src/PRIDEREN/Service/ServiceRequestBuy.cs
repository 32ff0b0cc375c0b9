/*
 * Carries a purchase request of four fields through a Thrift protocol: item id (1, String),
 * quantity (2, I32), transaction id (3, String) and planeswalker id (4, I32). Each property setter
 * flips its own flag in __isset, and Write emits only flagged fields; the string fields must also
 * be non-null. Read dispatches on the field id and keeps a value only when its wire type matches,
 * so fields may arrive in any order and unknown ids are tolerated. ToString mirrors Write's
 * presence rules to build a comma-separated summary.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Buys a store product with in-game currency.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestBuy : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _item_id;

		private int _quantity;

		private string _transactionId;

		private int _planeswalkerId;

		/// <summary>
		/// One flag per field. They start false and are set only by the property setters, including
		/// the setter calls made during Read.
		/// </summary>
		public PRIDEREN.Service.ServiceRequestBuy.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool item_id;
			public bool quantity;
			public bool transactionId;
			public bool planeswalkerId;
		}

		public string Item_id {
			get {
				return _item_id;
			}
			set {
				__isset.item_id = true;
				_item_id = value;
			}
		}

		public int Quantity {
			get {
				return _quantity;
			}
			set {
				__isset.quantity = true;
				_quantity = value;
			}
		}

		public string TransactionId {
			get {
				return _transactionId;
			}
			set {
				__isset.transactionId = true;
				_transactionId = value;
			}
		}

		public int PlaneswalkerId {
			get {
				return _planeswalkerId;
			}
			set {
				__isset.planeswalkerId = true;
				_planeswalkerId = value;
			}
		}

		public ServiceRequestBuy() {
		}

		public void Read(Thrift.Protocol.TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true) {
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (Thrift.Protocol.TType.Stop == field.Type) {
					break;
				}
				// Dispatch is by id, not by position on the wire, and a repeated id overwrites the
				// earlier value.
				switch (field.ID) {
				case 1:
					if (field.Type == Thrift.Protocol.TType.String) {
						Item_id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.I32) {
						Quantity = iprot.ReadI32();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.String) {
						TransactionId = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.I32) {
						PlaneswalkerId = iprot.ReadI32();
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestBuy");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// Write order follows field id from 1 to 4, whatever order the setters were called in.
			if (Item_id != null && __isset.item_id || forceIsSet) {
				field.Name = "item_id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Item_id);
				oprot.WriteFieldEnd();
			}
			// Integer fields have no null to test, so the flag alone decides; a Quantity set to 0
			// is still written.
			if (__isset.quantity || forceIsSet) {
				field.Name = "quantity";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Quantity);
				oprot.WriteFieldEnd();
			}
			if (TransactionId != null && __isset.transactionId || forceIsSet) {
				field.Name = "transactionId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(TransactionId);
				oprot.WriteFieldEnd();
			}
			if (__isset.planeswalkerId || forceIsSet) {
				field.Name = "planeswalkerId";
				field.Type = Thrift.Protocol.TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(PlaneswalkerId);
				oprot.WriteFieldEnd();
			}
			// The stop marker ends the field list and is written even when no field was, giving an
			// empty struct.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestBuy(");
			// firstPass keeps the separator off the first printed field. For example, with only
			// Quantity = 2 and PlaneswalkerId = 7 set, the result is ServiceRequestBuy(Quantity:
			// 2, PlaneswalkerId: 7).
			bool firstPass = true;
			if (Item_id != null && __isset.item_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Item_id: ");
				sb.Append(Item_id);
			}
			if (__isset.quantity) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Quantity: ");
				sb.Append(Quantity);
			}
			if (TransactionId != null && __isset.transactionId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("TransactionId: ");
				sb.Append(TransactionId);
			}
			if (__isset.planeswalkerId) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("PlaneswalkerId: ");
				sb.Append(PlaneswalkerId);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
