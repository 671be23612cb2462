using System;
using System.Collections.Generic;
using System.Drawing;
using System.Drawing.Drawing2D;

namespace IxvoTran.Mapping.WinForms
{
    /// <summary>
    /// Represents a System.Drawing.Graphics-based implementation of the 
    /// ICanvas interface.
    /// </summary>
    public class GdiCanvas : ICanvasWithPalette<Color>
    {
        /// <summary>
        /// Constructs a GdiCanvas instance.
        /// </summary>
        /// <param name="graphics">The underlying Graphics object for this canvas.</param>
        public GdiCanvas(Graphics graphics, System.Drawing.Point zoomOffset)
        {
            // The Graphics and zoomOffset given here are used by every drawing call. Transform and
            // ZoomFactor must be assigned before drawing. The drawing methods call Transform
            // directly. With ZoomFactor left at 0, DrawLabel returns early and lines with a
            // positive pen width are skipped.
            Graphics = graphics;
            this.zoomOffset = zoomOffset;
        }

        Graphics graphics;
        Pen pen;
        SolidBrush brush;
        /// <summary>
        /// In device pixels; it is subtracted from device coordinates in DrawString and
        /// UpdateLabel.
        /// </summary>
        System.Drawing.Point zoomOffset;
        double zoomFactor;
        Matrix transform;

        IPalette<Color> palette = new GdiPalette();
        Color fillColor = Color.White;
        Color lineColor = Color.Black;
        TextAlignment horzTextAlignment = TextAlignment.Center;
        TextAlignment vertTextAlignment = TextAlignment.Center;
        /// <summary>
        /// NaN means the value is not yet computed. GetPixelSize fills it on the first call and
        /// keeps it for the life of this canvas.
        /// </summary>
        double pixelSize = double.NaN;

        #region ICanvas Members

        /// <summary>
        /// Gets or sets the Graphics object associated with the canvas.
        /// </summary>
        public Graphics Graphics
        {
            get { return graphics; }
            set { graphics = value; }
        }

        /// <summary>
        /// Gets or sets the canvas zoom factor.
        /// </summary>
        public double ZoomFactor
        {
            get { return zoomFactor; }
            set { zoomFactor = value; }
        }

        /// <summary>
        /// Gets or sets the canvas transformation matrix.
        /// </summary>
        public Matrix Transform
        {
            get { return transform; }
            set { transform = value; }
        }

        /// <summary>
        /// Draws a text string at a given point.
        /// </summary>
        /// <param name="s">String to be drawn.</param>
        /// <param name="point">Text point.</param>
        /// <param name="bounds">Text bounds.</param>
        /// <param name="fontName">Font name.</param>
        /// <param name="fontSize">Font size.</param>
        public void DrawString(
            string s, 
            Point point, 
            Rect bounds, 
            string fontName, 
            double fontSize)
        {
            // Abort if no text to draw
            if (string.IsNullOrEmpty(s))
                return;

            PointF pointF = new PointF((float)point.X, (float)point.Y);

            // Given point is in logical coordinates, first transform it using transform matrix
            PointF[] pointFs = new PointF[] { pointF };
            Transform.TransformPoints(pointFs);
            Graphics.TransformPoints(System.Drawing.Drawing2D.CoordinateSpace.Device, System.Drawing.Drawing2D.CoordinateSpace.World, pointFs);
            pointF = pointFs[0];

            // Apparently World transform in the matrix already includes
            // zoomOffset so it has to be substraced
            pointF.X -= zoomOffset.X;
            pointF.Y -= zoomOffset.Y;

            // Calculate needed label rectangle
            Rectangle rectangle = new Rectangle();
            // When bounds is null the rectangle stays empty and the width test below is skipped,
            // so the text is always drawn.
            if (bounds != null)
                rectangle = ToRectangle(Graphics, bounds);

            // Save graphics state
            GraphicsState state = Graphics.Save();
            // The point is already in device pixels, so the world transform is cleared while
            // drawing; Restore brings it back.
            Graphics.ResetTransform();

            Font font = new Font(fontName, (float)fontSize);
            bool canDraw = true;

            // Perform label hiding only if bounding box is not null (use for editing)
            if (bounds != null)
            {
                float width = Graphics.MeasureString(s, font).Width;
                // Text is hidden when its measured width is more than 120% of the bounds width.
                // With bounds 100 pixels wide, text 120 pixels wide is drawn and text 121 pixels
                // wide is not.
                if ((width) > rectangle.Width * 1.2)
                    canDraw = false;
            }

            if (canDraw)
            {
                // Draw the string
                StringFormat format = new StringFormat() { Alignment = (StringAlignment)horzTextAlignment, LineAlignment = (StringAlignment)vertTextAlignment };
                Graphics.DrawString(
                    s,
                    font,
                    Brushes.Black,
                    pointF,
                    format);
                format.Dispose();
            }

            font.Dispose();

            // Restore graphics state
            Graphics.Restore(state);
        }


