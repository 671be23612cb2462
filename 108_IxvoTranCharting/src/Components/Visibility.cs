namespace IxvoTran.Charting.Components
{
    /// <summary>
    /// Defines visibility options for a Component.
    /// </summary>
    public enum Visibility
    {
        /// <summary>
        /// Hidden and Collapsed are distinct states; by the usual convention only Collapsed gives
        /// up its layout space.
        /// </summary>
        Hidden,

        Collapsed,

        Visible
    }
}
