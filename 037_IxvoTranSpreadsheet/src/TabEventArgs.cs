/*
 * Event data naming the tab an event is about; Tab is fixed at construction.
 */
using System;

namespace IxvoTran.Spreadsheet
{
	internal class TabEventArgs : EventArgs
	{
		public TabEventArgs(Tab tab)
		{
			Tab = tab;
		}

		public Tab Tab { get; private set; }
	}
}
