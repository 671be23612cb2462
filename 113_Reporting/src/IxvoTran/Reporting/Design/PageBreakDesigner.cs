using System;

using System.Drawing;
using System.Windows.Forms;
using System.ComponentModel;
using System.ComponentModel.Design;

namespace IxvoTran.Reporting.Design
{
    internal class PageBreakDesigner : ReportItemDesigner
    {
        /// <summary>
        /// Initializes a new instance of the <see cref="PageBreakDesigner"/> class.
        /// </summary>
        public PageBreakDesigner()
        {
        }

        /// <summary>
        /// Determines whether a point hits the item. 
        /// </summary>
        /// <param name="info">Hit testing information.</param>
        /// <returns><b>true</b> if the point hits the item, <b>false</b> otherwise.</returns>
        public override bool HitTest(HitTestInfo info)
        {
            // PageBreak has no text, but does have a location,
            // so use the location (Y) to perfrom hit testing

            RectangleF rect = BoundingBox;

            ITransformService transform = TransformService;
            if (transform == null)
                return false;

            // A page break has zero height, so the box is widened by one adornment width converted
            // to document units. Without this, only an exact Y would register a hit.
            float inflate = transform.ClientToDocument(ReportItemDesigner.AdornmentDimensions.Width);
            rect.Inflate(inflate, inflate);

            if (!rect.Contains(info.X, info.Y))
                return false;

            info.HitElement = Component;

            // A locked page break can still be hit and selected, but it gets no move glyph, so it
            // cannot be dragged.
            if (!Locked)
                info.HitGlyph = HitMove;

            return true;
        }

        /// <summary>
        /// Queries the current cursor for a hit element.
        /// </summary>
        /// <param name="hitObject">A reference to the HitGlyph property of a <see cref="HitTestInfo"/> object.</param>
        /// <returns>A <see cref="Cursor"/> object for the hit element.</returns>
        public override Cursor GetCursor(object hitObject)
        {
            if (hitObject == HitMove)
                return Cursors.HSplit;

            return Cursors.Default;
        }

        /// <summary>
        /// Called by the managing control for indicating that a drag operation has occured.
        /// </summary>
        /// <param name="hitObject">An object returned by the HitTest method.</param>
        /// <param name="xoffset">Horizontal amount in report units the bounding box has been dragged.</param>
        /// <param name="yoffset">Vertical amount in report units the bounding box has been dragged.</param>
        /// <param name="x">The x-coordinate (in pixels) where the dragging started.</param>
        /// <param name="y">The y-coordinate (in pixels) where the dragging started.</param>
        public override void Drag(object hitObject, 
            float xoffset, float yoffset, float x, float y)
        {
            DesignerTransaction trans = null;

            IDesignerHost designer = DesignerHost;
            // A transaction is opened only for a move, and nothing is changed unless one exists.
            // Without a designer host the drag does nothing.
            if (designer != null && hitObject == HitMove)
                trans = designer.CreateTransaction("Move " + Component.Site.Name);

            if (trans != null)
            {
                try
                {
                    if (hitObject == HitMove)
                    {
                        PropertyDescriptor boundsProp = GetProperty(Component, "Location");
                        if (boundsProp != null)
                        {
                            // Only Y changes; the horizontal drag offset is ignored because a page
                            // break spans the whole width of its parent.
                            Location loc = (Location)boundsProp.GetValue(Component);
                            loc.Y += yoffset;

                            if (SnapToGrid)
                            {
                                SizeF size = GridSizeInReportUnits;
                                // When snapping is on, Y is snapped after the offset is added, so
                                // the stored value lies on the grid and not just the amount it
                                // moved.
                                loc.Y = Utilities.Align(loc.Y, size.Height);
                            }

                            boundsProp.SetValue(Component, loc);

                        }
                    }

                    // Dispose in the finally block runs even if Commit is never reached, which
                    // lets the designer discard an unfinished transaction.
                    trans.Commit();
                }
                finally
                {
                    ((IDisposable)trans).Dispose();
                }
            }
        }

        /// <summary>
        /// Draws the design representation of the item.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object used for drawing.</param>
        /// <param name="context">A context structure.</param>
        public override void DrawDesign(Graphics graphics, DrawContext context)
        {
            PropertyDescriptor locProp = GetProperty("Location");
            if (locProp == null)
                return;

            Location loc = (Location)locProp.GetValue(Component);

            string dummyText = "(page break)";
            Font dummyFont = new Font(context.FontName, 7.5f, GraphicsUnit.Point);
            SizeF dummyTextSize = graphics.MeasureString(dummyText, dummyFont);
            // One client unit converted to document units; the label is lifted by this much so it
            // sits above the line and does not overlap it.
            float one = 1.0f;

            ITransformService transform = TransformService;
            if (transform != null)
                one = transform.ClientToDocument(one);

            // The black label box is drawn first so the white text drawn next shows up against it.
            graphics.FillRectangle(GdiObjects.BlackBrush, 0, loc.Y - dummyTextSize.Height - one,
                dummyTextSize.Width, dummyTextSize.Height);
            graphics.DrawString(dummyText, dummyFont, GdiObjects.WhiteBrush,
                0, loc.Y - dummyTextSize.Height - one);
            dummyFont.Dispose();

            Pen pen = new Pen(Color.Black, 0.0f);
            graphics.DrawLine(pen, 0, loc.Y, ParentWidth, loc.Y);
            pen.Dispose();

            base.DrawDesign(graphics, context);

            DrawOrderingNumber(graphics);
        }