        /// <summary>
        /// Returns a point on a polyline in a given distance form the polyline origin.
        /// </summary>
        /// <param name="factor"></param>
        /// <param name="points"></param>
        /// <param name="point"></param>
        /// <param name="angle"></param>
        void PointOnPolyline(float factor, PointF[] points, out PointF point, out double angle)
        {
            // factor is a fraction of the total length. With 0.5 and a polyline 30 units long, the
            // point lies 15 units from the start.
            double distance = factor * PolylineLength(points);

            double currentLength = 0;
            for (int i = 0; i < points.Length - 1; i++)
            {
                PointF p0 = points[i];
                PointF p1 = points[i + 1];
                
                double segmentLen = Dist(p0, p1);

                // For a non-negative factor, currentLength is at most distance before each test. A
                // zero-length segment can never pass it, so the division below never sees
                // segmentLen 0.
                if (currentLength + segmentLen > distance)
                {
                    double vx = (p1.X - p0.X) / segmentLen;
                    double vy = (p1.Y - p0.Y) / segmentLen;

                    double segmentFactor = distance - currentLength;

                    point = new PointF(
                        (float)(p0.X + vx * segmentFactor),
                        (float)(p0.Y + vy * segmentFactor));

                    // The angle comes from the segment that holds the point, folded by
                    // AngleBetweenPoints into the range it returns.
                    angle = AngleBetweenPoints(p1, p0);
                    return;
                }

                currentLength += segmentLen;
            }

            // Reached when distance is not less than the full length, as with factor 1 or a
            // polyline of zero length. Points must hold at least one element here.
            point = points[0];
            angle = 0;
        }


        /// <summary>
        /// Returns the sum of the lengths of the lines in a polyline.
        /// </summary>
        /// <param name="points"></param>
        /// <returns></returns>
        double PolylineLength(PointF[] points)
        {
            double distance = 0;

            for (int i = 0; i < points.Length - 1; i++)
            {
                PointF p1 = points[i];
                PointF p2 = points[i + 1];
                distance += Dist(p1, p2);
            }

            return distance;
        }

        /// <summary>
        /// Returns the distance between two points.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        double Dist(PointF p1, PointF p2)
        {
            return Math.Sqrt((p1.X - p2.X) * (p1.X - p2.X) + (p1.Y - p2.Y) * (p1.Y - p2.Y));
        }

        /// <summary>
        /// Returns the angle of the slope of the line between two points.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="p2"></param>
        /// <returns></returns>
        double AngleBetweenPoints(PointF p1, PointF p2)
        {
            float xDiff = p2.X - p1.X;
            double angle = Math.Atan2(p2.Y - p1.Y, xDiff) * 180 / Math.PI;
            // Atan2 gives degrees in (-180, 180], and 180 minus that lies in [0, 360). Values
            // strictly between 90 and 270 are turned by 180, so the result lies in (-90, 90] or
            // [270, 360). Example: p1 (0,0) and p2 (10,10) give 45, then 135, then -45.
            angle = 180 - angle;

            if (angle > 90 && angle < 270)
                angle -= 180;

            return angle;
        }

        /// <summary>
        /// Returns all points of a polyline a distance apart.
        /// </summary>
        /// <param name="p1"></param>
        /// <param name="delta"></param>
        /// <param name="p2"></param>
        /// <param name="iterations"></param>
        /// <returns></returns>
        IEnumerable<Point> GetMoves(Point p1, Vector delta, Point p2, int iterations)
        {
            Point lastPosition = new Point(0, 0);
            Point currentPosition = p1;
            // Yields iterations + 1 positions starting at p1, then p2 if the last step did not
            // land on it. A segment of length 10 with step 4 gives iterations 2: positions at 0, 4
            // and 8, then the end point at 10.
            for (int i = 0; i <= iterations; i++)
            {
                yield return currentPosition;
                lastPosition = currentPosition;
                currentPosition = delta + currentPosition;
            }

            if (lastPosition != p2)
                yield return p2;
        }

