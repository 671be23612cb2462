/*
 * Declares an attribute whose string argument is accepted and discarded, and a small record that
 * pairs a Type with a string id and an integer version, all fixed in the constructor and exposed
 * through getters only.
 */
using System;

namespace A
{
	class AssemblyInfoAttribute : Attribute
	{
		public AssemblyInfoAttribute(string str)
		{
		}
	}
}

namespace A
{
	class ClassInfo
	{
		public ClassInfo(Type classType, string classId, int classVersion)
		{
			this.classType = classType;
			this.classId = classId;
			this.classVersion = classVersion;
		}

		public Type ClassType
		{
			get 
			{
				return this.classType;
			}
		}

		public string ClassId
		{
			get 
			{
				return this.classId;
			}
		}

		public int ClassVersion
		{
			get 
			{
				return this.classVersion;
			}
		}

		Type classType;
		string classId;
		int classVersion;
	}
}
