namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Specifies the priority of a task.
    /// </summary>
    public enum TaskPriority
    {
        /// <summary>
        /// Low priority.
        /// </summary>
        Low,

        /// <summary>
        /// Normal priority.
        /// </summary>
        Normal,

        /// <summary>
        /// High priority.
        /// </summary>
        High
    }
}
