using System;
using System.Collections.Generic;

namespace IxvoTran.Reporting.Wpf
{
	/// <summary>
	/// Provides data for the <see cref="Report.QueryDetails"/> event.
	/// </summary>
	public class QueryDetailsEventArgs : EventArgs
	{
        /// <summary>
        /// The master row is fixed when the event is raised and cannot be changed by handlers.
        /// </summary>
        internal QueryDetailsEventArgs(object masterRow)
        {
            _masterRow = masterRow;
        }
        
		/// <summary>
        /// Gets an object representing a row in the master dataset of a table.
        /// </summary>
		public object MasterRow
        {
            get { return _masterRow; }
        }
        private object _masterRow;

        /// <summary>
        /// Gets or sets an object representing rows in the detail dataset in a table.
        /// </summary>
        public System.Collections.IEnumerable Details
        {
            get { return _details; }
            // Stays null unless a handler assigns the detail rows for MasterRow.
            set { _details = value; }
        }
        private System.Collections.IEnumerable _details;
	}
}
