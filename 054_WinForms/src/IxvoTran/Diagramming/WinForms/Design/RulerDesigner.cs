using System.Collections;
using System.ComponentModel;
using System.Drawing.Design;
using System.Windows.Forms;
using System.Windows.Forms.Design;
using IxvoTran.Diagramming.WinForms;

namespace IxvoTran.Diagramming.WinForms.Design
{
    /// <summary>
    /// Provides features for designing Ruler-derived components at design time.
    /// </summary>
    public class RulerDesigner : ParentControlDesigner
    {
        /// <summary>
        /// Determines whether a control can be parented by another control.
        /// </summary>
        /// <returns>True if document can be parented by parent.</returns>
        public override bool CanParent(Control control)
        {
            // ruler cannot be parented by a document if it is already parenting one
            if ((Control as Ruler)!.DiagramView != null)
                return false;

            // Only a DiagramView can be dropped into the ruler; all other controls are rejected.
            if (control is DiagramView)
                return true;

            return false;
        }

        /// <summary>
        /// Called to override the set of properties that the Ruler
        /// will expose through a TypeDescriptor.
        /// </summary>
        /// <param name="properties">Dictionary of properties.</param>
        protected override void PreFilterProperties(IDictionary properties)
        {
            // The designer's own DiagramView property is exposed to the property grid under the
            // name LocalDocument, so edits go through the designer to the ruler.
            base.PreFilterProperties(properties);
            properties.Add("LocalDocument", TypeDescriptor.CreateProperty(typeof(RulerDesigner), "DiagramView", typeof(DiagramView), null));
        }

        /// <summary>
        /// Gets or sets the document associated with this ruler.
        /// </summary>
        [
        Browsable(true),
        Category("Data"),
        Description("Gets or sets the document associated with this ruler."),
        DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)
        ]
        public DiagramView? DiagramView
        {
            get
            {
                return (Control as Ruler)!.DiagramView;
            }
            set
            {
                (Control as Ruler)!.DiagramView = value;
            }
        }

        /// <summary>
        /// Gets whether user selection rectangles will be painted by this control.
        /// </summary>
        protected override bool EnableDragRect
        {
            get
            {
                // Rubber-band selection and the design grid are disabled so the ruler surface
                // stays free of designer overlays; grid assignments are discarded.
                return false;
            }
        }

        /// <summary>
        /// Obtains or sets whether grid lines will be painted by this control.
        /// </summary>
        protected override bool DrawGrid
        {
            get
            {
                return false;
            }

            set
            {
                // ignore
            }
        }
    }
}
