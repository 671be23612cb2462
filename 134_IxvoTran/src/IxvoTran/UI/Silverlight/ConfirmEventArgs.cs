using System;

namespace IxvoTran.UI.Silverlight
{
    /// <summary>
    /// Provides data for events whose operation can be confirmed or cancelled (a closing
    /// <see cref="Window"/>).
    /// </summary>
    public class ConfirmEventArgs : EventArgs
    {
        public ConfirmEventArgs()
        {
            // The operation goes ahead unless a handler sets Confirm to false.
            Confirm = true;
        }

        /// <summary>
        /// Indicates whether the operation can continue.
        /// </summary>
        public bool Confirm { get; set; }
    }
}
