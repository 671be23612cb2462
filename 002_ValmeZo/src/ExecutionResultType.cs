namespace ValmeZo
{
    public enum ExecutionResultType
    {
        /// <summary>
        /// Correct is 0, so a default value reads as success.
        /// </summary>
        Correct,
        Warning,
        Error,
        Cancel
    }
}
