namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Defines the placement of the sheet tabs element in relation to the other elements displayed in the worksheet window.
    /// </summary>
    public enum TabAlignment
    {
        /// <summary>
        /// Sheet tabs are displayed above the worksheet display area.
        /// </summary>
        Top,

        /// <summary>
        /// Sheet tabs are displayed to the left of the worksheet display area.
        /// </summary>
        Left,

        /// <summary>
        /// Sheet tabs are displayed below the worksheet display area.
        /// </summary>
        Bottom,

        /// <summary>
        /// Sheet tabs are displayed to the right of the worksheet display area.
        /// </summary>
        Right
    }
}
