/*
 * Carries a context, a list of mastered card IDs and a list of experience entries across a Thrift
 * protocol, using field IDs 1 to 3. Property setters raise matching __isset flags, and Write sends
 * only flagged, non-null fields. Read restores them through the same setters, handing the context
 * and each experience entry to its own Read. Because Read sets flags as it goes, a round trip
 * preserves which fields were present.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's state after an event encounter.
	/// </summary>
	[System.Serializable]
	public class ServiceResponseEndBattle : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private MagicContext _context;

		private List<int> _masteredCardIds;

		private List<ServerExpItem> _xpChanges;

		/// <summary>
		/// Flags are raised by setters only. Assigning null to a property leaves its flag raised,
		/// and Write then skips the field through its null check.
		/// </summary>
		public PRIDEREN.Service.ServiceResponseEndBattle.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool context;
			public bool masteredCardIds;
			public bool xpChanges;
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

		public List<int> MasteredCardIds {
			get {
				return _masteredCardIds;
			}
			set {
				__isset.masteredCardIds = true;
				_masteredCardIds = value;
			}
		}

		public List<ServerExpItem> XpChanges {
			get {
				return _xpChanges;
			}
			set {
				__isset.xpChanges = true;
				_xpChanges = value;
			}
		}

		public ServiceResponseEndBattle() {
		}

		/// <summary>
		/// Reads until Stop, matching each field by ID and wire type. A wrong type or unknown ID is
		/// skipped, and fields missing from the stream keep their prior values.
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
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Context = new MagicContext();
						Context.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Each ID is read as a 32-bit integer and appended in stream order; a
						// count of 0 still leaves an empty, flagged list.
						MasteredCardIds = new List<int>();
						Thrift.Protocol.TList _list105 = iprot.ReadListBegin();
						for (int _i105 = 0; _i105 < _list105.Count; ++_i105) {
							int _elem105;
							_elem105 = iprot.ReadI32();
							MasteredCardIds.Add(_elem105);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						// Every entry is built fresh and decoded by ServerExpItem.Read, which must
						// consume exactly its own struct so the next entry starts in the right
						// place.
						XpChanges = new List<ServerExpItem>();
						Thrift.Protocol.TList _list107 = iprot.ReadListBegin();
						for (int _i107 = 0; _i107 < _list107.Count; ++_i107) {
							ServerExpItem _elem107;
							_elem107 = new ServerExpItem();
							_elem107.Read(iprot);
							XpChanges.Add(_elem107);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceResponseEndBattle");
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
			// Evaluates as (list non-null and flagged) or forceIsSet. Example: MasteredCardIds [7,
			// 9] gives an I32 list header with count 2, then 7 and 9.
			if (MasteredCardIds != null && __isset.masteredCardIds || forceIsSet) {
				field.Name = "masteredCardIds";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.I32, MasteredCardIds.Count));
				foreach (int _iter105 in MasteredCardIds) {
					oprot.WriteI32(_iter105);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (XpChanges != null && __isset.xpChanges || forceIsSet) {
				field.Name = "xpChanges";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				// The element type Struct and the count go first, so the reader knows how many
				// nested ServerExpItem structs follow.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, XpChanges.Count));
				foreach (ServerExpItem _iter107 in XpChanges) {
					_iter107.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// The Stop marker ends the field loop that Read runs, so it must follow every field.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceResponseEndBattle(");
			bool firstPass = true;
			if (Context != null && __isset.context) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Context: ");
				sb.Append(Context);
			}
			if (MasteredCardIds != null && __isset.masteredCardIds) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("MasteredCardIds: ");
				sb.Append(MasteredCardIds);
			}
			if (XpChanges != null && __isset.xpChanges) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("XpChanges: ");
				sb.Append(XpChanges);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
