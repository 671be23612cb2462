/*
 * Keeps a section's design bounds tied to its parent item. The bounding box keeps its own vertical
 * position and height from the base designer, but takes X and width from the parent's designer.
 * Resizing is referred one level further up, to the parent's own parent.
 */
using System.Windows.Forms;
using System.Drawing;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Windows.Forms.Design;

using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
    internal class DataRangeSectionDesigner : ItemContainerDesigner
    {
        public override RectangleF BoundingBox
        {
            get
            {
                ReportItemDesigner parentDesigner = null;

                IDesignerHost designerHost = DesignerHost;
                IComponent parentComp = Parent;
                if (designerHost != null && parentComp != null)
                {
                    parentDesigner = designerHost.GetDesigner(parentComp) as ReportItemDesigner;
                }

                RectangleF localBbox = base.BoundingBox;
                RectangleF parentBbox = RectangleF.Empty;
                if (parentDesigner != null)
                {
                    parentBbox = parentDesigner.BoundingBox;
                }
                // Only Y and height come from the base box. Without a host, parent or parent
                // designer, the empty rectangle sets X and width to zero.
                localBbox.X = parentBbox.X;
                localBbox.Width = parentBbox.Width;
                
                return localBbox;
            }
            set
            {
                // The whole value goes to the base, but the getter replaces X and width with the
                // parent's again on the next read.
                base.BoundingBox = value;
            }
        }

        protected override IComponent ResizeParentRef
        {
            get
            {
                IComponent comp = Parent;
                if (comp == null)
                    return null;

                IDesignerHost host = DesignerHost;
                if (host == null)
                    return comp;

                ReportItemDesigner designer = host.GetDesigner(comp) as ReportItemDesigner;
                if (designer == null)
                    return comp;

                // The resize reference skips the direct parent and returns the component that the
                // parent's designer reports as its parent. It falls back to the direct parent when
                // no host or no designer is found.
                return designer.Parent;
            }
        }
    }
}
