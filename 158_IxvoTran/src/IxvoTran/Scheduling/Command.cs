namespace IxvoTran.Scheduling
{
	/// <summary>
	///	Base class for operations, performed by command managers.
	/// </summary>
	public abstract class Command
	{
        /// <summary>
        /// Executes command operation.
        /// </summary>
        /// <returns>True if succesful.</returns>
        abstract protected internal bool Execute();

		/// <summary>
		///	Undoes command operation.
		/// </summary>
        abstract protected internal void Undo();

		/// <summary>
		///	Redoes last command operation.
		/// </summary>
        abstract protected internal void Redo();

        /// <summary>
        /// Initializes Command.
        /// </summary>
        protected Command(Schedule schedule)
        {
            // The schedule is fixed at construction; Execute, Undo and Redo of derived commands
            // all act on this one instance.
            schedule_ = schedule;
        }

        /// <summary>
        /// Not checked for null here, so a command built with a null schedule fails only when it
        /// first runs.
        /// </summary>
        Schedule schedule_; 
        
        /// <summary>
        /// Gets Schedule.
        /// </summary>
        public Schedule Schedule
        {
            get { return schedule_; }
        }
	}
}
