/*
 * Stores a shape as a list of ScanLine bands, each covering rows from Top up to but not including
 * Bottom, with a sorted list of alternating start and end x points that mark half-open visible
 * intervals. Union, Intersect and Subtract cut scanlines at each other's row boundaries, merge
 * their point lists, and then call CalculateBounds to normalize the result and recompute Bounds.
 * The row and column insert and delete methods build new regions by shifting coordinates at or
 * past a pivot, and return null when nothing is left. Most loops assume scanlines are sorted by
 * Top and do not overlap, so code that edits ScanLines directly should call CalculateBounds before
 * using these operations.
 */
using System.Collections.Generic;
using System.Linq;
using System;

namespace A
{
    /// <summary>
    /// Represents a shape composed of scan lines.
    /// </summary>
    /// <remarks>
    /// <para>The Region class uses efficient scan-line based data
    /// format to store the shapes. A Region can store one or more shapes.</para>
    /// </remarks>
    internal class Region
    {
        /// <summary>
        /// The bounds of the region. The bounds rectangle is in open coordinate 
        /// system: the right and bottom coordinates are outside the region.
        /// </summary>
        private NMD _bounds;

        /// <summary>
        /// Stores the data associated with the region.
        /// </summary>
        /// <remarks>
        /// You could use the data property to associate any user-defined data with a region.
        /// </remarks>
        private object _data;

        /// <summary>
        /// List of scan lines, sorted by top coordinate.
        /// </summary>
        private List<ScanLine> _scanLines = new List<ScanLine>();

        /// <summary>
        /// Stores user data object of the region.
        /// </summary>
        private object _tag;

        /// <summary>
        /// Starts with no scanlines, and Bounds holds the default value of NMD until Rectangle,
        /// CalculateBounds or the setter assigns it.
        /// </summary>
        public Region()
        {
        }

        /// <summary>
        /// Writes one text line per scanline, with a "top,bottom,left,right" group for each
        /// interval, converting the exclusive bottom and right edges to inclusive ones.
        /// </summary>
        public override string ToString()
        {
            var result = new System.Text.StringBuilder();

            foreach (ScanLine scanLine in this._scanLines)
            {
                // [top], [bottom], [left], [right]
                for (int i = 0; i < scanLine.Points.Count; i += 2)
                {
                    // Example: a scanline with rows 2..5 and points [0, 10] is written as
                    // "2,4,0,9", because the bottom and right values are reduced by one.
                    result.Append(scanLine._range.Top);
                    result.Append(",");
                    result.Append(scanLine._range.Bottom - 1);
                    result.Append(",");
                    result.Append(scanLine.Points[i]._value);
                    result.Append(",");
                    result.Append(scanLine.Points[i + 1]._value - 1);

                    // Index Count - 2 is the start of the last pair, so no separator is written
                    // after the final interval of the scanline.
                    if (i != scanLine.Points.Count - 2)
                        result.Append(", ");
                }

                result.Append("\n");
            }

            return result.ToString();
        }

        /// <summary>
        /// Creates a deep copy of the region.
        /// </summary>
        /// <returns>A copy of this region.</returns>
        public Region Clone()
        {
            // Builds a new scanline list so that later edits to either region's scanlines or
            // points do not affect the other.
            Region result = new Region();

            result._scanLines = new List<ScanLine>(this._scanLines.Count);
            for (int i = 0; i < this._scanLines.Count; i++)
                result._scanLines.Add(this._scanLines[i].Clone());

            // Tag and Data are object references, so the copy shares the same objects; Bounds is a
            // value of the NMD struct and is copied.
            result.Tag = this.Tag;
            result.Bounds = this.Bounds;
            result.Data = this.Data;

            return result;
        }

