using System;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// Holds event data for a failed validation event.
	/// </summary>
	public class ValidationFailedEventArgs : EventArgs
	{
		internal ValidationFailedEventArgs(string data, Cell cell)
		{
			this.Data = data;
			this.Cell = cell;

			// Invalid input is kept by default. A handler must set AcceptInput to false to reject
			// it.
			this.AcceptInput = true;
		}

		/// <summary>
		/// Gets the worksheet where validation is performed.
		/// </summary>
		public Worksheet Worksheet
		{
			// This is read from the cell, so the cell must not be null.
			get { return this.Cell.Worksheet; }
		}

		/// <summary>
		/// Gets the entered data that failed validation.
		/// </summary>
		public string Data { get; private set; }
		
		/// <summary>
		/// Gets the cell where validation is performed.
		/// </summary>
		public Cell Cell { get; private set; }

		/// <summary>
		/// Gets or sets whether invalid data should be entered.
		/// </summary>
		public bool AcceptInput { get; set; }
	}
}
