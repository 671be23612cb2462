namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the current status of a task.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// The task has not yet been started.
        /// </summary>
        NotStarted,

        /// <summary>
        /// The task is being executed.
        /// </summary>
        InProgress,

        /// <summary>
        /// The task has been completed.
        /// </summary>
        Completed,

        /// <summary>
        /// The task is waiting for someone else to perform.
        /// </summary>
        WaitingOther,

        /// <summary>
        /// The task has been postponed.
        /// </summary>
        Deferred
    }
}
