/*
 * Loads a multi-part polyline from a binary reader, checks the part start indices and splits the
 * flat point array into one point list per part. Drawing and highlighting get those lists through
 * GetLines. When RuntimePolicy.UseCaching is off, GetLines returns them as they are; when it is
 * on, it returns a pixel-thinned copy that is built once and kept until ClearCache. SaveTo writes
 * the fields in the order the constructor reads them, so subclasses append their own data after
 * the base fields.
 */
using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;

namespace A
{
    using IxvoTran.Mapping;

    /// <summary>
    /// Represents a lineal geometry; can have several parts.
    /// </summary>
    internal class PolyLineShape : Shape
    {
        /// <summary>
        /// One list per part, built by ExtractVertices; with a single part the list holds the
        /// Points array itself.
        /// </summary>
        protected List<IList<Point>> linePoints;
        private List<IList<Point>> cachedPoints;

        public Rect Box;

        public int NumParts;
        public int NumPoints;
        public int[] Parts;
        public Point[] Points;

        public PolyLineShape(int id, BinaryReader reader)
          : base(id)
        {
            Box = new Rect(reader);

            NumParts = reader.ReadInt32();
            NumPoints = reader.ReadInt32();

            Parts = BinaryArrayIO.ReadInts(NumParts, reader);
            Points = BinaryArrayIO.ReadPoints(NumPoints, reader);

            int previous = 0;
            for (int i = 0; i < NumParts; i++)
            {
                // Part starts must not decrease and must lie within 0..NumPoints, which keeps
                // every range taken in ExtractVertices non-negative and in bounds.
                if (Parts[i] < previous || Parts[i] > NumPoints)
                    throw new InvalidDataException("Invalid part index in shape data.");
                previous = Parts[i];
            }

            ExtractVertices();
        }

        public override void SaveTo(BinaryWriter writer)
        {
            Box.SaveTo(writer);

            writer.Write(NumParts);
            writer.Write(NumPoints);

            BinaryArrayIO.WriteInts(Parts, writer);
            BinaryArrayIO.WritePoints(Points, writer);
        }

        protected internal override void Draw(ICanvas canvas)
        {
            canvas.SetLineColor();
            List<IList<Point>> lines = GetLines(canvas);

            for (int i = 0; i < NumParts; i++)
            {
                canvas.DrawPolyline(lines[i]);
            }
        }

        protected internal void DrawPublic(ICanvas canvas)
        {
            canvas.SetLineColor();
            List<IList<Point>> lines = GetLines(canvas);

            for (int i = 0; i < NumParts; i++)
            {
                canvas.DrawPolyline(lines[i]);
            }
        }

        protected internal override void DrawLabel(ICanvas canvas)
        {
            canvas.SetTextAlignment(TextAlignment.Center, TextAlignment.Center);
            canvas.DrawString(Label.Text, Box.GetLocation(), Box, Label.FontName, Label.FontSize);
        }

        protected internal override void Highlight(ICanvas canvas)
        {
            canvas.SetHighlightColor();

            List<IList<Point>> lines = GetLines(canvas);

            for (int i = 0; i < NumParts; i++)
            {
                canvas.DrawPolyline(lines[i]);
            }
        }

        protected internal override bool HitTest(Point point, ITransform transform)
        {
            // The box test, widened by HitTestDistance, rejects distant points before the GXQ.I
            // call over all points.
            if (!Box.ContainsPoint(point, HitTestDistance))
                return false;

            double dist = GXQ.I(point, Points);
            return dist <= HitTestDistance;
        }

        public override Point GetCenter()
        {
            return Box.GetCenter();
        }

        public override Rect GetBoundingBox()
        {
            return Box;
        }

        public override List<Point> GetPoints()
        {
            return Points.ToList();
        }

        private void ExtractVertices()
        {
            linePoints = new List<IList<Point>>();

            if (NumParts == 1)
            {
                linePoints.Add(Points);
                return;
            }

            for (int i = 0; i < NumParts; i++)
            {
                // Each part runs to the next part's start, and the last part runs to NumPoints:
                // with Parts {0, 3} and 5 points, the parts hold indices 0–2 and 3–4.
                int start = Parts[i];
                int end = (i == NumParts - 1) ? NumPoints : Parts[i + 1];

                List<Point> all = new List<Point>(Points);
                List<Point> part = all.GetRange(start, end - start);
                linePoints.Add(part);
            }
        }

        protected List<IList<Point>> GetLines(ICanvas canvas)
        {
            if (!RuntimePolicy.UseCaching)
                return linePoints;

            if (cachedPoints == null)
            {
                cachedPoints = new List<IList<Point>>();

                // The pixel size is read only when the cache is built, so a changed scale takes
                // effect only after ClearCache.
                double eps = canvas.GetPixelSize();
                for (int i = 0; i < NumParts; i++)
                {
                    IList<Point> part = linePoints[i];

                    List<Point> cached = new List<Point>();
                    // A point closer than one pixel to the last kept point is dropped: with eps 1,
                    // a run at x = 0, 0.5, 2 keeps 0 and 2.
                    foreach (Point p in part)
                    {
                        // The first point of each part is always kept.
                        if (cached.Count == 0 || cached[cached.Count - 1].Distance(p) > eps)
                            cached.Add(p);
                    }

                    // A part shorter than three points is padded with copies of its first point,
                    // so two points 0.1 apart at eps 1 become three copies of the first; an empty
                    // part stays empty.
                    while (cached.Count > 0 && cached.Count < 3)
                        cached.Add(cached[0]);

                    cachedPoints.Add(cached);
                }
            }

            return cachedPoints;
        }

        protected internal override void ClearCache()
        {
            // Dropping the cache makes GetLines rebuild with the current pixel size on the next
            // draw.
            cachedPoints = null;

            if (Label != null)
                Label.Invalidate();
        }

        public override ShapeType Type
        {
            get { return ShapeType.PolyLine; }
        }
    }
}
