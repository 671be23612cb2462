/*
 * Carries a sequence of CellStorage items as event data, stored by reference and not copied.
 */
namespace IxvoTran.Spreadsheet
{
	using System.Collections.Generic;
	using System;

	internal class CellsEventArgs : EventArgs
	{
		public CellsEventArgs(IEnumerable<CellStorage> cells)
		{
			this.Cells = cells;
		}

		public IEnumerable<CellStorage> Cells { get; private set; }
	}
}
