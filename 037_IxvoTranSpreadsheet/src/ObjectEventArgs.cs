namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events related to interactive objects.
    /// </summary>
    public class ObjectEventArgs : System.EventArgs
    {
        /// <summary>
        /// Only the library constructs these. The obj argument is stored as given, without a null
        /// check.
        /// </summary>
        internal ObjectEventArgs(InteractiveObject obj)
        {
            this.Object = obj;
        }

        /// <summary>
        /// Gets the interactive object that fired the event.
        /// </summary>
        public InteractiveObject Object { get; private set; }
    }
}
