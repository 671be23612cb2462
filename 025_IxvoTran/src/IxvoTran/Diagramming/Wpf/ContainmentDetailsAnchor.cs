/*
 * Keeps a child node at fixed distances from chosen edges of its master node. UpdateFromChild
 * records the four gaps between the two bounding rectangles in margins. UpdateFromMaster then
 * reapplies those gaps to the edges the anchor flags select, so it needs UpdateFromChild or a load
 * to have run first. Flags and margins are written to and read back from both XML and JSON.
 */
using IxvoTran.Json.Wpf;
using System.Windows;
using System.Xml;

namespace IxvoTran.Diagramming.Wpf
{
    /// <summary>
    /// The standard containment strategy - keeps distance between
    /// the specified edge(s) of the child node and the master node
    /// while the master node is resized or transformed.
    /// </summary>
    internal class ContainmentDetailsAnchor : ContainmentDetails
    {
        /// <summary>
        /// With the parameterless constructor this stays at the enum's zero value, so no edge test
        /// in UpdateFromMaster passes until a Load method sets it.
        /// </summary>
        private GroupAnchorStyles anchorStyles;
        /// <summary>
        /// Inward gaps from each master edge: Left and Top run from the master's left/top to the
        /// child's, Right and Bottom from the child's right/bottom to the master's.
        /// </summary>
        private Thickness margins;

        internal ContainmentDetailsAnchor(GroupAnchorStyles anchorStyles)
        {
            this.anchorStyles = anchorStyles;
        }

        internal ContainmentDetailsAnchor()
        {
        }

        internal override void UpdateFromChild(DiagramNode child, DiagramNode master)
        {
            Rect cb = child.Bounds;
            Rect mb = master.Bounds;

            ContainerNode containerMaster = master as ContainerNode;
            // For a rotated container, the child's center is turned back by the negative angle
            // around the container's center, so margins are measured in the unrotated frame; if
            // the container ignores rotation, the child's own center and the master's rotated
            // bounds are used instead.
            if (containerMaster != null && containerMaster.GetRotationAngle() != 0)
            {
                var p = InternalUtils.RotatePointAt(
                    child.GetCenter(), containerMaster.GetCenter(),
                    -containerMaster.GetRotationAngle());

                // if master container rotation is ignored, 
                // don't rotate child point
                if (containerMaster.IgnoreRotation)
                    p = child.GetCenter();
                cb = Utilities.NewRect(p, cb.Size);

                if (containerMaster.IgnoreRotation)
                    mb = containerMaster.GetRotatedBounds();
            }

            // Example: master (0,0)-(100,100) and child (10,20)-(40,60) give Left 10, Top 20,
            // Right 60, Bottom 40.
            margins.Left = cb.Left - mb.Left;
            margins.Top = cb.Top - mb.Top;
            margins.Right = mb.Right - cb.Right;
            margins.Bottom = mb.Bottom - cb.Bottom;
        }

        internal override void UpdateFromMaster(DiagramNode child, DiagramNode master)
        {
            double ml, mt, mr, mb;
            ml = margins.Left;
            mt = margins.Top;
            mr = margins.Right;
            mb = margins.Bottom;

            Rect mBounds = master.Bounds;
            Rect rect = child.Bounds;

            if ((anchorStyles & GroupAnchorStyles.Left) != 0)
            {
                rect.X = mBounds.Left + ml;
            }

            if ((anchorStyles & GroupAnchorStyles.Top) != 0)
            {
                rect.Y = mBounds.Top + mt;
            }

            // Continuing the example with the master grown to (0,0)-(200,200): Left plus Right
            // gives X 10 and right 140, stretching the width to 130; Right alone keeps width 30
            // and moves the left edge to 110.
            double right = mBounds.Right - mr;
            if ((anchorStyles & GroupAnchorStyles.Right) != 0)
            {
                if ((anchorStyles & GroupAnchorStyles.Left) == 0)
                    rect = Utilities.FromLTRB(
                        right - rect.Width, rect.Top, right, rect.Bottom);
                else
                    rect = Utilities.FromLTRB(
                        rect.Left, rect.Top, right, rect.Bottom);
            }

            double bottom = mBounds.Bottom - mb;
            if ((anchorStyles & GroupAnchorStyles.Bottom) != 0)
            {
                if ((anchorStyles & GroupAnchorStyles.Top) == 0)
                    rect = Utilities.FromLTRB(
                        rect.Left, bottom - rect.Height, rect.Right, bottom);
                else
                    rect = Utilities.FromLTRB(
                        rect.Left, rect.Top, rect.Right, bottom);
            }

            child.SetBounds(rect);
        }

        internal override void SaveToXml(XmlElement xmlElement, XmlPersistContext context)
        {
            context.WriteEnum(anchorStyles, "AnchorStyles", xmlElement);
            context.WriteThickness(margins, "Margins", xmlElement);
        }

        internal override void LoadFromXml(XmlElement xmlElement, XmlPersistContext context)
        {
            anchorStyles = (GroupAnchorStyles)context.ReadEnum("AnchorStyles", xmlElement);
            margins = context.ReadThickness("Margins", xmlElement);
        }

        internal override void SaveToJson(JsonObject obj, JsonPersistContext context)
        {
            obj.Add("anchorStyles", (int)anchorStyles);
            obj.Add("margins", context.WriteThickness(margins));
        }

        internal override void LoadFromJson(JsonObject obj, JsonPersistContext context)
        {
            anchorStyles = (GroupAnchorStyles)(int)obj["anchorStyles"];
            margins = context.ReadThickness(obj["margins"]);
        }
    }
}
