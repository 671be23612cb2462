/*
 * Edits a string property in a modal TextDialog opened through the Windows Forms editor service,
 * giving the dialog the Report at the root of the designer host.
 */
using System;
using IxvoTran.Reporting;
using System.Drawing.Design;
using System.Windows.Forms.Design;
using System.Windows.Forms;
using System.ComponentModel.Design;
using System.ComponentModel;

namespace IxvoTran.Reporting.Design
{
    /// <summary>
    /// Editor for text-based properties.
    /// </summary>
    internal class ExpressionEditor : UITypeEditor
    {
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.Modal;
        }

        public override object EditValue(ITypeDescriptorContext context, IServiceProvider provider, object value)
        {
            // We should return the value that was passed in if for some reason we can't
            // get an editor service.
            IWindowsFormsEditorService editorService =
                provider.GetService(typeof(IWindowsFormsEditorService)) as IWindowsFormsEditorService;
            // Without the editor service no dialog can be shown, so the value comes back
            // unchanged.
            if (editorService == null)
                return value;

            IDesignerHost host = context.GetService(typeof(IDesignerHost)) as IDesignerHost;
            
            // If there is no host, or its root component is not a Report, the dialog gets null for
            // the report.
            using (TextDialog editorDialog = new TextDialog(null, null, 
                host != null ? host.RootComponent as Report : null))
            {
                editorDialog.DisplayedText = value as string;

                // Anything but OK keeps the original value; a value that is not a string starts
                // the dialog with null text.
                if (editorService.ShowDialog(editorDialog) != DialogResult.OK)
                    return value;

                return editorDialog.DisplayedText;
            }
        }
    }
}
