namespace ValmeZo
{
    /// <summary>
    /// None is value 0, so an unset mode means no authentication rather than Authenticate.
    /// </summary>
    public enum AuthorizationMode
    {
        /// <summary>
        /// The controller redefines the new authorized attribute and specifies no authentication.
        /// </summary>
        None,
        /// <summary>
        /// The controller redefines the authorized attribute and specifies that any user can perform the action.
        /// </summary>
        Anonymous,
        /// <summary>
        /// The controller redefines the authorized attribute and specifies that is mandatory authenticate a user.
        /// </summary>
        Authenticate
    }
}
