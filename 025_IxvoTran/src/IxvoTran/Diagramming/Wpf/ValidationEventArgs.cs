using System;

namespace IxvoTran.Diagramming.Wpf
{
	/// <summary>
	/// Encapsulates information about a diagram being validated.
	/// </summary>
	public class ValidationEventArgs : System.EventArgs
	{
		/// <summary>
		/// Set only through Cancel and independent of stopValidating, so setting Cancel never
		/// changes ShouldStopValidating.
		/// </summary>
		private bool cancel;
		private bool stopValidating;

		/// <summary>
		/// Constructs ValidationEventArgs instance.
		/// </summary>
		public ValidationEventArgs()
		{
			this.cancel = false;
			this.stopValidating = false;
		}
		
		#region Properties

		/// <summary>
		/// Gets or sets a Boolean value that specifies whether to cancel the validation of the diagram.
		/// </summary>
		public bool Cancel
		{
			get { return this.cancel; }
			set { this.cancel = value; }
		}

		#endregion

		#region Methods

		/// <summary>
		/// Cancels the user drag operation.
		/// </summary>
		public void CancelDrag()
		{
			// Only this call raises the flag that ShouldStopValidating reports, and nothing on
			// this instance clears it again.
			this.stopValidating = true;
		}

		/// <summary>
		/// Returns true only after a handler has called CancelDrag on this instance.
		/// </summary>
		internal bool ShouldStopValidating()
		{
			return this.stopValidating;
		}

		#endregion
	}
}
