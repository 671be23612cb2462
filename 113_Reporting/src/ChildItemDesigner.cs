/*
 * Makes a child item's designer span its parent horizontally and sends resize handling one level
 * further up. The bounding-box getter keeps the item's own Y and Height but takes X and Width from
 * the parent item's designer. The resize reference returns the parent's own parent.
 */
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;

internal class ChildItemDesigner : ContainerDesigner
{
    public override RectangleF BoundingBox {
        get {
            ReportItemDesigner parentDesigner = null;

            IDesignerHost host = this.DesignerHost;
            IComponent parent = this.Parent;
            if (host != null && parent != null)
                parentDesigner =
                    host.GetDesigner(parent) as ReportItemDesigner;

            RectangleF bounds = base.BoundingBox;
            RectangleF parentBounds = RectangleF.Empty;
            if (parentDesigner != null)
                parentBounds = parentDesigner.BoundingBox;

            // If the parent has no ReportItemDesigner, parentBounds stays RectangleF.Empty, so X
            // and Width both become 0.
            bounds.X = parentBounds.X;
            bounds.Width = parentBounds.Width;

            return bounds;
        }
        set
        {
            // The setter passes the value straight through, so any X or Width set here is replaced
            // by the parent's values on the next get.
            base.BoundingBox = value;
        }
    }

    protected override IComponent ResizeParentRef {
        get {
            IComponent parent = this.Parent;
            if (parent == null)
                return null;

            IDesignerHost host = this.DesignerHost;
            if (host == null)
                return parent;

            // With a parent designer the grandparent is returned; without one, the parent itself.
            ReportItemDesigner parentDesigner = host.GetDesigner(parent) as ReportItemDesigner;
            if (parentDesigner == null)
                return parent;
            else
                return parentDesigner.Parent;
        }
    }
}
