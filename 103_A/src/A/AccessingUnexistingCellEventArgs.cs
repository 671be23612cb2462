namespace A
{
	using System;
	using System.Collections.Generic;

	/// <summary>Contains data about the <see cref="E:IxvoTran.Spreadsheet.Wpf.Worksheet.AccessingUnexistingCell" /> event.</summary>
	internal class AccessingUnexistingCellEventArgs : EventArgs
	{
		/// <summary>The list of cells that are about to be created.</summary>
		private IEnumerable<ZAC> cells;

		/// <summary>Gets the list of cells that are about to be created.</summary>
		/// <remarks>The cells are not yet added to the worksheet.</remarks>
		public IEnumerable<ZAC> Cells
		{
			get
			{
				// This can be null if the constructor received null.
				return cells;
			}
			private set
			{
				cells = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.AccessingUnexistingCellEventArgs" /> class with a list of cells.
		/// </summary>
		/// <param name="cells">The list of cells that are about to be created.</param>
		public AccessingUnexistingCellEventArgs(IEnumerable<ZAC> cells)
		{
			// The sequence is stored without being enumerated or copied. Handlers see these cells
			// before they are added to the worksheet.
			Cells = cells;
		}
	}
}
