using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's messages.
	/// </summary>
	[System.Serializable]
	public class MessageResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<string> _messages;

		public PRIDEREN.Service.MessageResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool messages;
		}

		public List<string> Messages {
			get {
				return _messages;
			}
			set {
				__isset.messages = true;
				_messages = value;
			}
		}

		public MessageResponse() {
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
					if (field.Type == Thrift.Protocol.TType.List) {
						Messages = new List<string>();
						Thrift.Protocol.TList _list202 = iprot.ReadListBegin();
						for (int _i202 = 0; _i202 < _list202.Count; ++_i202) {
							string _elem202;
							_elem202 = iprot.ReadString();
							Messages.Add(_elem202);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("MessageResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Messages != null && __isset.messages || forceIsSet) {
				field.Name = "messages";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.String, Messages.Count));
				foreach (string _iter202 in Messages) {
					oprot.WriteString(_iter202);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("MessageResponse(");
			bool firstPass = true;
			if (Messages != null && __isset.messages) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Messages: ");
				sb.Append(Messages);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
