using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries the id of a saved resource class that the schedule doesn't know; a handler creates
	/// the instance and sets <see cref="Resource"/>.
	/// </summary>
	public class InstantiateResourceEventArgs : EventArgs
	{
		internal InstantiateResourceEventArgs(string classId)
		{
			ClassId = classId;
		}

		public string ClassId { get; private set; }

		public Resource Resource { get; set; }
	}
}
