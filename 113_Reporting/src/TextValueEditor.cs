using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing.Design;
using System.Drawing.Printing;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Reporting;

/// <summary>
/// Provides a UI type editor for expressions.
/// </summary>
internal class TextValueEditor : UITypeEditor
{
  /// <summary>
  /// Indicates whether the UITypeEditor provides a form-based (modal) dialog.
  /// </summary>
  public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
  {
    return UITypeEditorEditStyle.Modal;
  }

  /// <summary>
  /// Edits the specified value using the editor style indicated by the GetEditStyle method.
  /// </summary>
  public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
  {
    // access the Property Browser's UI display service
    IWindowsFormsEditorService edSvc =
      provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;

    // Without the editor service no dialog can be shown, so the value is handed back unchanged and
    // the property keeps its current text.
    if (edSvc == null)
    {
      return value;
    }

    IDesignerHost host = context.GetService(typeof(IDesignerHost)) as IDesignerHost;
    Report report = host != null ? host.RootComponent as Report : null;

    // The report may be null when there is no designer host or its root component is not a Report.
    using (FormulaEditorDialog dlg = new FormulaEditorDialog(null, null, report))
    {
      dlg.DisplayedText = value as string;
      // Cancelling the dialog returns the original value, so nothing is written back.
      if (edSvc.ShowDialog(dlg) == DialogResult.OK)
      {
        return dlg.DisplayedText;
      }
    }

    return value;
  }
}
