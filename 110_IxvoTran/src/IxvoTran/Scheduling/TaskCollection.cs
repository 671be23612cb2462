using System.Collections.ObjectModel;
using System.Diagnostics;

namespace IxvoTran.Scheduling
{
	/// <summary>
	/// Represents an observable collection of Task objects.
	/// </summary>
	[DebuggerDisplay("Count = {Count}")]
    public sealed class TaskCollection : ObservableCollection<Task>
    {
        #region Constructors
        /// <summary>
        /// Initializes a new instance of the TaskCollection class.
        /// </summary>
        public TaskCollection()
        {
        }
        #endregion

		#region Methods

		/// <summary>
		/// Determines whether this collection contains a task with given identifier.
		/// </summary>
		/// <param name="taskId">An identifier of the task to locate in this collection.</param>
		/// <returns>True if this collection contains the specified task; otherwise false.</returns>
		public bool Contains(string taskId)
		{
			// Delegates to the indexer, so a null or unmatched id yields false; the lookup walks
			// the whole list each time.
			return this[taskId] != null;
		}

		#endregion

		#region Public Accessors

		/// <summary>
		/// Gets the Task having given identifier.
		/// </summary>
		/// <param name="id">An identifier of the Task to look for.</param>
		/// <returns>
		/// A Task whose identifier equals the specified value or null if
		/// no task having the specified identifier was found in the collection.
		/// </returns>
		public Task this[string id]
		{
			get
			{
				// Linear scan in collection order; if several tasks share an id, the first one
				// wins.
				foreach (Task task in this)
					if (task.Id == id)
						return task;

				// Absence is reported as null rather than by throwing, so callers must check the
				// result.
				return null;
			}
		}
		#endregion
	}
}
