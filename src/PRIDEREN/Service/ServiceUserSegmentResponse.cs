/*
 * Wraps a list of PlayerSegmentTagData records as the single optional field of a Thrift struct.
 * Read rebuilds the list element by element, letting each record parse itself. Write frames the
 * list with a struct-typed header and passes each element to that element's own Write. Write and
 * ToString include the field only when it is non-null and was assigned.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The segments the player belongs to.
	/// </summary>
	[System.Serializable]
	public class ServiceUserSegmentResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<PRIDEREN.Data.PlayerSegmentTagData> _segments;

		public PRIDEREN.Service.ServiceUserSegmentResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool segments;
		}

		public List<PRIDEREN.Data.PlayerSegmentTagData> Segments {
			get {
				return _segments;
			}
			set {
				__isset.segments = true;
				_segments = value;
			}
		}

		public ServiceUserSegmentResponse() {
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
						// A new list replaces any earlier one, and the header's count decides how
						// many records are parsed, so a count of 0 gives an empty but flagged
						// list.
						Segments = new List<PRIDEREN.Data.PlayerSegmentTagData>();
						Thrift.Protocol.TList _list196 = iprot.ReadListBegin();
						for (int _i196 = 0; _i196 < _list196.Count; ++_i196) {
							PRIDEREN.Data.PlayerSegmentTagData _elem196;
							// Each element gets its own fresh instance, which reads exactly one
							// nested struct up to its stop marker.
							_elem196 = new PRIDEREN.Data.PlayerSegmentTagData();
							_elem196.Read(iprot);
							Segments.Add(_elem196);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceUserSegmentResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			if (Segments != null && __isset.segments || forceIsSet) {
				field.Name = "segments";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header declares Struct elements and the current Count, and elements are
				// written in list order.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Segments.Count));
				foreach (PRIDEREN.Data.PlayerSegmentTagData _iter196 in Segments) {
					_iter196.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceUserSegmentResponse(");
			bool firstPass = true;
			if (Segments != null && __isset.segments) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Segments: ");
				// Append prints the list's type name, not each segment.
				sb.Append(Segments);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
