/*
 * Worksheet event arguments carrying either a worksheet or a relative index, depending on which
 * constructor is used.
 */
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace A
{
    internal class WorksheetIndexEventArgs : IxvoTran.Spreadsheet.Wpf.WorksheetEventArgs
    {
        private int relativeIndex;

        /// <summary>
        /// RelativeIndex stays at its default of 0 with this overload.
        /// </summary>
        public WorksheetIndexEventArgs(IxvoTran.Spreadsheet.Wpf.Worksheet worksheet)
            : base(worksheet)
        {
        }

        /// <summary>
        /// Passes a null worksheet to the base, so the index is the only payload.
        /// </summary>
        public WorksheetIndexEventArgs(int relativeIndex)
            : base(null)
        {
            RelativeIndex = relativeIndex;
        }

        public int RelativeIndex
        {
            get
            {
                return relativeIndex;
            }

            private set
            {
                relativeIndex = value;
            }
        }
    }
}
