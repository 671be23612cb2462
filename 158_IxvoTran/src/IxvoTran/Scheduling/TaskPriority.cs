namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Defines values that indicate the relative importance of a Task.
    /// </summary>
    public enum TaskPriority
    {
        /// <summary>
        /// Indicates a low importance task.
        /// </summary>
        Low,
        /// <summary>
        /// Indicates a task of normal importance.
        /// </summary>
        Normal,
        /// <summary>
        /// Indicates a high importance task.
        /// </summary>
        High
    }
}
