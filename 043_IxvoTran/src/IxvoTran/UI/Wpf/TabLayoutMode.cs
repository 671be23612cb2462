namespace IxvoTran.UI.Wpf
{
    /// <summary>
    /// Specifies how a tab strip layouts the tabs that it contains.
    /// </summary>
    public enum TabLayoutMode
    {
        /// <summary>
        /// Lets the container control arrange the tabs to its full width.
        /// If there is no available space, new tabs will be placed at new rows. 
        /// </summary>
        Wrap,
        
        /// <summary>
        /// Shows buttons that let the user scroll through the tabs.
        /// </summary>
        Scroll
    }
}
