/*
 * Text box that drops plain Enter characters before the base control handles them; Ctrl+Enter
 * still passes through.
 */
using System.Windows.Forms;

namespace IxvoTran.Spreadsheet
{
	internal class FxTextBox : TextBox
	{
		protected override void WndProc(ref Message m)
		{
			if (m.Msg == 0x0102) // WM_CHAR
			{
				int keyCode = (int)m.WParam & 0xFFFF;
				bool controlDown = (ModifierKeys & Keys.Control) == Keys.Control;
				// Returning before base.WndProc keeps the character from ever reaching the text.
				if (keyCode == (int)Keys.Enter && !controlDown)
					return;
			}

			base.WndProc(ref m);
		}
	}
}
