/*
 * Event data naming a diagram tab, with a subclass that also carries the index the tab moved from
 * and the index it moved to.
 */
using System;

namespace IxvoTran.Diagramming.Wpf
{
	internal class TabEventArgs : EventArgs
	{
		private DiagramTabItem tab;

		public TabEventArgs(DiagramTabItem tab)
		{
			this.tab = tab;
		}

		public DiagramTabItem Tab => tab;
	}

	internal class TabMovedEventArgs : TabEventArgs
	{
		private int fromIndex, toIndex;

		public TabMovedEventArgs(DiagramTabItem tab, int fromIndex, int toIndex)
			: base(tab)
		{
			this.fromIndex = fromIndex;
			this.toIndex = toIndex;
		}

		public int FromIndex => fromIndex;

		public int ToIndex => toIndex;
	}
}
