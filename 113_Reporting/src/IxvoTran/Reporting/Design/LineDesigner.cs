/*
 * Lets a line item be picked, moved and reshaped in the report designer by working on its two
 * endpoints rather than on a rectangle. HitTest measures the pointer's distance to the segment. On
 * a selected line it tags the start handle, the end handle or the whole line with a glyph marker.
 * GetCursor, DrawDragFeedback and Drag then branch on that marker. StartPoint and EndPoint read
 * and write the component's own properties through property descriptors, turning percent X values
 * into parent-relative absolute values and back. A change of the report's MeasureUnit is passed on
 * as a change to both endpoint properties.
 */
using System;
using System.ComponentModel;
using System.ComponentModel.Design;
using System.Drawing;
using System.Windows.Forms;

using IxvoTran.Reporting;

namespace IxvoTran.Reporting.Design
{
    class LineDesigner : ReportItemDesigner
    {
        /// <summary>
        /// Identity-only markers put into HitTestInfo.HitGlyph and compared by reference, together
        /// with the inherited HitMove, in GetCursor, Drag and DrawDragFeedback.
        /// </summary>
        private static readonly object HitStart = new object();
        private static readonly object HitEnd = new object();

        public LineDesigner()
        {
        }

        public override void DrawDesign(Graphics graphics, DrawContext context)
        {
            base.DrawDesign(graphics, context);
            DrawOrderingNumber(graphics);
        }

        public override bool HitTest(HitTestInfo info)
        {
            Location start = StartPoint;
            Location end = EndPoint;

            RectangleF br = BoundingBox;
            // The adornment width, converted from client to document units, serves both as the hit
            // tolerance around the segment and as the side of the square endpoint handles.
            float dist = info.ClientToDocument(ReportItemDesigner.AdornmentDimensions.Width);
            // A cheap bounding-box test rejects far points before the exact distance is computed.
            // The inflation also gives a horizontal or vertical line, whose box has zero height or
            // width, some thickness.
            br.Inflate(dist / 2, dist / 2);

            if (!br.Contains(info.X, info.Y))
                return false;

            float d = DistToLineSegment(
                new PointF(info.X, info.Y),
                new PointF(start.X, start.Y),
                new PointF(end.X, end.Y));

            // Points farther than the full tolerance from the segment are a miss.
            if (d > dist)
                return false;

            info.HitElement = Component;
            
            // An unselected line shows no endpoint handles, so any hit is treated as a move. A
            // locked line still reports a hit, so it can be selected, but it gets no glyph and so
            // cannot be dragged.
            if (!IsSelected)
            {
                if (!Locked)
                    info.HitGlyph = HitMove;
                return true;
            }
            else
            {
                float halfSide = dist / 2;

                // A square handle of side dist is centred on the start point, then re-centred on
                // the end point. Start is tested first, so where both handles overlap on a very
                // short line, the start handle wins.
                RectangleF handle = new RectangleF(start, new SizeF(dist, dist));
                handle.Offset(-halfSide, -halfSide);

                if (handle.Contains(info.X, info.Y))
                {
                    if (!Locked)
                        info.HitGlyph = HitStart;
                    return true;
                }

                handle.X = end.X - halfSide;
                handle.Y = end.Y - halfSide;

                if (handle.Contains(info.X, info.Y))
                {
                    if (!Locked)
                        info.HitGlyph = HitEnd;
                    return true;
                }

                // A hit on the body of a selected line, away from both handles, moves the whole
                // line.
                if (!Locked)
                    info.HitGlyph = HitMove;
                return true;
            }
        }

        internal override void OnComponentChanging(
            object sender, ComponentChangingEventArgs e)
        {
            base.OnComponentChanging(sender, e);

            // When the report's MeasureUnit changes, listeners for component changes are also told
            // that this line's StartPoint and EndPoint change. The changing notices here pair with
            // the changed notices in OnComponentChanged.
            if (e.Component == Report &&
                e.Member != null &&
                e.Member.Name == "MeasureUnit")
            {
                IComponentChangeService changeSvc = ComponentChangeService;
                if (changeSvc != null)
                {
                    changeSvc.OnComponentChanging(
                        Component,
                        GetProperty("StartPoint"));

                    changeSvc.OnComponentChanging(
                        Component,
                        GetProperty("EndPoint"));
                }
            }
        }

        internal override void OnComponentChanged(
            object sender,
            ComponentChangedEventArgs e)
        {
            base.OnComponentChanged(sender, e);

            if (e.Component == Report &&
                e.Member != null &&
                e.Member.Name == "MeasureUnit")
            {
                IComponentChangeService changeSvc = ComponentChangeService;
                if (changeSvc != null)
                {
                    // Old and new values are passed as null, so the notice only says which
                    // property changed.
                    changeSvc.OnComponentChanged(
                        Component,
                        GetProperty("StartPoint"),
                        null, null);

                    changeSvc.OnComponentChanged(
                        Component,
                        GetProperty("EndPoint"),
                        null, null);
                }
            }
        }

