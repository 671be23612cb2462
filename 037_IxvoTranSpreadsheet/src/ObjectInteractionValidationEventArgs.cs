namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events related to object validation operations.
    /// </summary>
    public class ObjectInteractionValidationEventArgs : ObjectInteractionEventArgs
    {
        /// <summary>
        /// Only CancelDrag sets this, and only ShouldCancelDrag reads it. Once true, it is never
        /// reset to false.
        /// </summary>
        private bool shouldCancelDrag;

        /// <summary>
        /// This chains to the full constructor with Point.Empty and no handle, for validations not
        /// tied to a mouse position.
        /// </summary>
        internal ObjectInteractionValidationEventArgs(InteractiveObject obj)
            : this(obj, System.Drawing.Point.Empty, AdjustmentHandles.None)
        {
        }

        internal ObjectInteractionValidationEventArgs(
            InteractiveObject obj,
            System.Drawing.Point mousePosition,
            AdjustmentHandles adjustmentHandle)
            : base(obj, mousePosition, adjustmentHandle)
        {
            this.Cancel = false;
            this.shouldCancelDrag = false;
        }

        /// <summary>
        /// Cancels the mouse drag operation associated with this object validation routine.
        /// </summary>
        public void CancelDrag()
        {
            this.shouldCancelDrag = true;
        }

        internal bool ShouldCancelDrag()
        {
            return this.shouldCancelDrag;
        }

        /// <summary>
        /// Gets or sets whether to allow the object operation that triggered the validation routine.
        /// </summary>
        public bool Cancel { get; set; }
    }
}
