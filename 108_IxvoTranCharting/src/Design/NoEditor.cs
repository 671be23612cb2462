using System.ComponentModel;
using System.ComponentModel.Design;
using System.ComponentModel.Design.Serialization;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using System.Drawing.Design;

    
namespace IxvoTran.Charting.Design
{
    /// <summary>
    /// This editor is used to suppress the dialog editor
    /// </summary>
    [EditorBrowsable(EditorBrowsableState.Never)]
    public class NoEditor : UITypeEditor
    {
        /// <summary>
        /// No editor, suppress the dialog.
        /// </summary>
        public NoEditor()
        {
        }

        /// <summary>
        /// With the edit style set to None, the grid shows no ellipsis button, and the property is
        /// edited only through its type converter.
        /// </summary>
        public override UITypeEditorEditStyle GetEditStyle(ITypeDescriptorContext context)
        {
            return UITypeEditorEditStyle.None;
        }
    }
} 
