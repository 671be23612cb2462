using System.Windows.Input;

namespace IxvoTran.Spreadsheet.Wpf
{
	/// <summary>
	/// Arguments of the mouse events of a worksheet (its tab): the WPF form of 037's
	/// WorksheetMouseEventArgs, with a WPF mouse button and device-independent coordinates.
	/// </summary>
	public class WorksheetMouseEventArgs : WorksheetEventArgs
	{
		internal WorksheetMouseEventArgs(Worksheet worksheet, MouseButton button, double x, double y, int clicks)
			: base(worksheet)
		{
			Button = button;
			X = x;
			Y = y;
			Clicks = clicks;
		}

		public MouseButton Button { get; private set; }

		public double X { get; private set; }

		public double Y { get; private set; }

		public int Clicks { get; private set; }
	}
}
