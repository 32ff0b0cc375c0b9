/*
 * Wraps one nested TutorialInfo struct as Thrift field 1. The setter flags it present. Read builds
 * a fresh TutorialInfo and lets it read itself from the same protocol, and Write hands the
 * protocol to its Write in the same way.
 */
using System.Collections.Generic;

namespace PRIDEREN.Service {
	/// <summary>
	/// The player's tutorial progress.
	/// </summary>
	[System.Serializable]
	public class ServiceRequestTutorial : Thrift.Protocol.TBase, Thrift.Protocol.TAbstractBase {
		private PRIDEREN.Data.TutorialInfo _tutorial;

		public PRIDEREN.Service.ServiceRequestTutorial.Isset __isset;

		[System.Serializable]
		public struct Isset {
			public bool tutorial;
		}

		public PRIDEREN.Data.TutorialInfo Tutorial {
			get {
				return _tutorial;
			}
			set {
				__isset.tutorial = true;
				_tutorial = value;
			}
		}

		public ServiceRequestTutorial() {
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
					// A new instance is assigned before reading, so a reused request never mixes
					// old and new tutorial values. The nested Read is left to consume the struct
					// body before ReadFieldEnd is called.
					if (field.Type == Thrift.Protocol.TType.Struct) {
						Tutorial = new PRIDEREN.Data.TutorialInfo();
						Tutorial.Read(iprot);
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
			Thrift.Protocol.TStruct struc = new Thrift.Protocol.TStruct("ServiceRequestTutorial");
			oprot.WriteStructBegin(struc);
			Thrift.Protocol.TField field = new Thrift.Protocol.TField();
			// The nested Write receives only the protocol, so forceIsSet does not carry into it.
			if (Tutorial != null && __isset.tutorial || forceIsSet) {
				field.Name = "tutorial";
				field.Type = Thrift.Protocol.TType.Struct;
				field.ID = 1;
				oprot.WriteFieldBegin(field);
				Tutorial.Write(oprot);
				oprot.WriteFieldEnd();
			}
			oprot.WriteFieldStop();
			oprot.WriteStructEnd();
		}

		/// <summary>
		/// The nested value is appended through its own ToString.
		/// </summary>
		public override string ToString() {
			var sb = new System.Text.StringBuilder("ServiceRequestTutorial(");
			bool firstPass = true;
			if (Tutorial != null && __isset.tutorial) {
				if (!firstPass) {
					sb.Append(", ");
				}
				firstPass = false;
				sb.Append("Tutorial: ");
				sb.Append(Tutorial);
			}
			sb.Append(")");
			return sb.ToString();
		}
	}
}