        /// <summary>
        /// Determines whether a point is inside the region.
        /// </summary>
        /// <param name="scanLinePosition">The y coordinate to check.</param>
        /// <param name="x">The x coordinate to check.</param>
        /// <returns>true if the point is inside the region; otherwise, false.</returns>
        public bool IsVisible(int x, int scanLinePosition)
        {
            // the point is outside the bounds
            if (!this.Bounds.BB(x, scanLinePosition))
                return false;

            // Scanlines are sorted by Top, so the first one whose Top is past the row ends the
            // search; a scanline with Top at or above the row and Bottom below it contains the
            // row.
            foreach (ScanLine scanLine in this._scanLines)
            {
                // we have already passed the scanline
                if (scanLine._range.Top > scanLinePosition)
                    break;

                // scanline contains the y coordinate
                if (scanLine._range.Bottom > scanLinePosition)
                {
                    // Steps through start/end pairs from left to right; a start past x means no
                    // later interval can contain it, and an end past x with its start at or before
                    // x means start <= x < end. Example: with points [0, 10, 13, 20], x = 15 is
                    // found in the second pair and x = 12 is not found.
                    for (int i = 0; i < scanLine.Points.Count; i += 2)
                    {
                        if (scanLine.Points[i]._value > x)
                            break;

                        if (scanLine.Points[i + 1]._value > x)
                            return true;
                    }
                }
            }

            // none intersected
            return false;
        }

        /// <summary>
        /// Calculates the bounds of the region.
        /// </summary>
        public void CalculateBounds()
        {
            // Normalizes the region in place: it flattens overlapping intervals, orders and cleans
            // the scanline list, and rebuilds Bounds from what remains.
            this.Bounds = NMD.W;
            foreach (ScanLine scanLine in this._scanLines)
                scanLine.Simplify();

            // Sorting comes after Simplify and before the merge step, because the merge only
            // compares neighbours in the list and the other methods rely on ascending Top.
            this._scanLines.Sort((x, y) => x._range.Top.CompareTo(y._range.Top));

            // Remove empty scanlines
            for (int i = this._scanLines.Count - 1; i >= 0; i--)
                if (this._scanLines[i].Points.Count == 0)
                    this._scanLines.RemoveAt(i);

            // Merge adjacent scanlines with same content
            for (int i = 0; i < this._scanLines.Count - 1; i++)
            {
                // Two bands merge only when the first ends exactly where the next begins and both
                // have identical points. Example: rows [0,2) and [2,5), both with points [3, 7],
                // become one band [0,5).
                ScanLine scanLine = this._scanLines[i];
                ScanLine nextScanLine = this._scanLines[i + 1];

                if (scanLine._range.Bottom == nextScanLine._range.Top && scanLine.IsEqual(nextScanLine))
                {
                    scanLine._range.Bottom = nextScanLine._range.Bottom;
                    this._scanLines.RemoveAt(i + 1);
                    // Steps back so the enlarged scanline is compared again with its new
                    // neighbour, which lets a run of three or more equal bands collapse into one.
                    i--;
                }
            }

            foreach (ScanLine scanLine in this._scanLines)
            {
                // The first scanline's GetBounds value seeds Bounds while it is empty; each later
                // value is passed to NMD.LB together with the current Bounds.
                if (this.Bounds.IsEmpty)
                    this.Bounds = scanLine.GetBounds();
                else
                    this.Bounds = NMD.LB(this.Bounds, scanLine.GetBounds());
            }
        }

        /// <summary>
        /// Uses ABD.P as the bottom limit for the full overload.
        /// </summary>
        public static Region InsertRows(Region region, int left, int top, int pivot, int inc)
        {
            return InsertRows(region, left, top, pivot, inc, ABD.P);
        }

        /// <summary>
        /// Inserts inc rows at pivot, but only for scanlines whose intervals overlap the horizontal
        /// span from left to top; other scanlines are cloned unchanged. Edges at or below pivot
        /// move down, with Top capped at bottom - 1 and Bottom capped at bottom.
        /// </summary>
        public static Region InsertRows(Region region, int left, int top, int pivot, int inc, int bottom)
        {
            var result = new Region();

            foreach (ScanLine scanLine in region.ScanLines)
            {
                ScanLine newScanLine = scanLine.Clone();
                result._scanLines.Add(newScanLine);

                if (scanLine.HorizontallyOverlaps(left, top))
                {
                    // Example with pivot 5 and inc 3: band [4,8) becomes [4,11) and stretches
                    // across the new rows, while [6,8) becomes [9,11); with bottom 10, [6,8) is
                    // capped to [9,10).
                    if (newScanLine._range.Top >= pivot)
                        newScanLine._range.Top = System.Math.Min(newScanLine._range.Top + inc, bottom - 1);

                    if (newScanLine._range.Bottom >= pivot)
                        newScanLine._range.Bottom = System.Math.Min(newScanLine._range.Bottom + inc, bottom);
                }
            }

            NMD bounds = region.Bounds;
            int newTop = bounds.Top;
            int newBottom = bounds.Bottom;

            // The bounds follow the same shift and caps, applied to the whole region without the
            // horizontal overlap test.
            if (newTop >= pivot)
                newTop = System.Math.Min(newTop + inc, bottom - 1);

            if (newBottom >= pivot)
                newBottom = System.Math.Min(newBottom + inc, bottom);

            result.Bounds = NMD.V(bounds.Left, newTop, bounds.Right, newBottom);
            result.Data = region.Data;

            return result;
        }

