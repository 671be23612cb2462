/*
 * Carries one CellRef as event data, fixed once it is constructed.
 */
namespace IxvoTran.Spreadsheet
{
	using System;

	internal class CellRangeEventArgs : EventArgs
	{
		public CellRangeEventArgs(CellRef cellRef)
		{
			this.CellRef = cellRef;
		}

		public CellRef CellRef { get; private set; }
	}
}
