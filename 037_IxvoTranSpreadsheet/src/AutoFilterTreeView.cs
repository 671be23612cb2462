using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	/// <summary>
	/// The tree of values in an auto-filter drop-down: the values of the column (dates grouped by
	/// year, month and day) with check boxes.
	/// </summary>
	internal class AutoFilterTreeView : TreeView
	{
		private const int WM_LBUTTONDBLCLK = 0x0203;

		/// <summary>
		/// A double click on a check box would toggle it twice while the tree shows it once;
		/// the double click is taken as a single click instead.
		/// </summary>
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == WM_LBUTTONDBLCLK)
				m.Msg = WM_LBUTTONDBLCLK - 1;

			base.WndProc(ref m);
		}
	}
}
