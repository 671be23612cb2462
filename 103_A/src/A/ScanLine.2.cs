using System;
using System.Collections.Generic;
using System.Linq;

namespace A
{
    /// <summary>
    /// Represents a Row compose of a list of ScanLine Positions.
    /// </summary>
    /// <remarks>
    /// <para>A scanline is a horizontal interval where the top and bottom are defined 
    /// by the scanline's <see cref="_range"/> field. The actual points defining the 
    /// visible areas are defined in the scanline's <see cref="Points"/> list.</para>
    /// <para>A scanline without any points (i.e. with an empty <see cref="Points"/> list) 
    /// is considered empty. It is good practice to remove such scanlines from regions after 
    /// you calculate the region.</para>
    /// <para>A scanline with coordinate pairs <c>[0, 10, 13, 20, 21, 23]</c> has three disjoint 
    /// visible areas: x = 0..10, x = 13..20, x = 21..23.</para>
    /// </remarks>
    internal class ScanLine
    {
        /// <summary>
        /// Stores the y-coordinate range of the scan line.
        /// </summary>
        public Range _range = new Range();

        /// <summary>
        /// The points bounding the visible intervals.
        /// </summary>
        public List<IntersectionPoint> Points = new List<IntersectionPoint>();

        public ScanLine()
        {
        }

        /// <summary>
        /// Creates deep copy of the scanline.
        /// </summary>
        /// <returns>A copy of the scanline.</returns>
        public ScanLine Clone()
        {
            return new ScanLine
            {
                _range = this._range.Clone(),
                Points = this.CopyPoints()
            };
        }

        /// <summary>
        /// Splits the scanline at the boundaries of the specified range.
        /// </summary>
        /// <param name="scanLineRange">The relative range.</param>
        /// <returns>list of scanlines covering this scanline's range.</returns>
        public List<ScanLine> Intersect(Range scanLineRange)
        {
            // Every piece gets a full copy of the points, so callers can change one piece without
            // affecting the others.
            List<Range> ranges = this._range.Cut(scanLineRange);

            List<ScanLine> result = new List<ScanLine>();
            foreach (Range range in ranges)
            {
                var i = new ScanLine();
                i._range = range;
                i.Points = this.CopyPoints();
                result.Add(i);
            }

            return result;
        }

        /// <summary>
        /// Splits the scanline at the boundaries of the specified scanline.
        /// </summary>
        /// <param name="scanLine">The relative scanline.</param>
        /// <returns>list of scanlines covering this scanline's range.</returns>
        public List<ScanLine> Intersect(ScanLine scanLine)
        {
            return Intersect(scanLine._range);
        }

        /// <summary>
        /// Reconstructs the coordinate pairs to remove the intersections.
        /// </summary>
        public void Simplify()
        {
            // This finds the deepest nesting of begin points; a depth above one means some
            // intervals overlap.
            int belowCount = 0;
            int count = 0;
            foreach (IntersectionPoint ip in this.Points)
            {
                if (ip._visible)
                    count++;
                else
                    count--;

                belowCount = Math.Max(count, belowCount);
            }

            count = 0;
            // The outer edges are kept where coverage goes from 0 to 1 and from 1 to 0. For
            // example [0,5] plus [3,8] becomes [0,8]. Lines with no overlap are left as they are.
            if (belowCount > 1)
            {
                var ips = new List<IntersectionPoint>();
                foreach (IntersectionPoint ip in this.Points)
                {
                    if (ip._visible)
                    {
                        count++;
                        if (count == 1)
                            ips.Add(ip);
                    }
                    else
                    {
                        if (count == 1)
                            ips.Add(ip);

                        count -= 1;
                    }
                }

                this.Points = ips;
            }
        }

        /// <summary>
        /// Creates deep copy of the coordinate pairs list.
        /// </summary>
        /// <returns>A copy of the coordinate pairs list.</returns>
        public List<IntersectionPoint> CopyPoints()
        {
            List<IntersectionPoint> result = new List<IntersectionPoint>();
            foreach (IntersectionPoint ip in this.Points)
                result.Add(ip.Clone());

            return result;
        }

        /// <summary>
        /// Creates a scanline that represents a rectangle.
        /// </summary>
        /// <param name="r">The rectangle.</param>
        /// <returns></returns>
        public static ScanLine CreateRect(NMD r)
        {
            // Left becomes the begin point and right the end point, so the line covers x values
            // from left up to, but not including, right.
            return new ScanLine
            {
                _range = { Top = r.Top, Bottom = r.Bottom },
                Points = { new IntersectionPoint(r.Left, true), new IntersectionPoint(r.Right, false) }
            };
        }

        /// <summary>
        /// Determines whether this scanline has the same definition as another one.
        /// </summary>
        /// <param name="scanLine">The other scanline.</param>
        /// <returns>true if the scanlines are visually the same; otherwise, false.</returns>
        public bool IsEqual(ScanLine scanLine)
        {
            if (this.Points.Count != scanLine.Points.Count)
                return false;

            for (int i = 0; i < this.Points.Count; i++)
            {
                if (!this.Points[i].IsEqual(scanLine.Points[i]))
                    return false;
            }

            return true;
        }

