namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Provides data for the <see cref="DockControl.ItemClosing"/> event; setting Cancel keeps the
    /// tab open.
    /// </summary>
    public class ItemClosingEventArgs : ItemEventArgs
    {
        /// <summary>
        /// Initializes a new instance of the ItemClosingEventArgs class.
        /// </summary>
        public ItemClosingEventArgs(DockItem item)
            : base(item)
        {
        }

        /// <summary>
        /// Gets or sets whether the tab stays open.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
