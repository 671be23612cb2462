/*
 * Event data carrying one flag, ResetSeries, for handlers. The file also grants the
 * IxvoTran.Spreadsheet.Tests assembly access to this assembly's internal types.
 */
using System;
using System.Runtime.CompilerServices;
using IxvoTran.Spreadsheet.Wpf.Charts;
using IxvoTran.Charting.Wpf;

[assembly: InternalsVisibleToAttribute("IxvoTran.Spreadsheet.Tests")]

namespace IxvoTran.Spreadsheet.Wpf.Charts
{
    internal class ResetSeriesEventArgs : EventArgs
    {
        private bool resetSeries;

        public ResetSeriesEventArgs()
        {
        }

        public bool ResetSeries 
        {
            get { return resetSeries; }
            set { resetSeries = value; }
        }
    }
}