        /// <summary>
        /// Uses ABD.W as the right limit for the full overload.
        /// </summary>
        public static Region InsertColumns(Region region, int left, int top, int pivot, int inc)
        {
            return InsertColumns(region, left, top, pivot, inc, ABD.W);
        }

        /// <summary>
        /// Inserts inc columns at pivot, but only in scanlines whose rows overlap the interval from
        /// left to top. Starts are capped at right - 1 and ends at right.
        /// </summary>
        public static Region InsertColumns(Region region, int left, int top, int pivot, int inc, int right)
        {
            var result = new Region();

            foreach (ScanLine scanLine in region.ScanLines)
            {
                ScanLine newScanLine = scanLine.Clone();
                result._scanLines.Add(newScanLine);

                if (scanLine.VerticallyOverlaps(left, top))
                {
                    // The i += 1 in the body together with the loop's i++ moves two points per
                    // pass, so each pass handles one start/end pair. Example with pivot 5 and inc
                    // 2: [3,7) becomes [3,9) and [5,6) becomes [7,8).
                    for (int i = 0; i < newScanLine.Points.Count; i++)
                    {
                        int x1 = newScanLine.Points[i]._value;
                        int x2 = newScanLine.Points[i + 1]._value;

                        if (x1 >= pivot)
                            x1 = System.Math.Min(x1 + inc, right - 1);

                        if (x2 >= pivot)
                            x2 = System.Math.Min(x2 + inc, right);

                        newScanLine.Points[i]._value = x1;
                        newScanLine.Points[i + 1]._value = x2;

                        i += 1;
                    }
                }
            }

            NMD bounds = region.Bounds;
            int newLeft = bounds.Left;
            int newRight = bounds.Right;

            if (newLeft >= pivot)
                newLeft = System.Math.Min(newLeft + inc, right - 1);

            if (newRight >= pivot)
                newRight = System.Math.Min(newRight + inc, right);

            result.Bounds = NMD.V(newLeft, bounds.Top, newRight, bounds.Bottom);
            result.Data = region.Data;

            return result;
        }

        /// <summary>
        /// Uses ABD.P as the bottom limit for the full overload.
        /// </summary>
        public static Region DeleteRows(Region region, int left, int top, int pivot, int inc)
        {
            return DeleteRows(region, left, top, pivot, inc, ABD.P);
        }

        /// <summary>
        /// Removes the rows from pivot up to pivot + inc in scanlines that overlap the horizontal
        /// span from left to top; rows below the removed band move up by inc.
        /// </summary>
        public static Region DeleteRows(Region region, int left, int top, int pivot, int inc, int bottom)
        {
            var result = new Region();

            foreach (ScanLine scanLine in region.ScanLines)
            {
                ScanLine newScanLine = scanLine.Clone();
                if (newScanLine.HorizontallyOverlaps(left, top))
                {
                    // Only bands that reach past pivot are affected; bands that end at or above
                    // pivot are kept unchanged.
                    if (newScanLine._range.Bottom > pivot)
                    {
                        if (newScanLine._range.Top >= pivot)
                        {
                            // A Top inside the removed band is moved to pivot, and a Top below the
                            // band moves up by inc.
                            if (newScanLine._range.Top >= pivot + inc)
                                newScanLine._range.Top = newScanLine._range.Top - inc;
                            else
                                newScanLine._range.Top = pivot;
                        }

                        if (newScanLine._range.Bottom > pivot + inc)
                        {
                            // A Bottom equal to the bottom limit is left where it is, so a band
                            // that ends at that limit keeps ending there.
                            if (newScanLine._range.Bottom != bottom)
                                newScanLine._range.Bottom -= inc;
                        }
                        else
                            newScanLine._range.Bottom = pivot;

                        // Example with pivot 5 and inc 3: [4,10) becomes [4,7), [9,12) becomes
                        // [6,9), and [6,8) collapses to [5,5) and is not added.
                        if (newScanLine._range.Top >= newScanLine._range.Bottom)
                            continue;
                    }
                }

                result._scanLines.Add(newScanLine);
            }

            NMD bounds = region.Bounds;
            int newTop = bounds.Top;
            int newBottom = bounds.Bottom;

            // The bounds are adjusted with the same rules, and the method returns null when the
            // vertical extent collapses to nothing.
            if (newTop >= pivot)
            {
                if (newTop >= pivot + inc)
                    newTop = newTop - inc;
                else
                    newTop = pivot;
            }

            if (newBottom > pivot + inc)
            {
                if (newBottom != bottom)
                    newBottom -= inc;
            }
            else if (newBottom > pivot)
                newBottom = pivot;

            if (newBottom <= newTop)
                return null;

            result.Bounds = NMD.V(bounds.Left, newTop, bounds.Right, newBottom);
            result.Data = region.Data;

            return result;
        }