        /// <summary>
        /// Calculates intersection of two labels in a bounding box for arranging labels.
        /// </summary>
        /// <param name="label"></param>
        /// <param name="bounds"></param>
        /// <param name="currentPos"></param>
        /// <param name="deviation"></param>
        /// <returns></returns>
        double ComputeIntersection(Label label, List<Rect> bounds, Point currentPos, double deviation)
        {
            // The clone lets the candidate box move without moving the label's own BoundingBox.
            Rect labelBound = label.BoundingBox.Clone();

            labelBound.SetCenter(currentPos);

            if (label.Rotate)
            {
                labelBound = GetRotatedBounds(labelBound, (float)label.RotationAngle);
            }

            double intersectionPenalty = 0;

            foreach (Rect bound in bounds)
            {
                if (labelBound.Intersects(bound))
                {
                    var intersection = labelBound.Intersect(bound);
                    double area = intersection.Width * intersection.Height;
                    // Each overlapping obstacle adds 999999 on top of the largest value so far, so
                    // the count of overlaps outweighs any area. Areas 50 then 20 give 1000049,
                    // then 2000048. A result below 999999 means no overlap, leaving only the
                    // deviation.
                    intersectionPenalty = Math.Max(intersectionPenalty, area) + 999999;
                }
            }

            return intersectionPenalty + deviation;
        }

        /// <summary>
        /// Calculates the most remote point to slide the label in.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="vector"></param>
        /// <returns></returns>
        double ComputeMostRemotePoint(Rect rect, Vector vector)
        {
            Point center = new Point((rect.XMin + rect.Width / 2), (rect.YMin + rect.Height / 2));

            Vector v1 = new Vector(center, new Point(rect.XMin, rect.YMin));
            Vector v2 = new Vector(center, new Point(rect.XMin + rect.Width, rect.YMin));
            Vector v3 = new Vector(center, new Point(rect.XMin + rect.Width, rect.YMin + rect.Height));
            Vector v4 = new Vector(center, new Point(rect.XMin, rect.YMin + rect.Height));

            List<double> lengths = new List<double>();
            lengths.Add((v1.X * vector.X + v1.Y * vector.Y) / vector.Length);
            lengths.Add((v2.X * vector.X + v2.Y * vector.Y) / vector.Length);
            lengths.Add((v3.X * vector.X + v3.Y * vector.Y) / vector.Length);
            lengths.Add((v4.X * vector.X + v4.Y * vector.Y) / vector.Length);

            lengths.Sort();

            return lengths[3];
        }

        /// <summary>
        /// Arranges the label of a shape.
        /// </summary>
        /// <param name="shape"></param>
        /// <param name="obstacles"></param>
        /// <returns></returns>
        public bool ArrangeLabel(Shape shape, List<Rect> obstacles)
        {
            Label label = shape.Label;
            Rect labelBound = label.BoundingBox.Clone();

            // Candidates are sampled every 4 units along the shape's points, and the lowest
            // penalty wins. The deviation is the distance from the original center, so among
            // overlap-free spots the nearest one is kept.
            double recordLength = Single.MaxValue;
            double step = 4;
            Point origin = new Point(labelBound.XMin + labelBound.Width / 2, labelBound.YMin + labelBound.Height / 2);
            Point recordPosition = origin;

            PointF[] shapePoints = ToPointFArray(shape.GetPoints());
            Transform.TransformPoints(shapePoints);

            List<Point> points = new List<Point>();
            foreach (PointF ps in shapePoints)
                points.Add(new Point(ps.X, ps.Y));

            // For a ZIndex 0 shape the first point is replaced by two points FontSize above and
            // below it, so candidates run along a vertical segment through that point.
            if (shape.ZIndex == 0)
            {
                points.Add(new Point(points[0].X, points[0].Y - label.FontSize));
                points.Add(new Point(points[0].X, points[0].Y + label.FontSize));
                points.Remove(points[0]);
            }
            for (int i = 0; i < points.Count - 1; i++)
            {
                Point pi = points[i];
                Point pj = points[i + 1];

                Vector v = new Vector(pi, pj);

                int iterations = (int)((v.Length) / step);
                v *= step / v.Length;

                foreach (Point currentPos in GetMoves(pi, v, pj, iterations))
                {
                    double intersectionPenalty = ComputeIntersection(label, obstacles, currentPos, currentPos.Distance(origin));

                    // The strict comparison keeps the earliest candidate on ties.
                    if (intersectionPenalty < recordLength)
                    {
                        recordPosition = currentPos;
                        recordLength = intersectionPenalty;
                    }
                }
            }

            // The best candidate is applied even when every candidate overlaps; the return value
            // reports whether an overlap-free spot was found.
            label.BoundingBox.SetCenter(recordPosition);

            // This matches the 999999 step in ComputeIntersection. It is true only when no
            // obstacle overlapped and the deviation is below 999999.
            return recordLength < 999999;
        }

