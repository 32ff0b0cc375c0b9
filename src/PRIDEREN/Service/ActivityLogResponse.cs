/*
 * Carries the activity log answer as six optional fields, five lists of structs and one struct,
 * and moves it over a Thrift protocol. Read builds each list by reading its length and then that
 * many elements, and each element fills itself through its own Read. Write mirrors this, writing a
 * list header with the element count. Every field has an isset flag that only its setter raises.
 * Write and ToString include a field only when that flag is on and its value is not null, unless
 * forceIsSet is passed.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The entries of the player's activity log and the data they show.
	/// </summary>
	[System.Serializable]
	public class ActivityLogResponse : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private List<PRIDEREN.Data.Entity> _entries;

		private List<PRIDEREN.Data.ActivityLogEntryData> _entriesData;

		private List<PRIDEREN.Data.ActivityLogMessageData> _messages;

		private List<PRIDEREN.Data.ActivityLogResultData> _results;

		private PRIDEREN.Data.ActivityLogCustomPackData _pack;

		private List<ActivityLogDateData> _dates;

		/// <summary>
		/// All flags start false. Assigning null through a setter still raises the flag, yet Write
		/// and ToString skip that field because of the null check.
		/// </summary>
		public PRIDEREN.Service.ActivityLogResponse.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool entries;
			public bool entriesData;
			public bool messages;
			public bool results;
			public bool pack;
			public bool dates;
		}

		public List<PRIDEREN.Data.Entity> Entries {
			get {
				return _entries;
			}
			set {
				__isset.entries = true;
				_entries = value;
			}
		}

		public List<PRIDEREN.Data.ActivityLogEntryData> EntriesData {
			get {
				return _entriesData;
			}
			set {
				__isset.entriesData = true;
				_entriesData = value;
			}
		}

		public List<PRIDEREN.Data.ActivityLogMessageData> Messages {
			get {
				return _messages;
			}
			set {
				__isset.messages = true;
				_messages = value;
			}
		}

		public List<PRIDEREN.Data.ActivityLogResultData> Results {
			get {
				return _results;
			}
			set {
				__isset.results = true;
				_results = value;
			}
		}

		public PRIDEREN.Data.ActivityLogCustomPackData Pack {
			get {
				return _pack;
			}
			set {
				__isset.pack = true;
				_pack = value;
			}
		}

		public List<ActivityLogDateData> Dates {
			get {
				return _dates;
			}
			set {
				__isset.dates = true;
				_dates = value;
			}
		}

		public ActivityLogResponse() {
		}

		/// <summary>
		/// The loop ends at the field stop marker. Field IDs 1 to 6 map to the properties in
		/// declaration order; any other ID is skipped along with its payload, and reading continues
		/// with the next field.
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
					// The wire type must match before anything is read. A mismatch skips the whole
					// value and leaves Entries and its flag unchanged.
					if (field.Type == Thrift.Protocol.TType.List) {
						// A fresh list replaces any earlier one, so reading into a reused instance
						// does not append to old entries.
						Entries = new List<PRIDEREN.Data.Entity>();
						Thrift.Protocol.TList _list212 = iprot.ReadListBegin();
						// The count comes from the list header; for example, a header of 3 reads
						// exactly three Entity structs in stream order. A count of 0 leaves an
						// empty list with its flag set.
						for (int _i212 = 0; _i212 < _list212.Count; ++_i212) {
							PRIDEREN.Data.Entity _elem212;
							_elem212 = new PRIDEREN.Data.Entity();
							_elem212.Read(iprot);
							Entries.Add(_elem212);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 2:
					if (field.Type == Thrift.Protocol.TType.List) {
						EntriesData = new List<PRIDEREN.Data.ActivityLogEntryData>();
						Thrift.Protocol.TList _list214 = iprot.ReadListBegin();
						for (int _i214 = 0; _i214 < _list214.Count; ++_i214) {
							PRIDEREN.Data.ActivityLogEntryData _elem214;
							_elem214 = new PRIDEREN.Data.ActivityLogEntryData();
							_elem214.Read(iprot);
							EntriesData.Add(_elem214);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 3:
					if (field.Type == Thrift.Protocol.TType.List) {
						Messages = new List<PRIDEREN.Data.ActivityLogMessageData>();
						Thrift.Protocol.TList _list216 = iprot.ReadListBegin();
						for (int _i216 = 0; _i216 < _list216.Count; ++_i216) {
							PRIDEREN.Data.ActivityLogMessageData _elem216;
							_elem216 = new PRIDEREN.Data.ActivityLogMessageData();
							_elem216.Read(iprot);
							Messages.Add(_elem216);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 4:
					if (field.Type == Thrift.Protocol.TType.List) {
						Results = new List<PRIDEREN.Data.ActivityLogResultData>();
						Thrift.Protocol.TList _list218 = iprot.ReadListBegin();
						for (int _i218 = 0; _i218 < _list218.Count; ++_i218) {
							PRIDEREN.Data.ActivityLogResultData _elem218;
							_elem218 = new PRIDEREN.Data.ActivityLogResultData();
							_elem218.Read(iprot);
							Results.Add(_elem218);
						}
						iprot.ReadListEnd();
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 5:
					// Pack is a single struct rather than a list, so the expected wire type here
					// is Struct and there is no list header.
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Pack = new PRIDEREN.Data.ActivityLogCustomPackData();
						Pack.Read(iprot);
					} else {
						Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
					}
					break;
				case 6:
					if (field.Type == Thrift.Protocol.TType.List) {
						Dates = new List<ActivityLogDateData>();
						Thrift.Protocol.TList _list221 = iprot.ReadListBegin();
						for (int _i221 = 0; _i221 < _list221.Count; ++_i221) {
							ActivityLogDateData _elem221;
							_elem221 = new ActivityLogDateData();
							// Each date reads up to its own stop marker, which leaves the stream
							// positioned at the next element or the list end.
							_elem221.Read(iprot);
							Dates.Add(_elem221);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ActivityLogResponse");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// && binds before ||. With forceIsSet the block runs whatever the flag; without it,
			// both the flag and a non-null list are needed.
			if (Entries != null && __isset.entries || forceIsSet) {
				field.Name = "entries";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				// The header records Struct as the element type and the current Count. The list
				// must not change between this header and the loop, or the count will not match
				// the elements written.
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Entries.Count));
				foreach (PRIDEREN.Data.Entity _iter212 in Entries) {
					_iter212.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (EntriesData != null && __isset.entriesData || forceIsSet) {
				field.Name = "entriesData";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, EntriesData.Count));
				foreach (PRIDEREN.Data.ActivityLogEntryData _iter214 in EntriesData) {
					_iter214.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (Messages != null && __isset.messages || forceIsSet) {
				field.Name = "messages";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Messages.Count));
				foreach (PRIDEREN.Data.ActivityLogMessageData _iter216 in Messages) {
					_iter216.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (Results != null && __isset.results || forceIsSet) {
				field.Name = "results";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 4;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Results.Count));
				foreach (PRIDEREN.Data.ActivityLogResultData _iter218 in Results) {
					_iter218.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			if (Pack != null && __isset.pack || forceIsSet) {
				field.Name = "pack";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 5;
				oprot.WriteFieldBegin(field);
				// Pack writes its own fields and stop marker directly inside this field, with no
				// list header.
				Pack.Write(oprot);
				oprot.WriteFieldEnd();
			}
			if (Dates != null && __isset.dates || forceIsSet) {
				field.Name = "dates";
				field.Type = Thrift.Protocol.TType.List;
				field.ID = 6;
				oprot.WriteFieldBegin(field);
				oprot.WriteListBegin(new Thrift.Protocol.TList(Thrift.Protocol.TType.Struct, Dates.Count));
				foreach (ActivityLogDateData _iter221 in Dates) {
					_iter221.Write(oprot);
				}
				oprot.WriteListEnd();
				oprot.WriteFieldEnd();
			}
			// Fields go out in ID order, 1 to 6, and the stop marker closes the struct. Read does
			// not depend on that order because it dispatches on ID.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// firstPass puts ", " before every included field except the first. For example, with only
		/// Messages and Dates set the text is "ActivityLogResponse(Messages: ..., Dates: ...)".
		/// Lists and Pack are appended through their own ToString, not item by item.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ActivityLogResponse(");
			bool firstPass = true;
			if (Entries != null && __isset.entries) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Entries: ");
				sb.Append(Entries);
			}
			if (EntriesData != null && __isset.entriesData) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("EntriesData: ");
				sb.Append(EntriesData);
			}
			if (Messages != null && __isset.messages) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Messages: ");
				sb.Append(Messages);
			}
			if (Results != null && __isset.results) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Results: ");
				sb.Append(Results);
			}
			if (Pack != null && __isset.pack) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Pack: ");
				sb.Append(Pack);
			}
			if (Dates != null && __isset.dates) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Dates: ");
				sb.Append(Dates);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
