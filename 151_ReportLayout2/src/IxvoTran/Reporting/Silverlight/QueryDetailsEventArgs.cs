using System;
using System.Collections.Generic;
using System.Windows;
using System.Windows.Controls;

namespace IxvoTran.Reporting.Silverlight
{
	/// <summary>
	/// Provides information about the detail rows of a master row.
	/// </summary>
    public class QueryDetailsEventArgs : EventArgs
    {
        /// <summary>
        /// The master row is fixed at construction; handlers supply only the details.
        /// </summary>
        private object masterRow;
        private System.Collections.IEnumerable details;

        internal QueryDetailsEventArgs(object masterRow)
        {
            this.masterRow = masterRow;
        }

		/// <summary>
		/// Gets the master row whose detail rows are queried.
		/// </summary>
        public object MasterRow 
        { 
            get { return masterRow; } 
        }
		
		/// <summary>
		/// Gets or sets the detail rows.
		/// </summary>
        public System.Collections.IEnumerable Details 
        {
            get { return details; }
            set { details = value; }
        }
    }
}
