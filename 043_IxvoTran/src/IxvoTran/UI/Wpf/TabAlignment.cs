namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Specifies how individual tab buttons align within a strip.
    /// </summary>
    public enum TabAlignment
    {
        /// <summary>
        /// Aligns buttons to the edge of the strip.
        /// </summary>
        Near,
        
        /// <summary>
        /// Alignes buttons at the middle of the strip.
        /// </summary>
        Center,
        
        /// <summary>
        /// Aligns buttons to the bottom of the strip.
        /// </summary>
        Far,
        
        /// <summary>
        /// Stretches buttons to fit the strip.
        /// </summary>
        Stretch
    }
}
