namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Provides data for the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ObjectAdded" /> and <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ObjectRemoved" /> events.
    /// </summary>
    public class ObjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Internal; the library raises both the add and the remove event with the object involved.
        /// </summary>
        internal ObjectEventArgs(InteractiveObject obj)
        {
            // The object is stored as given, with no null check.
            this.Object = obj;
        }

        /// <summary>
        ///   Gets the object that was added or removed.
        /// </summary>
        public InteractiveObject Object { get; private set; }
    }
}
