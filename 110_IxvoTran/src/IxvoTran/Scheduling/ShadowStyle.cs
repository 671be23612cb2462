namespace IxvoTran.Scheduling
{
    /// <summary>
    /// Identifies the shadow style of a calendar item.
    /// </summary>
    public enum ShadowStyle
    {
        /// <summary>
        /// Use the shadow style specified in the description of the item.
        /// </summary>
        Unspecified = -1,

        /// <summary>
        /// The schedule item is not shadowed.
        /// </summary>
        None,

        /// <summary>
        /// The schedule item has a solid shadow.
        /// </summary>
        Solid,

        /// <summary>
        /// The schedule item has fading shadow.
        /// </summary>
        Fading,
    }
}
