namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines values that indicate the status of a Task.
    /// </summary>
    public enum TaskStatus
    {
        /// <summary>
        /// Hasn't been started.
        /// </summary>
        NotStarted,
        /// <summary>
        /// Is in progress.
        /// </summary>
        InProgress,
        /// <summary>
        /// Has been completed.
        /// </summary>
        Completed,
        /// <summary>
        /// Waiting on someone else.
        /// </summary>
        WaitingOther,
        /// <summary>
        /// Has been postponed to a later time.
        /// </summary>
        Deferred
    }
}