        /// <summary>
        /// Uses ABD.W as the right limit for the full overload.
        /// </summary>
        public static Region DeleteColumns(Region region, int left, int top, int pivot, int inc)
        {
            return DeleteColumns(region, left, top, pivot, inc, ABD.W);
        }

        /// <summary>
        /// Removes the columns from pivot up to pivot + inc in scanlines whose rows overlap the
        /// interval from left to top, then closes the gap by shifting later x values left.
        /// </summary>
        public static Region DeleteColumns(Region region, int left, int top, int pivot, int inc, int right)
        {
            var result = new Region();

            foreach (ScanLine scanLine in region.ScanLines)
            {
                ScanLine newScanLine = scanLine.Clone();
                if (newScanLine.VerticallyOverlaps(left, top))
                {
                    // Intersects the scanline with everything outside the removed columns.
                    // Example: [3,10) with pivot 5 and inc 2 becomes [3,5) and [7,10); a scanline
                    // that lay entirely inside the removed columns ends up with no points and is
                    // skipped.
                    newScanLine.CombineWithRect(pivot, pivot + inc);

                    if (newScanLine.Points.Count == 0)
                        continue;

                    for (int i = 0; i < newScanLine.Points.Count; i++)
                    {
                        int x = newScanLine.Points[i]._value;
                        // Values past pivot, other than one equal to right, move left by inc; in
                        // the example, [7,10) becomes [5,8).
                        if (x > pivot && x != right)
                            newScanLine.Points[i]._value -= inc;
                    }

                    // Starting at index 1, each pass compares an end with the following start;
                    // when they are equal, both are removed so the touching intervals join. In the
                    // example, [3,5) and [5,8) become [3,8).
                    for (int i = 1; i < newScanLine.Points.Count - 1;)
                    {
                        if (newScanLine.Points[i]._value == newScanLine.Points[i + 1]._value)
                        {
                            newScanLine.Points.RemoveAt(i);
                            newScanLine.Points.RemoveAt(i);
                        }
                        else
                            i += 2;
                    }
                }

                result._scanLines.Add(newScanLine);
            }

            NMD bounds = region.Bounds;
            int newLeft = bounds.Left;
            int newRight = bounds.Right;

            // The bounds are adjusted like the rows in DeleteRows, and the method returns null
            // when the horizontal extent collapses.
            if (newLeft >= pivot)
            {
                if (newLeft >= pivot + inc)
                    newLeft = newLeft - inc;
                else
                    newLeft = pivot;
            }

            if (newRight > pivot + inc)
            {
                if (newRight != right)
                    newRight -= inc;
            }
            else if (newRight > pivot)
                newRight = pivot;

            if (newRight <= newLeft)
                return null;

            result.Bounds = NMD.V(newLeft, bounds.Top, newRight, bounds.Bottom);
            result.Data = region.Data;

            return result;
        }