        /// <summary>
        /// Returns the bounding rectangle of a rotated shape.
        /// </summary>
        /// <param name="rect"></param>
        /// <param name="angle"></param>
        /// <returns></returns>
        public Rect GetRotatedBounds(Rect rect, float angle)
        {
            // For angle 0 the same instance is returned, not a copy, so changing the result
            // changes the input.
            if (angle == 0)
                return rect;
            
            PointF[] points = new PointF[4];
            points[0] = new PointF((float)rect.XMin, (float)rect.YMin);
            points[1] = new PointF((float)rect.XMax, (float)rect.YMin);
            points[2] = new PointF((float)rect.XMax, (float)rect.YMax);
            points[3] = new PointF((float)rect.XMin, (float)rect.YMax);

            RotatePoints(points, ToPointF(rect.GetCenter()), angle);

            double minX = Math.Min(points[0].X, Math.Min(points[1].X, Math.Min(points[2].X, points[3].X)));
            double minY = Math.Min(points[0].Y, Math.Min(points[1].Y, Math.Min(points[2].Y, points[3].Y)));
            double maxX = Math.Max(points[0].X, Math.Max(points[1].X, Math.Max(points[2].X, points[3].X)));
            double maxY = Math.Max(points[0].Y, Math.Max(points[1].Y, Math.Max(points[2].Y, points[3].Y)));

            // This is the axis-aligned box of the rotated corners. A 10 by 2 rectangle rotated by
            // 90 degrees gives 2 by 10 around the same center. Rect takes min and max corners, as
            // in UpdateLabel.
            return new Rect(minX, minY, maxX, maxY);
        }

        /// <summary>
        /// Returns the size of a given text.
        /// </summary>
        /// <param name="text"></param>
        /// <param name="font"></param>
        /// <param name="format"></param>
        /// <returns></returns>
        SizeF MeasureString(string text, Font font, StringFormat format)
        {
            SizeF size = new Size(0, 0);
            SizeF tempSize = size;

            List<string> wordGroups = GetTextGroups(text);

            foreach (string texts in wordGroups)
            {
                // A width of int.MaxValue keeps GDI+ from wrapping inside a group.
                tempSize = Graphics.MeasureString(texts, font, int.MaxValue, format);
                size.Width = Math.Max(size.Width, tempSize.Width);
            }

            // Height is the last group's line height times the group count. With no groups the
            // size stays 0 by 0.
            size.Height = tempSize.Height * wordGroups.Count;

            return size;
        }


        /// <summary>
        /// Returns groups of words so that every group has at least 4 chars.
        /// </summary>
        /// <param name="text"></param>
        /// <returns></returns>
        List<string> GetTextGroups(string text)
        {
            string[] words = text.Split(' ');

            List<string> groups = new List<string>();

            string temp = string.Empty;
            foreach (string word in words)
            {
                // Words shorter than 4 characters are held and joined to the next longer word;
                // short words left at the end form their own group. "St of Main Road" gives "St of
                // Main" and "Road", "Main St" gives "Main" and "St", and empty text yields no
                // groups.
                if (word.Length < 4)
                {
                    temp = (temp + " " + word).Trim();
                }
                else
                {
                    groups.Add((temp + " " + word).Trim());
                    temp = string.Empty;
                }
            }

            if (temp.Length > 0)
                groups.Add(temp);

            return groups;
        }



        /// <summary>
        /// Rotates a given array of points.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="center"></param>
        /// <param name="angle"></param>
        static void RotatePoints(PointF[] points, PointF center, float angle)
        {
            Matrix rotatePoints = new Matrix();
            rotatePoints.RotateAt(angle, center);
            rotatePoints.TransformPoints(points);
            rotatePoints.Dispose();
        }

