namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Describes how the componets are aligned within the container.
    /// </summary>
    public enum LayoutAlignment
    {
        /// <summary>
        /// Components are aligned to the near edge of the parent container.
        /// </summary>
        Near,

        /// <summary>
        /// Components are aligned to the center of the parent container.
        /// </summary>
        Center,

        /// <summary>
        /// Components are aligned to the far edge of the parent container.
        /// </summary>
        Far,

        /// <summary>
        /// Components are stretched to fill the entire space of the parent container.
        /// </summary>
        Stretch
    }
}
