namespace A
{
    /// <summary>
    /// Holds context of layout phase.
    /// </summary>
    internal sealed class LayoutContext
    {
        /// <summary>
        /// Holds no state; instances are only passed through layout calls such as DQ.
        /// </summary>
        public LayoutContext()
        {
        }
    }
}