        /// <summary>
        /// Updates the bounding box of a shapes label.
        /// </summary>
        /// <param name="shape"></param>
        /// <returns></returns>
        public Rect UpdateLabel(Shape shape)
        {
            Label label = shape.Label;

            // A label that already has a BoundingBox is returned unchanged; it is recomputed only
            // after BoundingBox is set to null.
            if (label.BoundingBox != null)
                return label.BoundingBox;

            PointF location = new PointF(0, 0);
            double angle = 0;

            // Label.FontSize is in logical units
            PointF[] points = shape.ZIndex == 1 // Polygon
                ? ToPointFArray(shape.GetPoints())  // shape is polygon/line: use all nodes
                : new PointF[] { ToPointF(shape.GetCenter()) }; // shape is point: use the center
            Transform.TransformPoints(points);
            Graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                System.Drawing.Drawing2D.CoordinateSpace.World,
                points);
            // points are now in Device coordinates

            if (shape.ZIndex == 1)  // Polygon
            {
                // Lines and polygons take the point halfway along their nodes and a rotation angle
                // from that segment. DrawLabel rotates by this angle around the box center.
                PointOnPolyline(0.5f, points, out location, out angle);
                label.RotationAngle = angle;
            }
            else
            {
                location = points[0];
            }

            PointF pointF = new PointF(
                (float)location.X, 
                (float)location.Y);
            // This is the same offset as in DrawString, so the box uses the coordinates the text
            // is drawn in.
            pointF.X -= zoomOffset.X;
            pointF.Y -= zoomOffset.Y;

            // handle string alignment and aspects of the alignment such as 
            // when point label needs to have a vertical offset
            StringFormat stringFormat = new StringFormat();
            // Point labels are anchored at their top-left corner, so the text starts at the point
            // and extends right and down. Other labels are centered on the anchor.
            if (shape is Point)
                stringFormat.LineAlignment = stringFormat.Alignment = StringAlignment.Near;
            else
                stringFormat.LineAlignment = stringFormat.Alignment = StringAlignment.Center;

            Font font = new Font(label.FontName, (float)label.FontSize);

            SizeF size = new Size(0, 0);
            if (label.WordWrap)
                size = MeasureString(label.Text, font, stringFormat);
            else
                size = Graphics.MeasureString(label.Text, font, Int32.MaxValue, stringFormat);
            font.Dispose();

            double x = 0;
            switch (stringFormat.Alignment)
            {
                case StringAlignment.Near: x = pointF.X; break;
                case StringAlignment.Center: x = pointF.X - size.Width / 2; break;
                case StringAlignment.Far: x = pointF.X - size.Width; break;
            }

            double y = 0;
            switch (stringFormat.LineAlignment)
            {
                case StringAlignment.Near: y = pointF.Y; break;
                case StringAlignment.Center: y = pointF.Y - size.Height / 2; break;
                case StringAlignment.Far: y = pointF.Y - size.Height; break;
            }

            // Example: a centered 40 by 10 label at (100, 50) gives x 80, y 45 and the box (80,
            // 45)-(120, 55).
            RectangleF rect = new RectangleF((float)x, (float)y, size.Width, size.Height);
            stringFormat.Dispose();

            label.BoundingBox = new Rect(rect.X, rect.Y, rect.Right, rect.Bottom);
            return label.BoundingBox;
        }


        /// <summary>
        /// Draws a label.
        /// </summary>
        /// <param name="label"></param>
        public void DrawLabel(Label label)
        {
            // Abort if no text to draw
            if (string.IsNullOrEmpty(label.Text))
                return;

            if (!label.Visible)
                return;

            float fontSize = 0;
            // Zoom is rounded to the nearest 0.5 and capped at 1, so labels never grow beyond
            // FontSize. ZoomFactor 0.74 gives 0.5, and anything below 0.25 rounds to 0 so the
            // label is skipped.
            double zoomFactor = (Math.Round(ZoomFactor * 2.0, MidpointRounding.AwayFromZero) / 2.0); 
            zoomFactor = Math.Min(zoomFactor, 1);

            fontSize = (float)label.FontSize * (float)zoomFactor;

            if (fontSize == 0)
                return;

            Font font = new Font(label.FontName, fontSize);

            // Save graphics state
            GraphicsState state = Graphics.Save();

            PointF location = ToPointF(label.BoundingBox.GetLocation());
            PointF center = ToPointF(label.BoundingBox.GetCenter());

            if (label.Rotate)
            {
                // These three steps rotate about the box center rather than the origin; Restore
                // below undoes them.
                Graphics.TranslateTransform(center.X, center.Y);
                Graphics.RotateTransform((float)-label.RotationAngle);
                Graphics.TranslateTransform(-center.X, -center.Y);
            }

            // Text color comes from the pen set by SetPen, so SetPen must have been called before
            // a label is drawn.
            SolidBrush textBrush = new SolidBrush(pen.Color);
            StringFormat textFormat = new StringFormat() { Alignment = (StringAlignment)horzTextAlignment, LineAlignment = (StringAlignment)vertTextAlignment };
            if(!label.WordWrap)
                Graphics.DrawString(label.Text, font, textBrush, location, textFormat);
            else
            {
                List<string> textGroups = GetTextGroups(label.Text);

                foreach (string texts in textGroups)
                {
                    Graphics.DrawString(texts, font, textBrush, location, textFormat);
                    // Each group is drawn one font height lower, starting at the box's top-left
                    // corner.
                    location.Y += font.Height;
                }
            }

            // Restore graphics
            Graphics.Restore(state);

            textFormat.Dispose();
            textBrush.Dispose();
            font.Dispose();
        }

