using System;
using IxvoTran.Scheduling;

namespace Converters
{
	/// <summary>
	/// A class registered with <see cref="Schedule.RegisterItemClass"/> or
	/// <see cref="Schedule.RegisterResourceClass"/>: its type, the id written into saved
	/// schedules and the version of its saved form.
	/// </summary>
	internal sealed class ClassEntry
	{
		internal ClassEntry(Type classType, string classId, int classVersion)
		{
			ClassType = classType;
			ClassId = classId;
			ClassVersion = classVersion;
		}

		internal Type ClassType { get; private set; }

		internal string ClassId { get; private set; }

		internal int ClassVersion { get; private set; }
	}
}
