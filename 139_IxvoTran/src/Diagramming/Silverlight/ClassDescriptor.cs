using System;

namespace IxvoTran.Diagramming.Silverlight
{
	/// <summary>
	/// Describes a persisted class by its type, identifier and version.
	/// </summary>
	internal class ClassDescriptor {
		private Type _classType;
		private string _classId;
		private int _classVersion;

		/// <summary>
		/// Identifier and version are stored as given; nothing is validated here.
		/// </summary>
		public ClassDescriptor(Type classType, string classId, int classVersion) {
			_classType = classType;
			_classId = classId;
			_classVersion = classVersion;
		}

		public Type ClassType {
			get { return _classType; }
		}

		public string ClassId {
			get { return _classId; }
		}

		public int ClassVersion {
			get { return _classVersion; }
		}
	}
}