        /// <summary>
        /// Draws a point shape.
        /// </summary>
        /// <param name="point"></param>
        public void DrawPoint(Point point)
        {
            // Given point is in logical coordinates, first transform it using transform matrix
            PointF pointF = ToPointF(point);
            PointF[] pointFs = new PointF[] { pointF };
            Transform.TransformPoints(pointFs);
            pointF = pointFs[0];

            double radius = GetPixelSize() * 2;

            // A width of 0 makes GDI+ draw a one-pixel line whatever the transform. Without a pen
            // from SetPen, lineColor is used.
            Pen pen;
            if (this.pen != null)
                pen = new Pen(this.pen.Color, 0);
            else
                pen = new Pen(lineColor, 0);

            Graphics.DrawEllipse(
                pen,
                pointF.X - (float)radius,
                pointF.Y - (float)radius,
                2 * (float)radius,
                2 * (float)radius);

            pen.Dispose();
        }

        /// <summary>
        /// Gets the scale between two matrix points.
        /// </summary>
        public float Scale
        {
            get
            {
                // This is the length of a unit vertical vector after Transform; translation
                // cancels out. A Transform that scales by 3 gives 3.
                PointF[] points = new PointF[] { new PointF(0f, 0f), new PointF(0f, 1f) };
                Transform.TransformPoints(points);
                return (float)Dist(points[0], points[1]);
            }
        }

        /// <summary>
        /// Gets a list with points a specific distance from eachother.
        /// </summary>
        /// <param name="points"></param>
        /// <param name="factor"></param>
        /// <returns></returns>
        IEnumerable<PointF> GetPolylinePoints(PointF[] points, float factor)
        {
            if (points.Length > 10)
            {
                PointF lastPosition = points[0];
                PointF currentPosition = lastPosition;

                yield return currentPosition;

                for (int i = 1; i < points.Length; i++)
                {
                    currentPosition = points[i];

                    if (Dist(currentPosition, lastPosition) * factor > 2)
                    {
                        yield return currentPosition;
                        lastPosition = currentPosition;
                    }
                }
            }
        }

        /// <summary>
        /// Draws a polyline.
        /// </summary>
        /// <param name="points"></param>
        public void DrawPolyline(IList<Point> points)
        {
            // Given points are in logical coordinates, first transform them using the transform matrix
            PointF[] pointFs = ToPointFArray(points);
            Transform.TransformPoints(pointFs);

            // Apply layer zoom
            double zoomFactor = (Math.Round(ZoomFactor * 2.0, MidpointRounding.AwayFromZero) / 2.0);
            zoomFactor = Math.Min(zoomFactor, 2);

            if (this.pen != null)
            {
                float penWidth = 0;
                {
                    if (this.pen.Width > 0)
                    {
                        // When zoom rounds to 0 (ZoomFactor below 0.25), a pen still draws if
                        // width times ZoomFactor exceeds 1, rounded to quarter pixels. Width 10 at
                        // 0.2 gives 2. Width 3 at 0.2 gives 0, and the line is skipped.
                        if (zoomFactor == 0 && this.pen.Width * ZoomFactor > 1)
                        {
                            penWidth = (float)(Math.Round(this.pen.Width * ZoomFactor * 4.0, MidpointRounding.AwayFromZero) / 4.0);
                        }
                        else
                        {
                            penWidth = this.pen.Width * (float)zoomFactor;
                        }
                        if (penWidth == 0)
                            return;
                    }
                    else
                        penWidth = 0f;
                }

                Pen pen = new Pen(
                        this.pen.Color, 
                        penWidth);
                pen.DashStyle = this.pen.DashStyle;

                Graphics.DrawLines(
                        pen,
                        pointFs);
                pen.Dispose();
            }
            else
            {
                // Without a pen, lines are drawn as a hairline in lineColor; an empty or
                // transparent lineColor draws nothing.
                if (lineColor.IsEmpty || lineColor == Color.Transparent)
                    return;
                Pen pen = new Pen(lineColor, 0f);
                Graphics.DrawLines(
                    pen,
                    pointFs);
                pen.Dispose();
            }
        }