        /// <summary>
        /// Retrieves the region that results from combining two regions.
        /// </summary>
        /// <param name="first">The first region to combine.</param>
        /// <param name="second">The second region to combine.</param>
        /// <returns>union region</returns>
        public static Region Union(Region first, Region second)
        {
            // scanline ranges of intersection
            Range range = Range.Intersect(first.GetVerticalRange(), second.GetVerticalRange());

            // no intersection
            if (range == null)
            {
                // When the vertical extents do not overlap, the result is both scanline lists
                // copied together; CalculateBounds then sorts them and merges any bands that
                // touch.
                var disjointUnion = new Region();

                foreach (ScanLine scanLine in first._scanLines)
                    disjointUnion._scanLines.Add(scanLine.Clone());

                foreach (ScanLine scanLine in second._scanLines)
                    disjointUnion._scanLines.Add(scanLine.Clone());

                disjointUnion.Data = first.Data;
                disjointUnion.CalculateBounds();

                return disjointUnion;
            }

            var union = new Region();

            // Scanlines of first that lie outside the shared row band, or that meet none of
            // second's scanlines, are copied as they are.
            for (int i = 0; i < first._scanLines.Count; i++)
            {
                ScanLine scanLine1 = first._scanLines[i];

                // current scanline is outside the intersecting scanline range
                if (scanLine1._range.Bottom <= range.Top || scanLine1._range.Top >= range.Bottom)
                    union._scanLines.Add(scanLine1.Clone());
                else if (!second._scanLines.Any(s => scanLine1._range.VerticallyIntersects(s._range)))
                    union._scanLines.Add(scanLine1.Clone());
                else
                {
                    // The inner loop relies on second being sorted: bands above the shared range
                    // are skipped, and the first band below it ends the loop.
                    for (int j = 0; j < second._scanLines.Count; j++)
                    {
                        ScanLine scanLine2 = second._scanLines[j];

                        // scanline is above the range
                        if (scanLine2._range.Bottom <= range.Top)
                            continue;

                        // scanline is below the range
                        if (scanLine2._range.Top >= range.Bottom)
                            break;

                        // do scanlines intersect?
                        if (scanLine1._range.VerticallyIntersects(scanLine2._range))
                        {
                            // Intersect cuts scanLine1's rows at scanLine2's Top and Bottom; each
                            // piece keeps scanLine1's points. Example: [0,10) cut by [4,6) gives
                            // [0,4), [4,6) and [6,10).
                            foreach (ScanLine scanLine in scanLine1.Intersect(scanLine2))
                            {
                                if (scanLine._range.VerticallyIntersects(scanLine2._range))
                                {
                                    // The piece that lies inside scanLine2 receives both point
                                    // lists, sorted by x; the overlapping intervals this can
                                    // produce are merged later by Simplify in CalculateBounds.
                                    scanLine.Points.AddRange(scanLine2.CopyPoints());
                                    scanLine.Points.Sort((x, y) => x._value.CompareTo(y._value));
                                }

                                union._scanLines.Add(scanLine);
                            }
                        }
                    }
                }
            }

            // Scanlines of second outside the shared band, or with no overlapping band in first,
            // are copied as they are; bands that lie fully inside the band were already merged
            // into first's pieces.
            for (int j = 0; j < second._scanLines.Count; j++)
            {
                ScanLine scanLine = second._scanLines[j];

                // scanline is above or below union range
                if (scanLine._range.Bottom <= range.Top || scanLine._range.Top >= range.Bottom)
                    union._scanLines.Add(scanLine.Clone());
                else if (!first._scanLines.Any(s => s._range.VerticallyIntersects(scanLine._range)))
                    union._scanLines.Add(scanLine.Clone());
                else if (!range.Includes(scanLine._range))
                {
                    foreach (ScanLine scanLine2 in scanLine.Intersect(range))
                    {
                        // add scanline that is not already in scanline
                        // note: there may be scanlines that intersect, but aren't fully inside.
                        //       these will be cropped in the final union.
                        if (!range.Includes(scanLine2._range))
                            union._scanLines.Add(scanLine2);
                    }
                }
            }

            // Data comes from first, and the combined scanlines are normalized and get new bounds.
            union.Data = first.Data;
            union.CalculateBounds();

            return union;
        }

        /// <summary>
        /// Moves every scanline's rows by dy and every point by dx in place.
        /// </summary>
        public void Offset(int dx, int dy)
        {
            foreach (ScanLine scanLine in this._scanLines)
            {
                scanLine._range.Top += dy;
                scanLine._range.Bottom += dy;

                for (int i = 0; i < scanLine.Points.Count; i++)
                    scanLine.Points[i]._value += dx;
            }

            // Bounds holds a struct value, so it is copied out, passed to OB and written back;
            // anything OB changes on the copy takes effect only through that write.
            NMD bounds = this.Bounds;
            bounds.OB(dx, dy);
            this.Bounds = bounds;
        }

