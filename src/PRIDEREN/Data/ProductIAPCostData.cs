using System;
using Thrift;
using Thrift.Collections;
using Thrift.Protocol;
using Thrift.Transport;

namespace PRIDEREN.Data
{
	//IAP 팩의 단가(점수별) 정보
	#if !UNITY_WEBGL
	[Serializable]
	#endif
	public class ProductIAPCostData : TBase, IComponent, ICloneable {
		private string _id;
		private string _sku;
		private double _revenue;
		private int _bonus;
		private int _reward;

		public Isset __isset;
		#if !UNITY_WEBGL
		[Serializable]
		#endif
		public struct Isset {
			public bool id;
			public bool sku;
			public bool revenue;
			public bool bonus;
			public bool reward;
		}

		public ProductIAPCostData() {
		}

		public string Id {
			get {
				return _id;
			}
			set {
				__isset.id = true;
				this._id = value;
			}
		}

		//IAP sku : 스토어에 등록된 아이템의 코드/id
		//Android: Products ID
		//iOS: Product ID.
		public string Sku {
			get {
				return _sku;
			}
			set {
				__isset.sku = true;
				this._sku = value;
			}
		}

		//과금 단가(USD)
		public double Revenue {
			get {
				return _revenue;
			}
			set {
				__isset.revenue = true;
				this._revenue = value;
			}
		}

		public int Bonus {
			get {
				return _bonus;
			}
			set {
				__isset.bonus = true;
				this._bonus = value;
			}
		}

		public int Reward {
			get {
				return _reward;
			}
			set {
				__isset.reward = true;
				this._reward = value;
			}
		}

		#if !UNITY_WEBGL
		public void Read (TProtocol iprot) {
			iprot.ReadStructBegin();
			while (true)
			{
				TField field = iprot.ReadFieldBegin();
				if (field.Type == TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
				case 1:
					if (field.Type == TType.String) {
						Id = iprot.ReadString();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == TType.String) {
						Sku = iprot.ReadString();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == TType.Double) {
						Revenue = iprot.ReadDouble();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == TType.I32) {
						Bonus = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					if (field.Type == TType.I32) {
						Reward = iprot.ReadI32();
					} else { 
						TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				default: 
					TProtocolUtil.Skip(iprot, field.Type);
					break;
				}
				iprot.ReadFieldEnd();
			}
			iprot.ReadStructEnd();
		}
		#endif

		public void Write(TProtocol oprot, bool forceIsSet = false) {
			TStruct struc = new TStruct("ProductIAPCostData");
			oprot.WriteStructBegin(struc);
			TField field = new TField();
			if (Id != null && __isset.id || forceIsSet) {
				field.Name = "id";
				field.Type = TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Id);
				oprot.WriteFieldEnd();
			}
			if (Sku != null && __isset.sku || forceIsSet) {
				field.Name = "sku";
				field.Type = TType.String;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Sku);
				oprot.WriteFieldEnd();
			}
			if (__isset.revenue || forceIsSet) {
				field.Name = "revenue";
				field.Type = TType.Double;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteDouble(Revenue);
				oprot.WriteFieldEnd();
			}
			if (__isset.bonus || forceIsSet) {
				field.Name = "bonus";
				field.Type = TType.I32;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Bonus);
				oprot.WriteFieldEnd();
			}
			if (__isset.reward || forceIsSet) {
				field.Name = "reward";
				field.Type = TType.I32;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				oprot.WriteI32(Reward);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("ProductIAPCostData(");
			bool __first = true;
			if (Id != null && __isset.id) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Id: ");
				__sb.Append(Id);
			}
			if (Sku != null && __isset.sku) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Sku: ");
				__sb.Append(Sku);
			}
			if (__isset.revenue) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Revenue: ");
				__sb.Append(Revenue);
			}
			if (__isset.bonus) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Bonus: ");
				__sb.Append(Bonus);
			}
			if (__isset.reward) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Reward: ");
				__sb.Append(Reward);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

		public static ProductIAPCostData GetCopy ( ProductIAPCostData source )
		{
			ProductIAPCostData retVal = new ProductIAPCostData ();
			retVal.Id = System.Guid.NewGuid().ToString(); //must be unique id
			CopyTo (source, retVal);
			return retVal;
		}

		public static ProductIAPCostData CopyTo ( ProductIAPCostData source, ProductIAPCostData target )
		{
			target.Sku = source.Sku;
			target.Revenue = source.Revenue;
			target.Bonus = source.Bonus;
			target.Reward = source.Reward;

			return target;
		}

		public object Clone() {
			return this.MemberwiseClone();
		}
	}
}
