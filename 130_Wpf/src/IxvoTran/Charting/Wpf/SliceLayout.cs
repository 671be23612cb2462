namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The piechart element layout.
    /// </summary>
    public enum SliceLayout
    {
        /// <summary>
        /// Display at the same layer.
        /// </summary>
        Flat,

        /// <summary>
        /// Display at separate layers.
        /// </summary>
        Cascading
    }
}