        /// <summary>
        /// Builds a shifted copy of the region and, when boundWithin has a value, keeps only its
        /// part inside that rectangle; returns null if nothing remains after clipping.
        /// </summary>
        public static Region OffsetAndClip(Region region, int dx, int dy, NMD? boundWithin)
        {
            Region result = new Region();

            foreach (ScanLine scanLine in region._scanLines)
            {
                ScanLine newScanLine = scanLine.Clone();

                newScanLine._range.Top += dy;
                newScanLine._range.Bottom += dy;

                int i = 0;
                while (i < newScanLine.Points.Count)
                {
                    newScanLine.Points[i]._value += dx;
                    i++;
                }

                result._scanLines.Add(newScanLine);
            }

            // clip by boundWithin
            if (boundWithin != null)
            {
                // The clip rectangle is turned into a one-scanline region so that it can be passed
                // to Intersect.
                var boundWithinRegion = new Region();
                boundWithinRegion.Rectangle(boundWithin.Value);

                result = Intersect(result, boundWithinRegion);
                if (result == null)
                    return null;
            }

            result.Tag = region.Tag;
            result.Data = region.Data;
            // The bounds stored here are taken from the source region's Bounds passed through OB,
            // and they replace the bounds that Intersect calculated.
            var resultBounds = region.Bounds;
            resultBounds.OB(dx, dy);
            result.Bounds = resultBounds;

            return result;
        }

        /// <summary>
        /// Retrieves the region that results from intersecting two regions.
        /// </summary>
        /// <param name="first">The first region to intersect.</param>
        /// <param name="second">The second region to intersect.</param>
        /// <returns>intersection region</returns>
        public static Region Intersect(Region first, Region second)
        {
            // scanline ranges of intersection
            Range range = Range.Intersect(first.GetVerticalRange(), second.GetVerticalRange());
            // Regions with no shared rows, or an empty region, have no intersection, and null is
            // returned instead of an empty region.
            if (range == null)
                return null;

            var intersection = new Region();

            // intersect scanlines
            for (int i = 0; i < first._scanLines.Count; i++)
            {
                ScanLine scanLine = first._scanLines[i];

                // before first scanline that is in range
                if (scanLine._range.Bottom <= range.Top)
                    continue;

                // after last scanline that is in range
                if (scanLine._range.Top >= range.Bottom)
                    break;

                // Both loops skip bands above the shared range and stop at the first band below
                // it, which relies on both lists being sorted by Top.
                for (int j = 0; j < second._scanLines.Count; j++)
                {
                    ScanLine scanLine2 = second._scanLines[j];

                    // trim scanlines above range
                    if (scanLine2._range.Bottom <= range.Top)
                        continue;

                    // no other scanlines become visible
                    if (scanLine2._range.Top >= range.Bottom)
                        break;

                    // Only the piece of scanLine that lies within scanLine2's rows is kept.
                    // Example: points [0,6] and [3,9] on [4,8) give [3,6], because IntersectPoints
                    // keeps only x values where both scanlines are visible.
                    foreach (ScanLine scanLine3 in scanLine.Intersect(scanLine2))
                    {
                        if (scanLine3._range.VerticallyIntersects(scanLine2._range))
                        {
                            scanLine3.IntersectPoints(scanLine2);

                            if (!scanLine3.IsEmpty())
                                intersection._scanLines.Add(scanLine3);
                        }
                    }
                }
            }

            // Null here means the regions shared rows but no area.
            if (intersection._scanLines.Count == 0)
                return null;

            intersection.Data = first.Data;
            intersection.CalculateBounds();

            return intersection;
        }

        /// <summary>
        /// Creates the region that covers everything outside this region.
        /// </summary>
        private Region Complement()
        {
            // Needs at least one scanline, since it reads the first and last bands; the result
            // covers every row from int.MinValue to int.MaxValue.
            var scanLines = new List<ScanLine>();
            // The first band covers all columns above the region's top row.
            scanLines.Add(ScanLine.CreateRect(NMD.V(int.MinValue, int.MinValue, int.MaxValue, this._scanLines[0]._range.Top)));

            foreach (ScanLine scanLine in this._scanLines)
            {
                // fill the gap between scanlines
                if (scanLines.Last()._range.Bottom != scanLine._range.Top)
                    scanLines.Add(ScanLine.CreateRect(NMD.V(int.MinValue, scanLines.Last()._range.Bottom, int.MaxValue, scanLine._range.Top)));

                // SubtractScanLine inverts the intervals within the band's rows. Example: points
                // [3,5) and [8,10) become (MinValue,3), [5,8) and [10,MaxValue).
                scanLines.Add(scanLine.SubtractScanLine());
            }

            // The last band covers all columns below the region's bottom row.
            scanLines.Add(ScanLine.CreateRect(NMD.V(int.MinValue, this._scanLines.Last()._range.Bottom, int.MaxValue, int.MaxValue)));

            return new Region { _scanLines = scanLines };
        }

