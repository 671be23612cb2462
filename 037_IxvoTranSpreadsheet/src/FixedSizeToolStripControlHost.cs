/*
 * Hosts a Windows Forms control in a tool strip at a set size: GetPreferredSize returns FixedSize
 * whatever constraining size layout offers, so the item neither stretches nor shrinks.
 */
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Spreadsheet
{
	// http://blogs.msdn.com/b/msdnts/archive/2008/02/06/stretching-and-auto-sizing-hosted-controls-in-windows-menus-and-toolstrips.aspx
	internal class FixedSizeToolStripControlHost : ToolStripControlHost
	{
		public FixedSizeToolStripControlHost(Control control)
			: base(control)
		{
			// Without an explicit size the item keeps the default size of its base class.
			FixedSize = DefaultSize;
		}

		public FixedSizeToolStripControlHost(Control control, Size size)
			: base(control)
		{
			FixedSize = size;
		}

		public override Size GetPreferredSize(Size constrainingSize)
		{
			return FixedSize;
		}

		private Size fixedSizeCore;

		public Size FixedSize
		{
			get { return fixedSizeCore; }
			set { fixedSizeCore = value; }
		}
	}
}
