namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Contains information about conditions for connection validation.
	/// </summary>
	public class ValidationEventArgs : System.EventArgs
	{
		private bool cancel; // set to true to cancel connection creation
		/// <summary>
		/// Kept apart from cancel: a handler can refuse the link yet leave the drag running, or
		/// stop the drag without touching Cancel. Only CancelDrag sets it, and nothing resets it.
		/// </summary>
		private bool abortDrag; // set to true to abort drag of the endpoint

		/// <summary>
		/// Initializes a new instance of the ValidationEventArgs class.
		/// </summary>
		public ValidationEventArgs() 
		{ 
			cancel = abortDrag = false;
		}

		/// <summary>
		/// Aborts the dragging of a connection endpoint.
		/// </summary>
		public void CancelDrag()
		{ 
			// One-way switch; handlers cannot undo it once called.
			abortDrag = true;
		}

		/// <summary>
		/// Gets value indicating whether the dragging should be canceled.
		/// </summary>
		internal bool DragCanceled
		{ 
			// Internal only, so outside handlers request this through CancelDrag but cannot read
			// it.
			get 
			{ 
				return abortDrag; 
			} 
		}

		/// <summary>
		/// Gets or sets a value indicating whether the connection
		/// should not be created.
		/// </summary>
		/// <value>True to cancel connection creation; false otherwise.</value>
		public bool Cancel
		{
			get { return cancel; }
			set { cancel = value; }
		}
	}
}
