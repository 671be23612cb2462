namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Identifies the location of a schedule item in a recurring sequence.
    /// </summary>
    public enum RecurrenceState
    {
        /// <summary>
        /// The item is not a part of a recurring sequence.
        /// </summary>
        None,

        /// <summary>
        /// The item is an occurrence of a recurring item.
        /// </summary>
        Occurrence,

        /// <summary>
        /// The item is an exception item.
        /// </summary>
        Exception,

        /// <summary>
        /// The item is a master item.
        /// </summary>
        Master,
    };
}
