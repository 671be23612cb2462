using System;

namespace IxvoTran.UI.WinForms
{
	/// <summary>
	/// Event data naming the dock item an event is about.
	/// </summary>
	public class ItemEventArgs : EventArgs
	{
		private DockItem item;

		public ItemEventArgs(DockItem item)
		{
			this.item = item;
		}

		public DockItem Item
		{
			get { return item; }
		}
	}
}
