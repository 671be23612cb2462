/*
 * Event data that carries one ReportColumn, set at construction and exposed read-only through the
 * Column property.
 */
using System;

namespace IxvoTran.Scheduling.Reporting
{
    internal class ColumnEventArgs : System.EventArgs
    {
        private ReportColumn column;



        public ColumnEventArgs(ReportColumn column) : base()
        {
            this.column = column;
        }



        public ReportColumn Column
        {
            get { return column; }
        }
    }
}