        /// <summary>
        /// Draws custom designer adornments, such as selection handles.
        /// </summary>
        /// <param name="graphics">The <see cref="Graphics"/> object used for drawing.</param>
        public override void DrawAdornments(Graphics graphics)
        {
            if (!IsSelected)
                return;

            if (!Locked)
            {
                PropertyDescriptor locProp = GetProperty("Location");
                if (locProp == null)
                    return;

                Location loc = (Location)locProp.GetValue(Component);
                ControlPaintEx.DrawGrabHandle(graphics, new PointF(0, loc.Y),
                    ReportItemDesigner.AdornmentDimensions, IsPrimary, true);
                ControlPaintEx.DrawGrabHandle(graphics, new PointF(ParentWidth, loc.Y),
                    ReportItemDesigner.AdornmentDimensions, IsPrimary, true);
            }
        }

        public override void DrawDragFeedback(Graphics graphics, 
            object hitGlyph, PointF mouseOffset, PointF mouse)
        {
            if (Locked)
                return;

            ITransformService transform = TransformService;
            if (transform == null)
                return;

            PropertyDescriptor locProp = GetProperty("Location");
            if (locProp == null)
                return;

            Location loc = (Location)locProp.GetValue(Component);
            Location p1 = new Location(0.0f, loc.Y);
            Location p2 = new Location(ParentWidth, loc.Y);

            SizeF size = GridSizeInReportUnits;

            if (hitGlyph == HitMove)
            {
                // Only Y follows the mouse, which matches Drag. Snapping here uses the same rule
                // as Drag, so the preview line shows where the break will land.
                p1.Y += mouseOffset.Y;
                p2.Y += mouseOffset.Y;

                if (SnapToGrid)
                {
                    p1 = new Location(
                        Utilities.Align(p1.X, size.Width),
                        Utilities.Align(p1.Y, size.Height));

                    p2 = new Location(
                        Utilities.Align(p2.X, size.Width),
                        Utilities.Align(p2.Y, size.Height));
                }
            }

            // The endpoints are in the item's local coordinates and are converted to document
            // space before drawing.
            p1 = transform.LocalToDocument(Component, p1);
            p2 = transform.LocalToDocument(Component, p2);

            graphics.DrawLine(DragPen,
                (PointF)p1, (PointF)p2);
        }

        /// <summary>
        /// Gets or sets the area that the component covers on the x and y axes.
        /// </summary>
        /// <value>The bounding box of the item.</value>
        /// <remarks>The <see cref="BoundingBox"/> property allows
        /// setting the Y coordinate of the <b>PageBreak</b>
        /// component. Width and height are not applicable and are
        /// ignored in the getter and the setter.</remarks>
        public override RectangleF BoundingBox
        {
            get
            {
                PropertyDescriptor locProp = GetProperty("Location");
                if (locProp == null)
                    return RectangleF.Empty;

                Location loc = (Location)locProp.GetValue(Component);
                // Height is zero and width comes from the parent, so only the Y value stored in
                // Location has any effect.
                return new RectangleF(0, loc.Y, ParentWidth, 0);
            }

            set
            {
                PropertyDescriptor locProp = GetProperty(Component, "Location");
                if (locProp != null)
                {
                    Location loc = (Location)locProp.GetValue(Component);
                    // Only Y is copied from the new value; X, width and height are dropped.
                    loc.Y = value.Y;
                    locProp.SetValue(Component, loc);
                }
            }
        }

        /// <summary>
        /// Gets the width of the parent of the page break component.
        /// </summary>
        private float ParentWidth
        {
            get
            {
                // Returns 0 without a designer host or when the parent has no BoundingBox, so the
                // line and grab handles shrink to a single point at x = 0.
                IDesignerHost designer = DesignerHost;
                if (designer == null)
                    return 0;

                IComponent parent = Parent;
                PropertyDescriptor boundsProp =
                    GetProperty(parent, "BoundingBox");
                if (boundsProp != null)
                    return ((RectangleF)boundsProp.GetValue(parent)).Width;

                return 0;
            }
        }
    }
}