        /// <summary>
        /// Plain Euclidean distance; for example, (0,0) to (3,4) gives 5.
        /// </summary>
        static float Distance(PointF pt1, PointF pt2)
        {
            return (float)Math.Sqrt((pt1.X - pt2.X) * (pt1.X - pt2.X) +
                (pt1.Y - pt2.Y) * (pt1.Y - pt2.Y));
        }

        /// <summary>
        /// Returns the shortest distance from pt to the segment p1–p2. This is the perpendicular
        /// distance when the foot of the perpendicular falls inside the segment, and otherwise the
        /// distance to the nearer endpoint.
        /// </summary>
        static float DistToLineSegment(PointF pt, PointF p1, PointF p2)
        {
            float startX = p1.X, endX = p2.X;
            float startY = p1.Y, endY = p2.Y;

            float dist; 
            // A, B and C are the coefficients of the line A·x + B·y + C = 0 through both points. A
            // is zero for a horizontal segment, B for a vertical one, and both when the points
            // coincide.
            double A = startY - endY;
            double B = endX - startX;
            double C = startX * endY - startY * endX;
            // 1e-5 is the tolerance for treating a coefficient as zero. Near-coincident endpoints
            // reduce to a point-to-point distance.
            if (Math.Abs(A) < 1e-5 && Math.Abs(B) < 1e-5)
            {
                dist = Distance(p1, pt);
            }
            else if (Math.Abs(A) < 1e-5)
            {
                // Horizontal segment: outside its X range the nearer endpoint decides; inside it
                // the vertical offset is the distance.
                if ((pt.X > startX && pt.X > endX) || 
                    (pt.X < startX && pt.X < endX))
                    dist = Math.Min(Distance(p1, pt), Distance(p2, pt));
                else
                    dist = Math.Abs(startY - pt.Y);
            }
            else if (Math.Abs(B) < 1e-5)
            {
                // Vertical segment: the same rule with the axes swapped.
                if ((pt.Y > startY && pt.Y > endY) || 
                    (pt.Y < startY && pt.Y < endY))
                    dist = Math.Min(Distance(p1, pt), Distance(p2, pt));
                else
                    dist = Math.Abs(startX - pt.X);
            }
            else
            {
                // Computes the foot of the perpendicular from pt onto the line; A is non-zero
                // here, so x can be solved from the line equation. Example: segment (0,0)–(2,2)
                // gives A=-2, B=2, C=0. For pt (2,0), y = (0 + 8 - 0)/8 = 1 and x = (0 - 2)/(-2) =
                // 1, so the foot is (1,1) and the distance is √2.
                double _y = (A * A * pt.Y - A * B * pt.X - B * C) / (A * A + B * B);
                double _x = (- C - B * _y) / A;

                // Both products are zero or negative only when the foot lies between the endpoints
                // on each axis, that is, on the segment itself.
                if ((_x - startX) * (_x - endX) <= 0 &&
                    (_y - startY) * (_y - endY) <= 0)
                    dist = Distance(pt, new PointF((float)_x, (float)_y));
                else
                    dist = Math.Min(Distance(p1, pt), Distance(p2, pt));
            }
            return dist;
        }

        public override Cursor GetCursor(object hitGlyph)
        {
            // A move shows the four-way cursor whatever the line's direction.
            if (hitGlyph == HitMove)
                return Cursors.SizeAll;

            Location start = StartPoint;
            Location end = EndPoint;

            // Endpoint handles get a resize cursor that follows the line's slope. Vertical lines
            // are checked first, which also keeps the slope division below from dividing by zero.
            if (end.X == start.X)
                return Cursors.SizeNS;
            
            if (end.Y == start.Y)
                return Cursors.SizeWE;
            
            // The X values differ here. A positive slope maps to the NW–SE cursor and a negative
            // one to NE–SW; for example, start (0,0) and end (10,5) give 0.5 and SizeNWSE.
            float d = (float)(end.Y - start.Y) / (end.X - start.X);
            if (d > 0)
                return Cursors.SizeNWSE;
            else
                return Cursors.SizeNESW;
        }