        /// <summary>
        /// Fills a given polygon with a brush's color.
        /// </summary>
        /// <param name="points"></param>
        public void FillPolygon(IList<Point> points)
        {
            // Given points are in logical coordinates, first transform them using the transform matrix
            PointF[] pointFs = ToPointFArray(points);
            Transform.TransformPoints(pointFs);

            // Without a brush from SetBrush, the fill uses the fillColor set by SetFillColor or
            // SetHighlightColor. Only a brush made here is disposed; the one from SetBrush is
            // disposed when SetBrush replaces it.
            SolidBrush brush = this.brush != null ? this.brush : new SolidBrush(fillColor);
            Graphics.FillPolygon(
                brush,
                pointFs);
            if (brush != this.brush)
                brush.Dispose();
        }

        /// <summary>
        /// Exlcudes a certain area from the current clip region.
        /// </summary>
        /// <param name="points"></param>
        public void ClipExclude(IList<Point> points)
        {
            GraphicsPath clip = new GraphicsPath();
            // The points go through Transform, as in the drawing methods. Each call excludes more
            // from the current clip until ResetClip.
            PointF[] pointFs = ToPointFArray(points);
            Transform.TransformPoints(pointFs);
            clip.AddPolygon(pointFs);
            Graphics.SetClip(clip, CombineMode.Exclude);
            clip.Dispose();
        }


        /// <summary>
        /// Exlcudes a certain area from the current clip region.
        /// </summary>
        /// <param name="points"></param>
        public void ClipExclude(List<IList<Point>> points)
        {
            // An empty list leaves the clip unchanged.
            if (points.Count == 0)
                return;

            GraphicsPath clip = new GraphicsPath();

            foreach (IList<Point> polyline in points)
            {
                // All polygons go into one path with the default alternate fill mode, so an area
                // covered by two polygons is not excluded.
                PointF[] pointFs = ToPointFArray(polyline);
                Transform.TransformPoints(pointFs);
                clip.AddPolygon(pointFs);
            }
            Graphics.SetClip(clip, CombineMode.Exclude);
            clip.Dispose();
        }

        /// <summary>
        /// Reset the clip region.
        /// </summary>
        public void ResetClip()
        {
            Graphics.ResetClip();
        }

        /// <summary>
        /// Sets the fill color.
        /// </summary>
        /// <param name="color"></param>
        public void SetFillColor(int color)
        {
            // Indexes 0 to FillColors.Length - 1 pick a palette color; larger indexes fall back to
            // LightGray.
            fillColor = color < Palette.FillColors.Length ? Palette.FillColors[color] : Color.LightGray;
        }

        /// <summary>
        /// Sets the line color.
        /// </summary>
        public void SetLineColor()
        {
            lineColor = Palette.LineColor;
        }

        /// <summary>
        /// Sets the highlight color.
        /// </summary>
        public void SetHighlightColor()
        {
            // The highlight replaces both colors and stays in effect until SetFillColor or
            // SetLineColor is called again.
            fillColor = lineColor = Palette.HighlightColor;
        }

        /// <summary>
        /// Sets the text alignment.
        /// </summary>
        /// <param name="horzAlignment"></param>
        /// <param name="vertAlignment"></param>
        public void SetTextAlignment(
            TextAlignment horzAlignment,
            TextAlignment vertAlignment)
        {
            horzTextAlignment = horzAlignment;
            vertTextAlignment = vertAlignment;
        }

        /// <summary>
        /// Returns the size of a pixel.
        /// </summary>
        /// <returns></returns>
        public double GetPixelSize()
        {
            if (!double.IsNaN(pixelSize))
                return pixelSize;

            // One device pixel along X is mapped back through the Graphics transform and the
            // inverse of Transform. If the combined mapping gives 0.5 pixels per logical unit, the
            // pixel size is 2 and HitTestDistance becomes 8.
            PointF[] pixelPoints = new PointF[] { new PointF(0f, 0f), new PointF(1f, 0f) };
            // Transform device bpound points of the dot into logical coordinates
            Graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.World,
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                pixelPoints);

