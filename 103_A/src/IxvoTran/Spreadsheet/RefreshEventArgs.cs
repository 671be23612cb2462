/*
 * Event data with two flags saying whether cells or objects changed; the parameterless constructor
 * reports cells changed and objects unchanged.
 */
using System;
using System.Runtime.CompilerServices;

namespace IxvoTran.Spreadsheet
{
	internal class RefreshEventArgs : EventArgs
	{
		public RefreshEventArgs()
			: this(true, false)
		{
		}

		public RefreshEventArgs(bool cellsChanged, bool objectsChanged)
		{
			CellsChanged = cellsChanged;
			ObjectsChanged = objectsChanged;
		}

		public bool CellsChanged
		{
			get;
			// Only set inside this class, by the constructor.
			private set;
		}

		public bool ObjectsChanged
		{
			get;
			private set;
		}
	}
}
