using System;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Carries the id of a saved class that the schedule doesn't know; a handler creates the
	/// instance and sets <see cref="Item"/>.
	/// </summary>
	public class InstantiateItemEventArgs<T> : EventArgs
	{
		protected internal InstantiateItemEventArgs(string classId)
		{
			ClassId = classId;
		}

		public string ClassId { get; private set; }

		public T Item { get; set; }
	}
}
