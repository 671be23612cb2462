/*
 * Property-grid editor that shows BorderEditorForm modally on a copy of the current Border and
 * returns the edited copy only when the dialog ends with OK.
 */
using System;
using System.ComponentModel;
using System.Drawing.Design;
using System.Drawing.Drawing2D;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;

class BorderEditorTypeEditor : UITypeEditor
{
	public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
	{
		return UITypeEditorEditStyle.Modal;
	}

	public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
	{
		IWindowsFormsEditorService edsvc = provider.
			GetService(typeof(IWindowsFormsEditorService)) as
			IWindowsFormsEditorService;

		if (edsvc == null)
			return value;

		using (BorderEditorForm dlgBorderStyleEditor = new BorderEditorForm())
		{
			// Editing a clone leaves the original untouched on cancel; a null value starts from a
			// new Border.
			dlgBorderStyleEditor.Border = value == null ? new Border() : (value as Border).Clone() as Border;

			if (edsvc.ShowDialog(dlgBorderStyleEditor) == DialogResult.OK)
				return dlgBorderStyleEditor.Border;
		}

		return value;
	}
}
