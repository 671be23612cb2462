namespace IxvoTran.Excel.Wpf
{
    /// <summary>
    /// Page orientation used by print settings, stored by its attribute token.
    /// </summary>
    public enum PageOrientation
    {
        /// <summary>
        /// Portrait orientation, width is smaller than height
        /// </summary>
        [FieldNameAttribute("portrait")]
        Portrait = 0,

        /// <summary>
        /// Landscape orientation, width is larger than height
        /// </summary>
        [FieldNameAttribute("landscape")]
        Landscape = 1,
    }
}
