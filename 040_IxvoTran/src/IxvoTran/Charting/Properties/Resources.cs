namespace IxvoTran.Charting.Properties
{
    /// <summary>
    /// The images of the chart's zoom buttons. The assembly's .resx with the images is absent, so
    /// these are blank placeholders.
    /// </summary>
    internal static class Resources
    {
        /// <summary>
        /// The image of the zoom-reset button (blank placeholder).
        /// </summary>
        internal static System.Drawing.Bitmap ZoomReset
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }

        /// <summary>
        /// The image of the zoom-out button (blank placeholder).
        /// </summary>
        internal static System.Drawing.Bitmap ZoomOut
        {
            get { return new System.Drawing.Bitmap(16, 16); }
        }
    }
}
