using System;
using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Base of the mouse event data of the workbook view (columns, objects): the button, the position
	/// in the view's device-independent units and the click count. Written from its callers
	/// (ColumnMouseEventArgs, ObjectMouseEventArgs); no part holds it.
	/// </summary>
	public class BaseMouseEventArgs : EventArgs
	{
		internal BaseMouseEventArgs(MouseButton button, double x, double y, int clicks)
		{
			Button = button;
			X = x;
			Y = y;
			Clicks = clicks;
		}

		/// <summary>
		/// Gets the mouse button that raised the event.
		/// </summary>
		public MouseButton Button { get; private set; }

		/// <summary>
		/// Gets the x coordinate of the mouse in the workbook view.
		/// </summary>
		public double X { get; private set; }

		/// <summary>
		/// Gets the y coordinate of the mouse in the workbook view.
		/// </summary>
		public double Y { get; private set; }

		/// <summary>
		/// Gets the number of clicks.
		/// </summary>
		public int Clicks { get; private set; }
	}
}
