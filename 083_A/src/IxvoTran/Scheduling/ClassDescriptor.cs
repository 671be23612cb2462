using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Provides information about persisted class.
	/// </summary>
	/// <remarks>
	/// <para>
	/// Each object persisted in a database has been stored
	/// with information about the class it belongs. This
	/// information includes: class type, class id and class 
	/// version.
	/// </para>
	/// </remarks>
    internal class ClassDescriptor {
		/// <summary>
		/// Immutable record of how a persisted object was stored: its type, id string and version
		/// number.
		/// </summary>
		private Type _classType;
		private string _classId;
		private int _classVersion;

		/// <summary>
		/// All three values are fixed here; no member changes them afterwards, so one descriptor
		/// can be shared between readers.
		/// </summary>
		public ClassDescriptor (Type classType, string classId, int classVersion) {
			_classType = classType;
			_classId = classId;
			_classVersion = classVersion;
		}

		/// <summary>
		/// Gets type of the class of persisted object.
		/// </summary>
		/// <remarks>
		/// In classic scheduling applications this property
		/// always returns Resource type or some of its 
		/// descendants. If your application uses resource
		/// categories, this property my return a type
		/// different from Resource.
		/// </remarks>
		public Type ClassType {
			get { return _classType; }
		}

		/// <summary>
		/// Gets the id of persisted instance.
		/// </summary>
		public string ClassId {
			get { return _classId; }
		}

		/// <summary>
		/// Gets the version of persisted instance.
		/// </summary>
		public int ClassVersion {
			get { return _classVersion; }
		}

	}
}
