using System;

namespace IxvoTran.Charting
{
	/// <summary>
	/// Represents a type and the types of its ancestors.
	/// </summary>
	/// <remarks>
	/// This class facilitates processing of serialized objects.
	/// </remarks>
	internal class ClassDescriptor
	{
		/// <summary>
		/// These three fields are set only in the constructor and never change afterwards.
		/// </summary>
		private Type _classType;
		private string _classId;
		private int _classVersion;

		/// <summary>
		/// Initializes a new instance of the ClassDescriptor class.
		/// </summary>
		public ClassDescriptor(Type classType, string classId, int classVersion)
		{
			// Arguments are stored as given without checks, so a null type or identifier passes
			// through to the getters unchanged.
			_classType = classType;
			_classId = classId;
			_classVersion = classVersion;
		}

		/// <summary>
		/// Gets the type represented by the class descriptor.
		/// </summary>
		public Type ClassType
		{
			get { return _classType; }
		}

		/// <summary>
		/// Gets the identifier associated with the class type.
		/// </summary>
		public string ClassId
		{
			get { return _classId; }
		}

		/// <summary>
		/// Gets the serialization version associated with the class type.
		/// </summary>
		public int ClassVersion
		{
			get { return _classVersion; }
		}
	}
}
