namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using System;

	/// <summary>Contains information about the <see cref="E:IxvoTran.Spreadsheet.Wpf.Worksheet.CellPushed" /> and <see cref="E:IxvoTran.Spreadsheet.Wpf.Worksheet.CellPulled" /> events.</summary>
	internal class CellPushedEventArgs : EventArgs
	{
		/// <summary>The cell reference of the pushed or pulled cell.</summary>
		private IxvoTran.Spreadsheet.Wpf.CellRef cellRef;

		/// <summary>Gets the cell reference of the pushed or pulled cell.</summary>
		public IxvoTran.Spreadsheet.Wpf.CellRef CellRef
		{
			get
			{
				return cellRef;
			}
			private set
			{
				cellRef = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellPushedEventArgs" /> class for this event raiser.
		/// </summary>
		public CellPushedEventArgs(IxvoTran.Spreadsheet.Wpf.CellRef cellRef)
		{
			// One event argument type serves both pushed and pulled cells. It carries only the
			// reference, not the direction.
			CellRef = cellRef;
		}
	}
}
