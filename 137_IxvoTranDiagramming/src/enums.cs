namespace IxvoTran.Diagramming
{
    /// <summary>
    /// Specifies how to dock items inside a <font color="#990000"><b>DockPanel</b></font>
    /// object.
    /// </summary>
    public enum Dock
    {
        /// <summary>
        /// Dock the item to the left edge of the panel.
        /// </summary>
        Left,
        /// <summary>
        /// Dock the item to the top of the panel.
        /// </summary>
        Top,
        /// <summary>
        /// Dock the item to the right edge of the panel.
        /// </summary>
        Right,
        /// <summary>
        /// Dock the item to the bottom of the panel.
        /// </summary>
        Bottom,
        /// <summary>
        /// Dock the item in the center of the panel, filling all remaining space.
        /// </summary>
        Center
    }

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
        Scroll,

        /// <summary>
        /// Shrinks the tabs to fit the strip; the navigation buttons change the selection.
        /// </summary>
        Shrink
    }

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
