using System;
using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
	/// <summary>
	///  Provides data for events whose operation can be confirmed or cancelled.
	/// </summary>
	internal class ConfirmEventArgs : EventArgs
	{
		public ConfirmEventArgs()
		{
            // Operations go ahead by default; a handler must set Confirm to false to cancel.
            this.confirm = true;
		}

		/// <summary>
		/// Indicates whether the operation can continue.
		/// </summary>
		public bool Confirm
		{
			get { return this.confirm; }
			set { this.confirm = value; }
		}

        private bool confirm;
	}
}
