/*
 * Property-grid editor that edits a Border in a modal BorderDialog. The dialog works on a clone of
 * the current value, or on a new Border when the value is null, and the edited copy is returned
 * only when the user confirms with OK.
 */
using System;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
    internal class BorderEditor : System.Drawing.Design.UITypeEditor
    {
		public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
		{
			return UITypeEditorEditStyle.Modal;
		}

		public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
		{
			IWindowsFormsEditorService edSvc = provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
			// Without the Windows Forms editor service no dialog can be shown, so the value comes
			// back unchanged.
			if (edSvc == null)
				return value;

			using (BorderDialog dialog = new BorderDialog())
			{
				dialog.Border = value != null ? (value as Border).Clone() as Border :  new Border();
				if (edSvc.ShowDialog(dialog) == DialogResult.OK) 
					return dialog.Border; 
				else
					return value;
			}
		}
    }
}
