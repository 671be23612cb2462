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
        Cancel,
        // The names other callers give to the correct result.
        Ok = Correct,
        Success = Correct,
        NonEspecified = Correct
    }
}