        public override void Drag(object hitGlyph, float xoffset, float yoffset, float x, float y)
        {
            // A transaction is opened only for a known glyph when a designer host exists.
            // Otherwise the drag changes nothing.
            DesignerTransaction transaction = null;
            IDesignerHost host = DesignerHost;
            if (host != null)
            {
                if (hitGlyph == HitStart || hitGlyph == HitEnd)
                {
                    transaction = host.CreateTransaction("Resize " + Component.Site.Name);
                }
                else if (hitGlyph == HitMove)
                {
                    transaction = host.CreateTransaction("Move " + Component.Site.Name);
                }
            }

            // The using block disposes the transaction even if a setter throws, so an uncommitted
            // transaction is cancelled rather than left open.
            if (transaction != null)
            using (transaction)
            {
                // HitMove shifts both endpoints by the same offset; a handle glyph shifts only its
                // own endpoint.
                if (hitGlyph == HitStart || hitGlyph == HitMove)
                {
                    Location p = StartPoint;
                    p.X += xoffset;
                    // Units are set to Document with the offset. The StartPoint setter then puts
                    // back the stored Y unit, and for a percent X it converts the value back into
                    // a percentage.
                    p.XUnit = MeasureUnit.Document;
                    p.Y += yoffset;
                    p.YUnit = MeasureUnit.Document;

                    // Each endpoint is snapped to the grid on its own.
                    if (SnapToGrid)
                    {
                        SizeF gridSize = GridSizeInReportUnits;
                        p.X = Utilities.Align(p.X, gridSize.Width);
                        p.Y = Utilities.Align(p.Y, gridSize.Height);
                    }

                    StartPoint = p;
                }

                if (hitGlyph == HitEnd || hitGlyph == HitMove)
                {
                    Location p = EndPoint;
                    p.X += xoffset;
                    p.XUnit = MeasureUnit.Document;
                    p.Y += yoffset;
                    p.YUnit = MeasureUnit.Document;

                    if (SnapToGrid)
                    {
                        SizeF gridSize = GridSizeInReportUnits;
                        p.X = Utilities.Align(p.X, gridSize.Width);
                        p.Y = Utilities.Align(p.Y, gridSize.Height);
                    }

                    EndPoint = p;
                }

                // Both endpoint changes are committed together as one transaction.
                transaction.Commit();
            }
        }

        public override void DrawAdornments(Graphics graphics)
        {
            // Grab handles are drawn only on a selected, unlocked line, one at each endpoint.
            if (IsSelected)
            {
                if (!Locked)
                {
                    ControlPaintEx.DrawGrabHandle(
                        graphics,
                        StartPoint,
                        AdornmentDimensions,
                        IsPrimary, true);

                    ControlPaintEx.DrawGrabHandle(
                        graphics,
                        EndPoint,
                        AdornmentDimensions,
                        IsPrimary, true);
                }
            }
        }

        /// <summary>
        /// Draws a preview of the dragged line without changing the component, using the pointer
        /// offset and grid snapping in the same way as Drag.
        /// </summary>
        public override void DrawDragFeedback(Graphics graphics, object hitGlyph, PointF mouseOffset, PointF mouse)
        {
            if (Locked)
                return;

            ITransformService ts = TransformService;
            if (ts == null)
                return;

            Location start = StartPoint;
            Location end = EndPoint;

            if (hitGlyph == HitStart || hitGlyph == HitMove)
            {
                start.X += mouseOffset.X;
                start.Y += mouseOffset.Y;
                if (SnapToGrid)
                {
                    SizeF gridSize = GridSizeInReportUnits;
                    start = new Location(Utilities.Align(start.X, gridSize.Width), Utilities.Align(start.Y, gridSize.Height));
                }
            }

            if (hitGlyph == HitEnd || hitGlyph == HitMove)
            {
                end.X += mouseOffset.X;
                end.Y += mouseOffset.Y;

                // For a move, the end is rebuilt from the (possibly snapped) start plus the
                // original start-to-end vector, so the preview keeps the line's length and
                // direction.
                if (hitGlyph == HitMove)
                {
                    end = start;
                    end.X = end.X + (EndPoint.X - StartPoint.X);
                    end.Y = end.Y + (EndPoint.Y - StartPoint.Y);
                }
                else if (SnapToGrid)
                {
                    SizeF gridSize = GridSizeInReportUnits;
                    end = new Location(Utilities.Align(end.X, gridSize.Width), Utilities.Align(end.Y, gridSize.Height));
                }
            }

            // The endpoints are in the item's local coordinates and are converted to document
            // coordinates before drawing with the drag pen.
            start = ts.LocalToDocument(Component, start);
            end = ts.LocalToDocument(Component, end);

            graphics.DrawLine(DragPen, start, end);
        }

