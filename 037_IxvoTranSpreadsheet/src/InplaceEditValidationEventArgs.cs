using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for inplace edit validation events.
	/// </summary>
	public class InplaceEditValidationEventArgs : InplaceEditEventArgs
	{
		internal InplaceEditValidationEventArgs
			(IInplaceEditable item, System.Windows.Forms.Control editControl)
			: base(item, editControl)
		{ }

		/// <summary>
		/// Cancel starts false in both overloads. A handler sets it to stop the operation.
		/// </summary>
		internal InplaceEditValidationEventArgs(
			IInplaceEditable item, Control editControl, bool accepted)
			: base(item, editControl, accepted) { }

		/// <summary>
		/// Gets or sets whether to cancel the operation.
		/// </summary>
		public bool Cancel { get; set; }
	}
}
