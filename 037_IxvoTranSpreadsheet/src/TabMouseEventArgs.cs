/*
 * Tab event data that adds the mouse button, the X and Y position and the click count, all fixed
 * at construction.
 */
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	internal class TabMouseEventArgs : TabEventArgs
	{
		public TabMouseEventArgs(Tab tab, MouseButtons button, int x, int y, int clicks)
			: base(tab)
		{
			Button = button;
			X = x;
			Y = y;
			Clicks = clicks;
		}

		public MouseButtons Button { get; private set; }

		public int X { get; private set; }

		public int Y { get; private set; }

		public int Clicks { get; private set; }
	}
}