            // The clone keeps Invert from changing Transform itself.
            Matrix inverted = Transform.Clone();
            inverted.Invert();
            inverted.TransformPoints(pixelPoints);

            pixelSize = pixelPoints[1].X - pixelPoints[0].X;
            // The static Shape.HitTestDistance is set to 4 pixels, a value shared by all shapes.
            Shape.HitTestDistance = 4 * pixelSize;
            return pixelSize;
        }
        #endregion

        /// <summary>
        /// Converts a bounds rectangle to System.Drawing.Rectangle
        /// </summary>
        /// <param name="rect"></param>
        /// <returns></returns>
        Rectangle ToRectangle(Graphics graphics, Rect rect)
        {
            PointF topLeft = new PointF((float)rect.XMin, (float)rect.YMin);
            PointF bottomRight = new PointF((float)rect.XMax, (float)rect.YMax);

            // Given point is in logical coordinates, first transform it using transform matrix
            PointF[] points = new PointF[] { topLeft, bottomRight };
            Transform.TransformPoints(points);
            graphics.TransformPoints(
                System.Drawing.Drawing2D.CoordinateSpace.Device,
                System.Drawing.Drawing2D.CoordinateSpace.World,
                points);
            topLeft = points[0];
            bottomRight = points[1];

            // Coordinates are truncated toward zero to whole pixels.
            return Rectangle.FromLTRB(
                (int)topLeft.X, (int)topLeft.Y,
                (int)bottomRight.X, (int)bottomRight.Y);
        }


        static internal PointF ToPointF(Point point)
        {
            return new PointF((float)point.X, (float)point.Y);
        }

        static internal Point ToPoint(PointF point)
        {
            return new Point(point.X, point.Y);
        }

        static internal PointF[] ToPointFArray(IList<Point> points)
        {
            PointF[] pointFs = new PointF[points.Count];
            for (int i = 0; i < points.Count; i++)
                pointFs[i] = ToPointF(points[i]);
            return pointFs;
        }

        /// <summary>
        /// Gets or sets the palette used to draw.
        /// </summary>
        public IPalette<Color> Palette
        {
            get { return palette; }
            set { palette = value; }
        }

        /// <summary>
        /// Sets the pen of the GDI-based canvas.
        /// </summary>
        /// <param name="penKey"></param>
        /// <param name="isBorderPen"></param>
        public void SetPen(MapFeature penKey, bool isBorderPen)
        {
            // The drawing methods copy this pen's color, width and dash style into pens of their
            // own rather than drawing with it.
            pen = StreetMapLayer.GetPen(penKey, isBorderPen);
        }

        /// <summary>
        /// Sets the brush of the GDI-based canvas.
        /// </summary>
        /// <param name="brushKey"></param>
        public void SetBrush(MapFeature brushKey)
        {
            if (brush != null)
                brush.Dispose();
            brush = StreetMapLayer.GetBrush(brushKey);
        }
    }

    /// <summary>
    /// Represents a layout used by the GdiCanvas drawing algroithms.
    /// </summary>
    public class GdiPalette : IPalette<Color>
    {
        /// <summary>
        /// Colors for shape or label etc. background.
        /// </summary>
        public Color[] FillColors
        {
            get { return fillColors; }
            set { fillColors = value; }
        }

        /// <summary>
        /// Color for shape outline, label text, etc.
        /// </summary>
        public Color LineColor
        {
            get { return lineColor; }
            set { lineColor = value; }
        }

        /// <summary>
        /// Color for hovered, selected or selected elements.
        /// </summary>
        public Color HighlightColor
        {
            get { return highlightColor; }
            set { highlightColor = value; }
        }

        /// <summary>
        /// Seven fill colors, chosen by index through SetFillColor.
        /// </summary>
        private Color[] fillColors = {
			Color.LightGreen,
			Color.LightSkyBlue,
			Color.FromArgb(249, 227, 104),
			Color.LightPink,
			Color.Plum,
			Color.LightSalmon,
			Color.Gainsboro
		};
        private Color lineColor = Color.Black;
        /// <summary>
        /// An alpha of 180 out of 255 makes the highlight semi-transparent white.
        /// </summary>
        private Color highlightColor = Color.FromArgb(180, Color.White);
    }
}
