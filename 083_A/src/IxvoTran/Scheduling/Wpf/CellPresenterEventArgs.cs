using System;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Provides data for the calendar events that report the cell presenter that was created.
	/// </summary>
	public class CellPresenterEventArgs : EventArgs
	{
		internal CellPresenterEventArgs(CellPresenter cellPresenter)
		{
			this.cellPresenter = cellPresenter;
		}

		/// <summary>
		/// Gets the cell presenter that was created.
		/// </summary>
		public CellPresenter CellPresenter
		{
			get { return cellPresenter; }
		}

		private readonly CellPresenter cellPresenter;
	}
}
