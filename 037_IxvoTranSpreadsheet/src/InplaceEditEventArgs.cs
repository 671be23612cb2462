using System;
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for inplace editing events.
	/// </summary>
	public class InplaceEditEventArgs : EventArgs
	{
		/// <summary>
		/// With this overload Accepted stays false, the same as a canceled edit.
		/// </summary>
		internal InplaceEditEventArgs(
			IInplaceEditable item, System.Windows.Forms.Control editControl)
		{
			this.Item = item;
			// EditControl is settable, so a handler may swap in its own control.
			this.EditControl = editControl;
		}

		/// <summary>
		/// Use this overload wherever the edit's outcome matters.
		/// </summary>
		internal InplaceEditEventArgs(
			IInplaceEditable item, System.Windows.Forms.Control editControl, bool accepted)
		{
			this.Item = item;
			this.EditControl = editControl;
			this.Accepted = accepted;
		}

		/// <summary>
		/// Gets the cell or worksheet where inplace editing is performed.
		/// </summary>
		public IInplaceEditable Item { get; private set; }
		
		///<summary>
		/// Gets or sets the control used for editing.
		/// </summary>
		public Control EditControl { get; set; }

		/// <summary>
		/// Gets whether the user accepted the edit.
		/// If false, the user canceled editing.
		/// </summary>
		public bool Accepted { get; private set; }
	}
}
