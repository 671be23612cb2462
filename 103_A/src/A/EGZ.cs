/*
 * A VWA interaction for a workbook and worksheet view that only stores a flag passed to its
 * constructor.
 */
using System.Windows;
using IxvoTran.Spreadsheet.Wpf;

namespace A
{
    internal class EGZ : VWA
    {
        private bool option;

        protected internal EGZ(WorkbookView view, WorksheetViewControl context, bool option)
            : base(view, context)
        {
            this.option = option;
        }
    }
}
