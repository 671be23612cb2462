namespace ValmeZo
{
    /// <summary>
    /// Action lifecycle; Correct and Error end it. Implicit values start at 0, so reordering
    /// members changes stored numbers.
    /// </summary>
    public enum ActionStatus
    {
        /// <summary>
        /// Action is waiting other actions that it has reference.
        /// </summary>
        Waiting,
        /// <summary>
        /// Action is waiting the write concurrent protection.
        /// </summary>
        Executing,
        /// <summary>
        /// Action finished successfully.
        /// </summary>
        Correct,
        /// <summary>
        /// Action finished with errors.
        /// </summary>
        Error
    }
}