        /// <summary>
        /// Determines whether the specified range is vertically overlapping this scanline's range.
        /// </summary>
        /// <param name="left">The top coord.</param>
        /// <param name="right">The bottom coord.</param>
        /// <returns>
        /// true if vertically overlaps; otherwise, false.
        /// </returns>
        public bool VerticallyOverlaps(int left, int right)
        {
            if (this._range.Top >= right)
                return false;

            if (this._range.Bottom <= left)
                return false;

            return true;
        }

        /// <summary>
        /// Determines whether the specified horizontal interval overlaps this scanline.
        /// </summary>
        /// <param name="left">The left.</param>
        /// <param name="right">The right.</param>
        /// <returns>
        /// true if overlaps; otherwise, false.
        /// </returns>
        public bool HorizontallyOverlaps(int left, int right)
        {
            // The early return assumes the intervals are sorted by x.
            for (int i = 0; i < this.Points.Count; i += 2)
            {
                int pointLeft = this.Points[i]._value;
                int pointRight = this.Points[i + 1]._value;

                if (pointLeft >= right)
                    return false;

                if (pointRight > left)
                    return true;
            }

            return false;
        }

        /// <summary>
        /// The new pair is added to the points through MergePoints.
        /// </summary>
        public void DeleteInterval(int left, int right)
        {
            IntersectionPoint startPoint = new IntersectionPoint(left, false);
            IntersectionPoint endPoint = new IntersectionPoint(right, true);
            MergePoints(new IntersectionPoint[] { new IntersectionPoint(int.MinValue, true), startPoint, endPoint, new IntersectionPoint(int.MaxValue, false) });
        }

        /// <summary>
        /// Both outer rectangles are merged in, so after MergePoints only the parts outside left to
        /// right remain.
        /// </summary>
        public void CombineWithRect(int left, int right)
        {
            IntersectionPoint lPoint1 = new IntersectionPoint(int.MinValue, true);
            IntersectionPoint rPoint1 = new IntersectionPoint(left, false);

            IntersectionPoint lPoint2 = new IntersectionPoint(right, true);
            IntersectionPoint rPoint2 = new IntersectionPoint(int.MaxValue, false);

            MergePoints(new IntersectionPoint[] { lPoint1, rPoint1, lPoint2, rPoint2 });
        }

        public void IntersectPoints(ScanLine scanLine)
        {
            MergePoints(scanLine.CopyPoints());
        }

        private void MergePoints(IList<IntersectionPoint> points)
        {
            this.Points.AddRange(points);
            // The sort compares x values only; points with equal x can end up in either order.
            this.Points.Sort((left, right) => left._value.CompareTo(right._value));

            for (int i = 0; i < this.Points.Count - 1;)
            {
                IntersectionPoint first = this.Points[i];
                IntersectionPoint second = this.Points[i + 1];

                // A begin and an end at the same x cancel each other out, which joins intervals
                // that only touch instead of leaving a zero-width gap.
                if (first._value == second._value && first._visible == !second._visible)
                {
                    this.Points.RemoveAt(i);
                    this.Points.RemoveAt(i);
                }
                else
                    i += 1;
            }

            var ips = new List<IntersectionPoint>();
            int count = 0;
            foreach (IntersectionPoint ip in this.Points)
            {
                if (ip._visible)
                {
                    count += 1;
                    // Only the edges where coverage reaches depth two and leaves it are kept. This
                    // turns two merged sets of intervals into their intersection.
                    if (count == 2)
                        ips.Add(ip);
                }
                else
                {
                    if (count == 2)
                        ips.Add(ip);

                    count -= 1;
                }
            }

            this.Points = ips;
        }

        public bool IsEmpty()
        {
            return this.Points.Count == 0;
        }

        /// <summary>
        /// Creates a complementary scanline in relation to the current one.
        /// </summary>
        /// <returns>An instance containing only space intervals that are not in the current scanline.</returns>
        public ScanLine SubtractScanLine()
        {
            ScanLine result = new ScanLine();
            result._range = this._range.Clone();
            // Surrounding the inverted points with begin at int.MinValue and end at int.MaxValue
            // makes the result cover everything outside the line's intervals.
            result.Points.Add(new IntersectionPoint(int.MinValue, true));

            for (int i = 0; i < this.Points.Count; i++)
            {
                IntersectionPoint ip = this.Points[i];
                result.Points.Add(new IntersectionPoint(ip._value, !ip._visible));
            }

            result.Points.Add(new IntersectionPoint(int.MaxValue, false));

            return result;
        }

        public NMD GetBounds()
        {
            // This assumes the line has at least one point.
            return NMD.V(this.Points[0]._value, this._range.Top, this.Points.Last()._value, this._range.Bottom);
        }
    }
}
