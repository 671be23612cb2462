namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Defines hit-testing options.
    /// </summary>
    public enum HitTestVisibility
    {
        /// <summary>
        /// Defines that an object does not participate in hit-testing.
        /// </summary>
        Hidden,

        /// <summary>
        /// Defines that an object does not participate in hit-testing, but its
        /// children do.
        /// </summary>
        Children,

        /// <summary>
        /// Defines that both an object and its children participate in 
        /// hit-testing.
        /// </summary>
        SelfAndChildren
    }
}
