using System;

namespace IxvoTran.Scheduling.Wpf
{
	/// <summary>
	/// Provides data for the calendar events that report the item presenter that was created.
	/// </summary>
	public class ItemPresenterEventArgs : EventArgs
	{
		internal ItemPresenterEventArgs(ItemPresenter presenter)
		{
			this.presenter = presenter;
		}

		/// <summary>
		/// Gets the item presenter that was created.
		/// </summary>
		public ItemPresenter Presenter
		{
			get { return presenter; }
		}

		private readonly ItemPresenter presenter;
	}
}
