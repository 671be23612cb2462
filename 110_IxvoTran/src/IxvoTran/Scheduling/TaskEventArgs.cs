using System;

namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Provides data for the schedule events that report Task operations.
    /// </summary>
	public class TaskEventArgs : EventArgs
	{
        #region Fields

        private Task task;

		#endregion

		#region Constructors
		
		/// <summary>
		/// Initializes a new instance of the TaskEventArgs class.
		/// </summary>
		/// <param name="task">A Task associated with the event.</param>
		internal TaskEventArgs(Task task)
		{
			// The task is stored as given, with no null check, and cannot be replaced afterwards.
			this.task = task;
		}

		#endregion

		#region Public Properties

		/// <summary>
		/// Gets the task associated with the event.
		/// </summary>
		public Task Task
		{
			get { return task; }
		}

		#endregion
	}
}
