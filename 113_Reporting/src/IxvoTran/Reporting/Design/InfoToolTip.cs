/*
 * Bordered Tahoma 8-point label with the default cursor; clicking it hands focus back to its
 * parent control.
 */
using System;
using System.ComponentModel;
using System.Windows.Forms;
using System.Drawing;

namespace IxvoTran.Reporting.Design
{
	[ToolboxItem(false)]
	internal class InfoToolTip : System.Windows.Forms.Label
	{
		public InfoToolTip()
		{
			Font = new Font("Tahoma", 8);
			Cursor = Cursors.Default;
			BorderStyle = BorderStyle.FixedSingle;
		}

		protected override void OnClick(EventArgs e)
		{
			base.OnClick (e);
			this.Parent.Focus();
		}
	}
}
