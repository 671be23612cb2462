namespace IxvoTran.Scheduling.Silverlight
{
    /// <summary>
    /// Defines how to display month cells in a month range view.
    /// </summary>
	public enum MonthCellLayout
    {
        /// <summary>
        /// Month cell items are arranged linearly.
        /// </summary>
        Linear = 0,
        /// <summary>
        /// Month cell items are arranged in a grid.
        /// </summary>
        Grid = 1
    }
}
