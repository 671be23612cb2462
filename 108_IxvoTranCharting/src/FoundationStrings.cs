namespace IxvoTran.Charting
{
    /// <summary>
    /// Identifiers of the user-visible strings of the <b>Foundation</b>
    /// module in the embedded string table.
    /// </summary>
    internal static class FoundationStrings
    {
        /// <summary>
        /// ActionExecuted
        /// </summary>
        public const int ActionExecuted = 16668;

        /// <summary>
        /// TrackedObjectNull
        /// </summary>
        public const int TrackedObjectNull = 16717;

        /// <summary>
        /// CompositionNotStarted
        /// </summary>
        public const int CompositionNotStarted = 16813;
    }
}
