using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's state after a gift is claimed.
	/// </summary>
	[System.Serializable]
	public class GiftResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private MagicContext _context;

		public PRIDEREN.Service.GiftResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool context;
		}

		public MagicContext Context {
			get {
				return _context;
			}
			set {
				__isset.context = true;
				_context = value;
			}
		}

		public GiftResponse() {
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
						Context = new MagicContext();
						Context.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("GiftResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Context != null && __isset.context || forceIsSet) {
				field.Name = "context";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Context.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("GiftResponse(");
			bool firstPass = true;
			if (Context != null && __isset.context) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Context: ");
				sb.Append(Context);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
