/*
 * Holds a type together with a string identifier and an integer version, all set once by the
 * constructor and exposed through read-only properties.
 */
using System;

namespace IxvoTran.Diagramming.Wpf
{
	internal class ClassDescriptor
	{
		private Type _classType;
		private string _classId;
		private int _classVersion;

		public ClassDescriptor(Type classType, string classId, int classVersion)
		{
			_classType = classType;
			_classId = classId;
			_classVersion = classVersion;
		}

		public Type ClassType
		{
			get { return _classType; }
		}

		public string ClassId
		{
			get { return _classId;}
		}

		public int ClassVersion
		{
			get { return _classVersion; }
		}
	}

}
