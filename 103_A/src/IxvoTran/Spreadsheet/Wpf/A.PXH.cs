/*
 * Event data reporting whether cells, objects, or both changed; both flags are set only in the
 * constructor.
 */
using System;
using System.Windows;

namespace IxvoTran.Spreadsheet.Wpf
{
	internal class ChangeEventArgs : EventArgs
	{
		/// <summary>
		/// Defaults to a cells-only change: CellsChanged is true and ObjectsChanged is false.
		/// </summary>
		public ChangeEventArgs()
			: this(true, false)
		{
		}

		public ChangeEventArgs(bool CellsChanged, bool ObjectsChanged)
		{
			this.CellsChanged = CellsChanged;
			this.ObjectsChanged = ObjectsChanged;
		}

		public bool CellsChanged
		{
			get;
			private set;
		}

		public bool ObjectsChanged
		{
			get;
			private set;
		}
	}
}
