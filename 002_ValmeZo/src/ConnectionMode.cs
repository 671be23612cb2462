namespace ValmeZo
{
    /// <summary>
    /// Represents the mode of sydadex connection.
    /// </summary>
    public enum ConnectionMode
    {
        Default,
        /// <summary>
        /// Custom by the user.
        /// </summary>
        Custom
    }
}
