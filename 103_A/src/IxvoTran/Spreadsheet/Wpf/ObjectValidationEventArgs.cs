namespace IxvoTran.Spreadsheet.Wpf
{
    /// <summary>
    ///   Provides data for the <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ObjectAdding" /> and <see cref="IxvoTran.Spreadsheet.Wpf.Spreadsheet.ObjectRemoving" /> events.
    /// </summary>
    public class ObjectValidationEventArgs : ObjectEventArgs
    {
        /// <summary>
        /// Internal, so only the library creates it; a handler cancels the add or remove by setting
        /// Cancel.
        /// </summary>
        internal ObjectValidationEventArgs(InteractiveObject obj)
            : base(obj)
        {
            // Starts false, so the operation goes ahead unless a handler sets Cancel.
            this.Cancel = false;
        }

        /// <summary>
        ///   Gets or sets whether the current operation should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
