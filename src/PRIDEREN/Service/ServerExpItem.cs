/*
 * Holds the experience that one source produced: a string id and a list of ServerExpSourceItem
 * entries, each of which wraps one ServerExpSourceData. Read walks the incoming Thrift fields
 * until the stop marker, fills the properties by field ID, and calls each list element's own Read.
 * Write emits only the fields whose isset flag is on and whose value is non-null, then hands each
 * element to its own Write. The property setters are the only place the flags turn on, so Read,
 * Write and ToString all agree on which fields count as present.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// Experience gained from one source.
	/// </summary>
	[System.Serializable]
	public class ServerExpItem : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private string _source_id;

		private List<ServerExpSourceItem> _sources;

		/// <summary>
		/// All presence flags start false because Isset is a struct. Only the setters raise them,
		/// so assigning null still sets the flag.
		/// </summary>
		public PRIDEREN.Service.ServerExpItem.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool source_id;
			public bool sources;
		}

		public string Source_id {
			get {
				return _source_id;
			}
			set {
				__isset.source_id = true;
				_source_id = value;
			}
		}

		public List<ServerExpSourceItem> Sources {
			get {
				return _sources;
			}
			set {
				__isset.sources = true;
				_sources = value;
			}
		}

		public ServerExpItem() {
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
						Source_id = iprot.ReadString();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list is made each time field 2 arrives, so a repeated field
						// replaces the earlier elements rather than adding to them. The loop runs
						// exactly the count in the list header, so a header of 2 reads two
						// elements.
						Sources = new List<ServerExpSourceItem>();
						Thrift.Protocol.TList _list90 = iprot.ReadListBegin();
						for (int _i90 = 0; _i90 < _list90.Count; ++_i90) {
							ServerExpSourceItem _elem90;
							_elem90 = new ServerExpSourceItem();
							_elem90.Read(iprot);
							Sources.Add(_elem90);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServerExpItem");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// With forceIsSet the field is written whatever its flag says. Otherwise both the flag
			// and a non-null value are needed.
			if (Source_id != null && __isset.source_id || forceIsSet) {
				field.Name = "source_id";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(Source_id);
				oprot.WriteFieldEnd();
			}
			if (Sources != null && __isset.sources || forceIsSet) {
				field.Name = "sources";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				// The header carries element type Struct and Sources.Count, which Read uses as its
				// loop bound. Each element is written with its own flags, because forceIsSet is
				// not passed down.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Sources.Count));
				foreach (ServerExpSourceItem _iter90 in Sources) {
					_iter90.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServerExpItem(");
			bool firstPass = true;
			if (Source_id != null && __isset.source_id) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Source_id: ");
				sb.Append(Source_id);
			}
			if (Sources != null && __isset.sources) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Sources: ");
				// Appending the list uses List's own ToString, which prints its type name and not
				// the elements.
				sb.Append(Sources);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
