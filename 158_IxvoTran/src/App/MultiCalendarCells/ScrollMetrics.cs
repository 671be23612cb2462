namespace App.MultiCalendarCells
{
    /// <summary>
    /// Defines the scroll bar sizes of a Calendar view.
    /// </summary>
    internal static class ScrollMetrics
    {
        /// <summary>
        /// Gets the height of the horizontal scroll bar.
        /// </summary>
        public static double ScrollHeight
        {
            // Fixed at 16 pixels regardless of theme or system settings.
            get { return 16; }
        }

        /// <summary>
        /// Gets the width of the vertical scroll bar.
        /// </summary>
        public static double ScrollWidth
        {
            // Fixed at 16 pixels, the same as the horizontal bar's height.
            get { return 16; }
        }
    }
}
