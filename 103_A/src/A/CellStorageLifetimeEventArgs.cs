namespace A
{
	using IxvoTran.Spreadsheet.Wpf;
	using System;

	/// <summary>Contains information about the <see cref="E:IxvoTran.Spreadsheet.Wpf.Worksheet.CellStorageCreated" /> and <see cref="E:IxvoTran.Spreadsheet.Wpf.Worksheet.CellStorageDestroyed" /> events.</summary>
	internal class CellStorageLifetimeEventArgs : EventArgs
	{
		/// <summary>The created or destroyed CellStorage.</summary>
		private ZAC cellStorage;

		/// <summary>Gets the created or destroyed CellStorage.</summary>
		public ZAC CellStorage
		{
			get
			{
				return cellStorage;
			}
			private set
			{
				cellStorage = value;
			}
		}

		/// <summary>
		/// Initializes a new instance of the <see cref="T:A.CellStorageLifetimeEventArgs" /> class for this event raiser.
		/// </summary>
		public CellStorageLifetimeEventArgs(ZAC cellStorage)
		{
			// The same instance serves both the creation and the destruction event. Which one
			// happened is known only from the event that carries it.
			CellStorage = cellStorage;
		}
	}
}
