namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Provides event data for events related to object interactions.
    /// </summary>
    public class ObjectInteractionEventArgs : ObjectEventArgs
    {
        /// <summary>
        /// This is the adjustment-handle form. No button is passed, so MouseButton always reads
        /// None here.
        /// </summary>
        internal ObjectInteractionEventArgs(
            InteractiveObject obj,
            System.Drawing.Point mousePosition,
            AdjustmentHandles adjustmentHandle)
            : base(obj)
        {
            // Handlers may overwrite MousePosition and AdjustmentHandle after construction.
            // MouseButton has a private setter and stays fixed.
            this.MousePosition = mousePosition;
            this.AdjustmentHandle = adjustmentHandle;
            this.MouseButton = System.Windows.Forms.MouseButtons.None;
        }

        /// <summary>
        /// This is the mouse-button form. No adjustment handle is involved, so AdjustmentHandle
        /// starts as None.
        /// </summary>
        internal ObjectInteractionEventArgs(
            InteractiveObject obj,
            System.Windows.Forms.MouseButtons mouseButton,
            System.Drawing.Point mousePosition)
            : base(obj)
        {
            this.MouseButton = mouseButton;
            this.MousePosition = mousePosition;
            this.AdjustmentHandle = AdjustmentHandles.None;
        }

        /// <summary>
        /// Gets or sets the mouse cursor position in client coordinates.
        /// </summary>
        public System.Drawing.Point MousePosition { get; set; }

        /// <summary>
        /// Gets the mouse button that triggered the operation.
        /// </summary>
        public System.Windows.Forms.MouseButtons MouseButton { get; private set; }

        /// <summary>
        /// Gets or sets the concrete adjustment control that is being dragged.
        /// </summary>
        public AdjustmentHandles AdjustmentHandle { get; set; }
    }
}
