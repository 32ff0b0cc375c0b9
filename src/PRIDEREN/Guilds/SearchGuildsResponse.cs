/*
 * Carries the guilds a search found, as a Thrift struct whose only field, id 1, is a list of Guild
 * structs. The Guilds setter flags the field in __isset. Read rebuilds the list from the wire.
 * Write and ToString include the list only when it is flagged and non-null, and Write also
 * includes it when forced.
 */
using System.Collections.Generic;

namespace PRIDEREN.Guilds {
	/// <summary>
	/// Guilds found.
	/// </summary>
	[System.Serializable]
	public class SearchGuildsResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<PRIDEREN.Guilds.Guild> _guilds;

		public PRIDEREN.Guilds.SearchGuildsResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool guilds;
		}

		public List<PRIDEREN.Guilds.Guild> Guilds {
			get {
				return _guilds;
			}
			set {
				__isset.guilds = true;
				_guilds = value;
			}
		}

		public SearchGuildsResponse() {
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
						// A fresh list replaces any earlier one, so a repeated field 1 keeps only
						// the last list read; each element is a new Guild that reads itself from
						// the protocol.
						Guilds = new List<PRIDEREN.Guilds.Guild>();
						Thrift.Protocol.TList _list253 = iprot.ReadListBegin();
						for (int _i253 = 0; _i253 < _list253.Count; ++_i253) {
							PRIDEREN.Guilds.Guild _elem253;
							_elem253 = new PRIDEREN.Guilds.Guild();
							_elem253.Read(iprot);
							Guilds.Add(_elem253);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("SearchGuildsResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Guilds != null && __isset.guilds || forceIsSet) {
				field.Name = "guilds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The list header carries the element type and Guilds.Count, so a reader knows how
				// many Guild structs follow; an empty list writes a header with count 0 and no
				// elements.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Guilds.Count));
				foreach (PRIDEREN.Guilds.Guild _iter253 in Guilds) {
					_iter253.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("SearchGuildsResponse(");
			bool firstPass = true;
			if (Guilds != null && __isset.guilds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Guilds: ");
				// Appends the List object itself, whose ToString is its type name, not the guilds
				// it holds.
				sb.Append(Guilds);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
