using System;

namespace IxvoTran.Spreadsheet
{
    /// <summary>
    /// Data sent by <see cref="Worksheet.ToggledOutline"/> event.
    /// </summary>
    public class OutlineEventArgs : EventArgs
    {
        /// <summary>
        /// Internal: only this assembly creates it. Level is stored without range checks.
        /// </summary>
        internal OutlineEventArgs(int level) 
        {
            Level = level;
        }

        /// <summary>
        /// Gets the related outline level.
        /// </summary>
        public int Level { get; private set; }
    }
}
