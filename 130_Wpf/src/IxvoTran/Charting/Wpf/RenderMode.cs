namespace IxvoTran.Charting.Wpf
{
    /// <summary>
    /// The chart rendering mode that affects its update frequency.
    /// </summary>
    public enum RenderMode
    {
        /// <summary>
        /// Better quality but slower performance.
        /// </summary>
        Quality,

        /// <summary>
        /// Lesser quality but faster performance.
        /// </summary>
        Performance,
    }
}
