/*
 * Event data that carries a single DockItem, which handlers may also replace through Item.
 */
using System;

namespace IxvoTran.UI.WinForms
{
    public class ItemContentEventArgs : EventArgs
    {
		private DockItem item;

		public ItemContentEventArgs(DockItem item)
		{
			this.item = item;
		}

		public DockItem Item
		{
			get { return item; }
			set { item = value; }
		}
    }
}
