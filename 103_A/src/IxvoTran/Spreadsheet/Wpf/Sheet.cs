using System;

namespace IxvoTran.Spreadsheet.Wpf
{
	partial class Sheet
	{
		///<summary>
		/// Indicates which portion of the sheet has been updated.
		///</summary>
		internal class RepaintEventArgs : EventArgs
		{
			/// <summary>
			/// Defaults to a cells-only update, leaving objects unmarked.
			/// </summary>
			public RepaintEventArgs() : this(true, false)
			{
			}


			/// <summary>
			/// Flags are read-only to handlers once set here.
			/// </summary>
			public RepaintEventArgs(bool cellsChanged, bool objectsChanged)
			{
				CellsChanged = cellsChanged;
				ObjectsChanged = objectsChanged;
			}


			///<summary>
			/// True if cells are updated.
			///</summary>
			public bool CellsChanged { get; private set; }


			///<summary>
			/// True if objects are updated.
			///</summary>
			public bool ObjectsChanged { get; private set; }
		}
	}
}