        public override RectangleF BoundingBox
        {
            get
            {
                // The box spans both endpoints, and a horizontal or vertical line gives zero
                // height or width. Example: start (5,2) and end (1,8) give X=1, Y=2, W=4, H=6.
                RectangleF bbox = new RectangleF();
                Location start = StartPoint;
                Location end = EndPoint;

                bbox.X = Math.Min(start.X, end.X);
                bbox.Y = Math.Min(start.Y, end.Y);
                bbox.Width = Math.Abs(end.X - start.X);
                bbox.Height = Math.Abs(end.Y - start.Y);
                return bbox;
            }
            set
            {
                // Setting the box puts the start at the top-left and the end at the bottom-right
                // corner, so the line lies along that diagonal whatever its earlier direction.
                StartPoint = new Location(value.X, value.Y);
                EndPoint = new Location(value.X + value.Width, value.Y + value.Height);
            }
        }

        /// <summary>
        /// Design-only wrapper over the component's StartPoint property, reached by descriptor. It
        /// returns Location.Empty when the property is missing or is not a Location.
        /// </summary>
        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        Location StartPoint
        {
            get
            {
                Location location = Location.Empty;
                PropertyDescriptor pd = GetProperty(Component, "StartPoint");
                if (pd != null && pd.PropertyType == typeof(Location))
                {
                    location = (Location)pd.GetValue(Component);

                    // A percent X is turned into an absolute value using the width of the parent's
                    // BoundingBox, while Y is returned as stored. For example, 25 percent of a
                    // parent 200 wide gives X = 50.
                    if (location.XUnit == MeasureUnit.Percent || location.XUnit == MeasureUnit.PercentRemainder)
                    {
                        IComponent parent = Parent;
                        if (parent != null)
                        {
                            PropertyDescriptor pdBounds = GetProperty(parent, "BoundingBox");
                            if (pdBounds != null)
                            {
                                location.X = ((RectangleF)pdBounds.GetValue(parent)).Width * location.X / 100;
                            }
                        }
                    }
                }
                return location;
            }
            set
            {
                PropertyDescriptor pd = GetProperty(Component, "StartPoint");
                if (pd != null && pd.PropertyType == typeof(Location))
                {
                    Location oldValue = (Location)pd.GetValue(Component);
                    // The inverse of the getter: when the stored X is a percentage, the incoming
                    // absolute X is divided back by the parent width (50 in a 200-wide parent
                    // gives 25) and the stored percent unit is restored.
                    if (oldValue.XUnit == MeasureUnit.Percent || oldValue.XUnit == MeasureUnit.PercentRemainder)
                    {
                        IComponent parent = Parent;
                        if (parent != null)
                        {
                            PropertyDescriptor pdBounds = GetProperty(parent, "BoundingBox");
                            if (pdBounds != null)
                            {
                                RectangleF bounds = (RectangleF)pdBounds.GetValue(parent);
                                value.X = value.X * 100 / bounds.Width;
                                value.XUnit = oldValue.XUnit;
                            }
                        }
                    }
                    // The Y unit is always kept from the stored value, replacing the Document unit
                    // that Drag sets.
                    value.YUnit = oldValue.YUnit;
                    pd.SetValue(Component, value);
                }
            }
        }

        /// <summary>
        /// Same conversions as StartPoint, applied to the component's EndPoint property.
        /// </summary>
        [DesignOnly(true)]
        [Browsable(false)]
        [DesignerSerializationVisibility(DesignerSerializationVisibility.Hidden)]
        Location EndPoint
        {
            get
            {
                Location location = Location.Empty;
                PropertyDescriptor pd = GetProperty(Component, "EndPoint");
                if (pd != null && pd.PropertyType == typeof(Location))
                {
                    location = (Location)pd.GetValue(Component);

                    if (location.XUnit == MeasureUnit.Percent || location.XUnit == MeasureUnit.PercentRemainder)
                    {
                        IComponent parent = Parent;
                        if (parent != null)
                        {
                            PropertyDescriptor pdBounds = GetProperty(parent, "BoundingBox");
                            if (pdBounds != null)
                            {
                                location.X = ((RectangleF)pdBounds.GetValue(parent)).Width * location.X / 100;
                            }
                        }
                    }
                }
                return location;
            }
            set
            {
                PropertyDescriptor pd = GetProperty(Component, "EndPoint");
                if (pd != null && pd.PropertyType == typeof(Location))
                {
                    Location oldValue = (Location)pd.GetValue(Component);
                    if (oldValue.XUnit == MeasureUnit.Percent || oldValue.XUnit == MeasureUnit.PercentRemainder)
                    {
                        IComponent parent = Parent;
                        if (parent != null)
                        {
                            PropertyDescriptor pdBounds = GetProperty(parent, "BoundingBox");
                            if (pdBounds != null)
                            {
                                RectangleF bounds = (RectangleF)pdBounds.GetValue(parent);
                                value.X = value.X * 100 / bounds.Width;
                                value.XUnit = oldValue.XUnit;
                            }
                        }
                    }
                    value.YUnit = oldValue.YUnit;
                    pd.SetValue(Component, value);
                }
            }
        }
    }
}
