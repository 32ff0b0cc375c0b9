/*
 * Holds one achievement's id, progress and completion flag as a Thrift struct, and records in the
 * __isset flags which fields were assigned. Each property setter raises its flag. Read fills
 * fields by field id and wire type. Write emits only flagged fields unless forceIsSet is passed.
 * ToString lists the same flagged fields, so an object whose flags are all false serializes to
 * just a stop marker and prints "AchievementInfo()".
 */
#pragma warning disable 1591

namespace PRIDEREN.Data
{
	[System.Serializable]
	public class AchievementInfo : Thrift.Protocol.TBase
	{
		private string _achievementId;
		private double _progress;
		private bool _completed;

		public AchievementInfo() {
		}

		/// <summary>
		/// Assign through these properties, not the backing fields: writing _achievementId directly
		/// leaves its flag false, so Write and ToString would silently omit the value.
		/// </summary>
		public string AchievementId
		{
			get
			{
				return _achievementId;
			}
			set
			{
				__isset.achievementId = true;
				this._achievementId = value;
			}
		}

		public double Progress
		{
			get
			{
				return _progress;
			}
			set
			{
				__isset.progress = true;
				this._progress = value;
			}
		}

		public bool Completed
		{
			get
			{
				return _completed;
			}
			set
			{
				__isset.completed = true;
				this._completed = value;
			}
		}


		/// <summary>
		/// The flags are public and default to false. Clearing one drops that field from Write and
		/// ToString without touching the stored value.
		/// </summary>
		public Isset __isset;
		[System.Serializable]
		public struct Isset {
			public bool achievementId;
			public bool progress;
			public bool completed;
		}

		/// <summary>
		/// Loops until a Stop field. An id of 1 to 3 with the matching type goes through the setter
		/// and raises its flag. A mismatched type or unknown id is skipped, so extra fields still
		/// parse. Fields absent from the input keep their previous values and flags when an
		/// instance is reused.
		/// </summary>
		public void Read (Thrift.Protocol.TProtocol iprot)
		{
			iprot.ReadStructBegin();
			while (true)
			{
				Thrift.Protocol.TField field = iprot.ReadFieldBegin();
				if (field.Type == Thrift.Protocol.TType.Stop) { 
					break;
				}
				switch (field.ID)
				{
					case 1:
						if (field.Type == Thrift.Protocol.TType.String) {
							AchievementId = iprot.ReadString();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 2:
						if (field.Type == Thrift.Protocol.TType.Double) {
							Progress = iprot.ReadDouble();
						} else { 
							Thrift.Protocol.TProtocolUtil.Skip(iprot, field.Type);
						}
						break;
					case 3:
						if (field.Type == Thrift.Protocol.TType.Bool) {
							Completed = iprot.ReadBool();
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

		/// <summary>
		/// forceIsSet writes every field regardless of flags; a null AchievementId is still
		/// left out.
		/// </summary>
		public void Write(Thrift.Protocol.TProtocol oprot, bool forceIsSet = false) {
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("AchievementInfo");
			oprot.WriteStructBegin(struc);
			// One TField instance is reused; its name, type and id are overwritten before each
			// WriteFieldBegin.
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The null check applies to both the isset flag and forceIsSet.
			if (AchievementId != null && (__isset.achievementId || forceIsSet))
			{
				field.Name = "achievementId";
				field.Type = Thrift.Protocol.TType.String;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				oprot.WriteString(AchievementId);
				oprot.WriteFieldEnd();
			}
			if (__isset.progress || forceIsSet)
			{
				field.Name = "progress";
				field.Type = Thrift.Protocol.TType.Double;
				field.ID = 2;
				oprot.WriteFieldBegin(field);
				oprot.WriteDouble(Progress);
				oprot.WriteFieldEnd();
			}
			if (__isset.completed || forceIsSet)
			{
				field.Name = "completed";
				field.Type = Thrift.Protocol.TType.Bool;
				field.ID = 3;
				oprot.WriteFieldBegin(field);
				oprot.WriteBool(Completed);
				oprot.WriteFieldEnd();
			}
			// This stop marker is what ends Read's loop.
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// Prints only flagged fields. For example, with only Completed = true set, the result is
		/// "AchievementInfo(Completed: True)".
		/// </summary>
		public override string ToString() {
			System.Text.StringBuilder __sb = new System.Text.StringBuilder("AchievementInfo(");
			// __first puts ", " between entries but never before the first one.
			bool __first = true;
			if (AchievementId != null && __isset.achievementId) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("AchievementId: ");
				__sb.Append(AchievementId);
			}
			if (__isset.progress) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Progress: ");
				__sb.Append(Progress);
			}
			if (__isset.completed) {
				if(!__first) { __sb.Append(", "); }
				__first = false;
				__sb.Append("Completed: ");
				__sb.Append(Completed);
			}
			__sb.Append(")");
			return __sb.ToString();
		}

	}

}
