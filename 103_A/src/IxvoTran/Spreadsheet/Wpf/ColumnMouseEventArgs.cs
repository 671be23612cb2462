namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Contains event data from the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ColumnMouseAction" /> event.
    /// </summary>
    public class ColumnMouseEventArgs : BaseMouseEventArgs
    {
        /// <summary>
        /// Internal, so only the library raises it; button, position and click count are handled by
        /// the base class.
        /// </summary>
        internal ColumnMouseEventArgs(Column column, System.Windows.Input.MouseButton button, double x, double y, int clicks)
            : base(button, x, y, clicks)
        {
            // The column is stored as given, with no null check.
            this.Column = column;
        }

        /// <summary>
        ///   Gets the column that raised the event.
        /// </summary>
        public Column Column { get; private set; }
    }
}
