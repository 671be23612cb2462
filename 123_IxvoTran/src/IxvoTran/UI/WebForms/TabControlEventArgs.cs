using System;

namespace IxvoTran.UI.WebForms
{
	//*** TabControl

	/// <summary>
	/// Provides data for the server-side TabControl events TabPageAdding, TabPageAdded, TabPageRemoving and TabPageRemoved.
	/// </summary>
	public class TabControlEventArgs : EventArgs
	{
		/// <summary>
		/// The action uses the same enum that is shared with the accordion event data.
		/// </summary>
		private TabControlAction action;
		private TabPage page;
		private int tabPageIndex;

		/// <summary>
		/// Initializes a new instance of the TabControlEventArgs class.
		/// </summary>
		public TabControlEventArgs(TabControlAction action, TabPage page, int index)
		{
			// Values are assigned through the public setters. All three stay writable after
			// construction.
			this.Action = action;
			this.TabPage = page;
			// The index is stored exactly as passed and is not checked against any collection.
			this.TabPageIndex = index;
		}

		/// <summary>
		/// Specifies the action about to take place.
		/// </summary>
		public TabControlAction Action
		{
			get { return action; }
			set { action = value; }
		}

		/// <summary>
		/// Returns the TabPage object that is being added, removed or has been added or removed.
		/// </summary>
		public TabPage TabPage
		{
			get { return page; }
			set { page = value; }
		}

		/// <summary>
		/// Returns the index of the TabPage object that is being added, removed or has been added or removed.
		/// </summary>
		public int TabPageIndex
		{
			get { return tabPageIndex; }
			set { tabPageIndex = value; }
		}

	}
}
