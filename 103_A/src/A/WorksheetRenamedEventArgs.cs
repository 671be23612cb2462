/*
 * Worksheet event arguments that add the name the worksheet had before the rename; the base class
 * holds the worksheet itself.
 */
using IxvoTran.Spreadsheet.Wpf;
using System.Diagnostics.CodeAnalysis;
using System.Windows;
using System.Windows.Automation.Peers;
using System.Windows.Controls;

namespace A
{
    internal class WorksheetRenamedEventArgs : WorksheetEventArgs
    {
        private string oldName;

        public WorksheetRenamedEventArgs(Worksheet worksheet, string oldName)
            : base(worksheet)
        {
            // Stored as passed, with no null or empty check.
            OldName = oldName;
        }

        public string OldName
        {
            get
            {
                return oldName;
            }

            private set
            {
                oldName = value;
            }
        }
    }
}
