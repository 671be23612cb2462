namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Contains event data from the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ObjectMouseAction" /> event.
    /// </summary>
    public class ObjectMouseEventArgs : BaseMouseEventArgs
    {
        /// <summary>
        /// Internal, so only the library raises it; button, position and click count are handled by
        /// the base class.
        /// </summary>
        internal ObjectMouseEventArgs(InteractiveObject obj, System.Windows.Input.MouseButton button, double x, double y, int clicks)
            : base(button, x, y, clicks)
        {
            // The object is stored as given, with no null check.
            this.Object = obj;
        }

        /// <summary>
        ///   Gets the object the raised the event.
        /// </summary>
        public InteractiveObject Object { get; private set; }
    }
}