        /// <summary>
        /// Determines whether this region touches another one along an edge.
        /// </summary>
        /// <param name="other">The other region.</param>
        /// <returns>true if the regions are adjacent; otherwise, false.</returns>
        public bool IsAdjacent(Region other)
        {
            // Copies of both bounds go through QB(1, 1), and the pair must pass UB before any
            // scanline is compared; otherwise the result is false at once.
            NMD bounds = this.Bounds;
            NMD otherBounds = other.Bounds;
            bounds.QB(1, 1);
            otherBounds.QB(1, 1);

            if (!bounds.UB(otherBounds))
                return false;

            Range range = Range.Intersect(this.GetVerticalRange(), other.GetVerticalRange());
            if (range == null)
            {
                // Without shared rows, only two single-band regions can count as adjacent: their
                // bands must share a row boundary and have identical x values, such as one band
                // stacked directly on another of the same width.
                if (this._scanLines.Count == 1 && other._scanLines.Count == 1)
                {
                    ScanLine scanLine = this._scanLines[0];
                    ScanLine otherScanLine = other._scanLines[0];

                    if (!scanLine._range.Touches(otherScanLine._range))
                        return false;

                    if (scanLine.Points.Count != otherScanLine.Points.Count)
                        return false;

                    for (int i = 0; i < scanLine.Points.Count; i++)
                    {
                        if (scanLine.Points[i]._value != otherScanLine.Points[i]._value)
                            return false;
                    }

                    return true;
                }

                return false;
            }

            for (int i = 0; i < this._scanLines.Count; i++)
            {
                ScanLine scanLine = this._scanLines[i];

                if (scanLine._range.Bottom <= range.Top)
                    continue;

                if (scanLine._range.Top >= range.Bottom)
                    break;

                for (int j = 0; j < other._scanLines.Count; j++)
                {
                    ScanLine otherScanLine = other._scanLines[j];

                    if (otherScanLine._range.Bottom <= range.Top)
                        continue;

                    if (otherScanLine._range.Top >= range.Bottom)
                        break;

                    // Along shared rows, only bands with identical Top and Bottom are compared.
                    if (scanLine._range.Top == otherScanLine._range.Top && scanLine._range.Bottom == otherScanLine._range.Bottom)
                    {
                        int k = 0;
                        int l = 0;
                        // Walks both sorted point lists like a merge. At an equal x, an end in one
                        // list matched with a start in the other means the shapes meet edge to
                        // edge; for example, [0,5) against [5,9) meets at x = 5.
                        while (k < scanLine.Points.Count && l < otherScanLine.Points.Count)
                        {
                            int x1 = scanLine.Points[k]._value;
                            int x2 = otherScanLine.Points[l]._value;

                            if (x1 < x2)
                                k++;
                            else if (x1 > x2)
                                l++;
                            else
                            {
                                // an end meets a beginning
                                if (scanLine.Points[k]._visible != otherScanLine.Points[l]._visible)
                                    return true;

                                k++;
                                l++;
                            }
                        }
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Determines whether this region intersects another one.
        /// </summary>
        /// <param name="other">The other region.</param>
        /// <returns>true if the regions intersect; otherwise, false.</returns>
        public bool IntersectsWith(Region other)
        {
            // Rejects early when the bounds fail UB or the regions share no rows, and then
            // compares bands that overlap vertically.
            NMD bounds = this.Bounds;
            if (!bounds.UB(other.Bounds))
                return false;

            Range range = Range.Intersect(this.GetVerticalRange(), other.GetVerticalRange());
            if (range == null)
                return false;

            for (int i = 0; i < this._scanLines.Count; i++)
            {
                ScanLine scanLine = this._scanLines[i];

                if (scanLine._range.Bottom <= range.Top)
                    continue;

                if (scanLine._range.Top >= range.Bottom)
                    break;

                for (int j = 0; j < other._scanLines.Count; j++)
                {
                    ScanLine otherScanLine = other._scanLines[j];

                    if (otherScanLine._range.Bottom <= range.Top)
                        continue;

                    if (otherScanLine._range.Top >= range.Bottom)
                        break;

                    if (scanLine._range.VerticallyIntersects(otherScanLine._range))
                    {
                        // A scanline's GetBounds value spans from its first point to its last
                        // point, so gaps between intervals are not taken into account at this
                        // step.
                        NMD scanLineBounds = scanLine.GetBounds();
                        if (scanLineBounds.UB(otherScanLine.GetBounds()))
                            return true;
                    }
                }
            }

            return false;
        }

        /// <summary>
        /// Retrieves the region that results from subtracting the second region from the first.
        /// </summary>
        /// <param name="first">The region to subtract from.</param>
        /// <param name="second">The region to subtract.</param>
        /// <returns>difference region</returns>
        public static Region Subtract(Region first, Region second)
        {
            // Subtraction is done as the intersection with second's complement, so second must
            // have at least one scanline; a null result means nothing of first remains.
            Region result = Intersect(first, second.Complement());
            if (result == null)
                return null;

            result.CalculateBounds();
            return result;
        }

        /// <summary>
        /// Makes this region a rectangle.
        /// </summary>
        /// <param name="rect"></param>
        public void Rectangle(NMD rect)
        {
            // Replaces any existing content with a single band whose points are the rectangle's
            // Left as a start and Right as an end.
            this.Bounds = rect;

            this._scanLines.Clear();
            this._scanLines.Add(ScanLine.CreateRect(rect));
        }

        /// <summary>
        /// Returns 0 unless the region is exactly one scanline that is one row tall; otherwise it
        /// adds up how much of each interval lies between scanLinePosition and right.
        /// </summary>
        public int ScanLineLength(int scanLinePosition, int right)
        {
            // only a single scanline of height one is supported.
            if (this._scanLines.Count != 1)
                return 0;

            ScanLine scanLine = this._scanLines[0];
            if (scanLine._range.Top != scanLine._range.Bottom - 1)
                return 0;

            int result = 0;
            for (int i = 0; i < scanLine.Points.Count; i += 2)
            {
                int x1 = scanLine.Points[i]._value;
                int x2 = scanLine.Points[i + 1]._value;

                // Example: intervals [2,6) and [8,12) with scanLinePosition 4 and right 10 give 2
                // + 2 = 4.
                if (x2 > scanLinePosition && x1 < right)
                    result += System.Math.Min(x2, right) - System.Math.Max(x1, scanLinePosition);
            }

            return result;
        }

        /// <summary>
        /// Depends on the list being sorted: the result runs from the first band's Top to the last
        /// band's Bottom, and it is null when there are no scanlines, which makes Range.Intersect
        /// return null.
        /// </summary>
        private Range GetVerticalRange()
        {
            if (this._scanLines.Count == 0)
                return null;

            return new Range
            {
                Top = this._scanLines[0]._range.Top,
                Bottom = this._scanLines.Last()._range.Bottom
            };
        }

        #region Properties

        /// <summary>
        /// Gets the bounds of the region.
        /// </summary>
        /// <value>The bounds.</value>
        public NMD Bounds
        {
            get { return this._bounds; }
            set { this._bounds = value; }
        }

        /// <summary>
        /// Gets or sets associated with the region.
        /// </summary>
        /// <value>The data.</value>
        /// <remarks>
        /// You could use the data property to associate any user-defined data with a region.
        /// </remarks>
        public object Data
        {
            get { return this._data; }
            set { this._data = value; }
        }

        /// <summary>
        /// List of scan lines, sorted by top coordinate.
        /// </summary>
        /// <value>
        /// The list of scan lines.
        /// </value>
        public List<ScanLine> ScanLines
        {
            // Returns the region's own list rather than a copy, so callers that change it change
            // the region and must keep it sorted by Top.
            get { return this._scanLines; }
        }

        /// <summary>
        /// Gets or sets user data object of the region.
        /// </summary>
        /// <value>The user data object.</value>
        public object Tag
        {
            get { return this._tag; }
            set { this._tag = value; }
        }

        #endregion
    }
}
