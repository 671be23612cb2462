namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Specifies in which direction to rotate the tabs of this
    /// <font color="#990000"><b>TabStrip</b></font>.
    /// </summary>
    public enum TabRotation
    {
        /// <summary>
        /// Allows tabs to retain their normal orientation.
        /// </summary>
        None,
        
        /// <summary>
        /// Rotates tabs 90° clockwise.
        /// </summary>
        Clockwise,
        
        /// <summary>
        /// Rotates tabs 90° counter-clockwise.
        /// </summary>
        Counterclockwise
    }
}
