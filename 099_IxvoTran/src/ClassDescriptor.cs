/*
 * Pairs a type with a string id and an integer version, all set only by the constructor and
 * exposed through read-only properties.
 */
using System;

class ClassDescriptor
{
	public ClassDescriptor(System.Type type, string id, int version)
	{
		classType = type;
		classId = id;
		classVersion = version;
	}

	System.Type classType;
	string classId;
	int classVersion;

	public System.Type ClassType
	{
		get {return classType;}
	}

	public string ClassId
	{
		get {return classId;}
	}

	public int ClassVersion
	{
		get {return classVersion;}
	}
}
