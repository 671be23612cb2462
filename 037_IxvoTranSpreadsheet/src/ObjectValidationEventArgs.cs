namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events that allow the programmer to perform a validation
    /// and optionally cancel some end-user operation.
    /// </summary>
    public class ObjectValidationEventArgs : ObjectEventArgs
    {
        internal ObjectValidationEventArgs(InteractiveObject obj)
            : base(obj)
        {
            // This is explicit, since bool already defaults to false. The operation goes ahead
            // unless a handler sets Cancel to true.
            this.Cancel = false;
        }

        /// <summary>
        /// Indicates if the validated operation should be canceled.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
