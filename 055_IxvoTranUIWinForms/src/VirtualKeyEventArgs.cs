using System;

namespace IxvoTran.UI.WinForms
{
    /// <summary>
    /// Event data naming the virtual keyboard key that was pressed.
    /// </summary>
    public class VirtualKeyEventArgs : EventArgs
    {
        private Key key;

        public VirtualKeyEventArgs(Key key)
        {
            this.key = key;
        }

        /// <summary>
        /// Gets the pressed key.
        /// </summary>
        public Key Key
        {
            get { return key; }
        }
    }
}
