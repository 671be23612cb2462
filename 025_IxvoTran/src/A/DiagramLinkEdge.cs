/*
 * Wraps a DiagramLink, or one stretch of it, as a layout edge that keeps its own copy of route
 * points. One LFR overload stores the option flags and copies the link's control points. PGQ then
 * resolves both ends through the factory's BQ and either attaches the edge to its vertices or,
 * when repeating links are ignored and an equal edge is already attached, moves it into the
 * factory's ignored lists. The other LFR overload builds an edge between two given vertices, with
 * just their centers as points, and attaches it at once. Layout code replaces the points through
 * QJQ, and ACQ writes them back to the link's ControlPoints, shifted by an offset.
 */
using IxvoTran.Diagramming.Wpf;
using IxvoTran.Geometry2D;
using System;
using System.Collections;
using System.Collections.Generic;
using System.Windows;

namespace A
{
    internal class DiagramLinkEdge : LayoutEdgeBase
    {
        /// <summary>
        /// Shared by all instances: when true, ACQ skips the ONR call for an unmodified whole-link
        /// edge.
        /// </summary>
        internal static bool VRQ;
        private DiagramLink link;
        /// <summary>
        /// Read by Weight only for edges that have a pointIndex.
        /// </summary>
        private double weight;
        private bool keepGroups;
        private bool ignoreLinkDirection;
        private bool ignoreReflexiveLinks;
        private bool containersAsSingleNodes;
        private bool ignoreRepeatingLinks;
        private DiagramNodeVertex origin;
        private DiagramNodeVertex destination;
        private KT points;
        /// <summary>
        /// -1 marks an edge that stands for the whole link; any other value is the control-point
        /// index given to the second LFR overload.
        /// </summary>
        private int pointIndex;

        public DiagramLinkEdge()
        {
            this.pointIndex = -1;
        }

        /// <summary>
        /// Stores the flags for PGQ and copies the link's control points via BJQ; the ends stay
        /// null until PGQ runs.
        /// </summary>
        public void LFR(DiagramLink link, bool keepGroups, bool ignoreLinkDirection, bool ignoreReflexiveLinks, bool containersAsSingleNodes, bool ignoreRepeatingLinks, MJQ factory)
        {
            this.link = link;
            this.keepGroups = keepGroups;
            this.ignoreLinkDirection = ignoreLinkDirection;
            this.ignoreReflexiveLinks = ignoreReflexiveLinks;
            this.containersAsSingleNodes = containersAsSingleNodes;
            this.ignoreRepeatingLinks = ignoreRepeatingLinks;
            this.BJQ();
        }

        /// <summary>
        /// Builds an edge between two known vertices: its points are just the two centers, and TFR
        /// on the origin and UFR on the destination attach it right away, the calls PGQ makes for a
        /// kept edge; the flags stay false.
        /// </summary>
        public void LFR(DiagramLink link, int pointIndex, double weight, DiagramNodeVertex origin, DiagramNodeVertex destination)
        {
            this.link = link;
            this.pointIndex = pointIndex;
            this.origin = origin;
            this.destination = destination;
            this.weight = weight;
            this.points = new KT();
            this.points.Add(origin.Center);
            this.points.Add(destination.Center);
            this.origin.TFR(this);
            this.destination.UFR(this);
        }
        
        public override void PGQ(MJQ factory)
        {
            // Both ends come from BQ on the link's own Origin and Destination; a result that is
            // not a DiagramNodeVertex leaves the field null, and later member calls on it then
            // throw.
            this.origin = (factory.BQ(this.link.Origin, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as DiagramNodeVertex);
            this.destination = (factory.BQ(this.link.Destination, this.keepGroups, this.ignoreLinkDirection, this.ignoreReflexiveLinks, this.containersAsSingleNodes, this.ignoreRepeatingLinks) as DiagramNodeVertex);
            bool flag = false;
            YT duplicate = null;
            if (this.ignoreRepeatingLinks)
            {
                // Looks on the origin's OutLinks for another edge with the same destination,
                // casting each entry to DiagramLinkEdge. Example: with A→B already attached, a
                // second A→B edge finds it and is treated as a repeat.
                foreach (YT outLink in this.origin.OutLinks)
                {
                    DiagramLinkEdge other = (DiagramLinkEdge)outLink;
                    if (other != this)
                    {
                        if (other.Destination == this.destination)
                        {
                            flag = true;
                            duplicate = other;
                            break;
                        }
                    }
                }
                // With direction ignored, a B→A edge also repeats an attached A→B one, found on
                // the origin's InLinks with Origin equal to this destination; a match here
                // replaces one found above.
                if (this.ignoreLinkDirection)
                {
                    foreach (YT inLink in this.origin.InLinks)
                    {
                        DiagramLinkEdge other2 = (DiagramLinkEdge)inLink;
                        if (other2 != this)
                        {
                            if (other2.Origin == this.destination)
                            {
                                flag = true;
                                duplicate = other2;
                                break;
                            }
                        }
                    }
                }
            }
            if (flag)
            {
                // A dropped edge is removed from the factory's Links, has KFR and DFR called for
                // it on both vertices, and is recorded in IgnoredLinks.
                bool result = factory.Links.Remove(this);
                this.origin.KFR(this);
                this.origin.DFR(this);
                this.destination.KFR(this);
                this.destination.DFR(this);
                factory.IgnoredLinks.Add(this);
                // IgnoredLinksMap groups dropped edges under the edge they repeat: the first drop
                // creates the list and later ones append, so a third A→B edge leaves the first
                // edge with a list of two.
                if (duplicate != null)
                {
                    List<YT> list = null;
                    if (factory.IgnoredLinksMap.ContainsKey(duplicate))
                    {
                        list = factory.IgnoredLinksMap[duplicate];
                    }
                    else
                    {
                        list = new List<YT>();
                        factory.IgnoredLinksMap.Add(duplicate, list);
                    }
                    list.Add(this);
                }
            }
            else
            {
                // Only kept edges reach TFR and UFR on their ends.
                this.origin.TFR(this);
                this.destination.UFR(this);
            }
        }

        public override void QJQ(ArrayList newPoints)
        {
            // With no link, or a link marked IgnoreLayout, the old points stay; otherwise the new
            // route is copied before the base runs.
            if (this.link == null)
            {
                return;
            }
            if (this.link.IgnoreLayout)
            {
                return;
            }
            this.points = new KT(newPoints);
            base.QJQ(newPoints);
        }

        public override void ACQ(double offsetX, double offsetY)
        {
            if (this.link == null)
            {
                return;
            }
            if (this.link.IgnoreLayout)
            {
                return;
            }
            // AutoRoute is read first and written back into SilentAutoRoute at the end;
            // SilentAutoRoute stays false while the control points change.
            bool autoRoute = this.link.AutoRoute;
            this.link.SilentAutoRoute = false;
            // A stretch edge moves only the link end it touches: index 0 sets the first control
            // point from this edge's first point, the last index sets the last one from this
            // edge's last point, and other indices change nothing. Example: pointIndex 0,
            // points[0] (5,5), offset (10,0) gives ControlPoints[0] = (15,5).
            if (this.pointIndex != -1)
            {
                if (this.pointIndex == 0)
                {
                    this.link.ControlPoints[0] = new Point(this.points[0].X + offsetX, this.points[0].Y + offsetY);
                }
                if (this.pointIndex == this.link.ControlPoints.Count - 1)
                {
                    this.link.ControlPoints[this.link.ControlPoints.Count - 1] = new Point(this.points[this.points.Count - 1].X + offsetX, this.points[this.points.Count - 1].Y + offsetY);
                }
            }
            else if (this.IsModified)
            {
                // A modified whole-link edge replaces every control point with its own points plus
                // the offset, then calls UpdateFromPoints(false).
                this.link.ControlPoints.Clear();
                foreach (Point point in this.points)
                {
                    this.link.ControlPoints.Add(new Point(point.X + offsetX, point.Y + offsetY));
                }
                this.link.UpdateFromPoints(false);
            }
            else if (!DiagramLinkEdge.VRQ)
            {
                // An unmodified whole-link edge gets ONR(Anchoring.Ignore) instead, unless VRQ is
                // set.
                this.link.ONR(Anchoring.Ignore);
            }
            this.link.SilentAutoRoute = autoRoute;
            // Every path that gets this far ends by resetting crossings and calling
            // UpdateFromPoints.
            this.link.ResetCrossings();
            this.link.UpdateFromPoints();
        }

        public override void BJQ()
        {
            // Takes a new snapshot of the link's control points, so it needs a non-null link.
            this.points = new KT(this.link.ControlPoints);
        }

        public override TT RJQ(TT node)
        {
            // Uses the Origin and Destination properties, so subclasses that swap them are
            // honoured; a node that is neither end gets Destination.
            if (node == this.Destination)
            {
                return this.Origin;
            }
            return this.Destination;
        }

        public override GP JJQ()
        {
            if (this.link == null)
            {
                return null;
            }
            return ((UP)this.link).JJQ();
        }

        public override void NJQ(List<PointI> list, GP target, KT route)
        {
            if (this.link == null)
            {
                return;
            }
            ((UP)this.link).NJQ(list, target, route);
        }

        /// <summary>
        /// Hit test in cheap-to-costly order: reject by bounding box, accept if the box lies inside
        /// rect, accept if any point lies inside, then test each segment against the four sides.
        /// Example: one segment from (-5,5) to (15,5) against (0,0,10,10) has no point inside but
        /// crosses the left side, so it hits.
        /// </summary>
        public override bool CJQ(Rect rect)
        {
            System.Windows.Rect a = this.ECQ();
            if (!a.IntersectsWith(rect))
            {
                return false;
            }
            if (rect.Contains(a))
            {
                return true;
            }
            foreach (Point point in this.points)
            { 
                if (rect.Contains(point))
                {
                    return true;
                }
            }
            // Corners go round the rect, so j and (j+1)%4 give the four sides, with corners 3 and
            // 0 closing the left side.
            Point[] array = { new Point(rect.Left, rect.Top), new Point(rect.Right, rect.Top), new Point(rect.Right, rect.Bottom), new Point(rect.Left, rect.Bottom) };
            for (int i = 0; i < this.points.Count - 1; i++)
            {
                for (int j = 0; j < 4; j++)
                {
                    Point bp = this.points[i];
                    Point p = this.points[i + 1];
                    Point p2 = array[j];
                    Point p3 = array[(j + 1) % 4];
                    if (IxvoTran.Utilities.Intersect(bp, p, p2, p3))
                    {
                        return true;
                    }
                }
            }
            return false;
        }

        public override Rect ECQ()
        {
            // Needs at least one point; a single point gives a zero-size rect there. Example:
            // points (0,0), (10,5), (4,-3) give Rect(0,-3,10,8).
            Point point = this.points[0];
            Point point2 = this.points[this.points.Count - 1];
            double x = Math.Min(point.X, point2.X);
            double num = Math.Max(point.X, point2.X);
            double y = Math.Min(point.Y, point2.Y);
            double num2 = Math.Max(point.Y, point2.Y);
            for (int i = 1; i < this.points.Count - 1; i++)
            {
                x = Math.Min(x, this.points[i].X);
                y = Math.Min(y, this.points[i].Y);
                num = Math.Max(num, this.points[i].X);
                num2 = Math.Max(num2, this.points[i].Y);
            }
            return new Rect(x, y, num - x, num2 - y);
        }

        public override TT Origin
        {
            get
            {
                return this.origin;
            }
        }

        public override TT Destination
        {
            get
            {
                return this.destination;
            }
        }

        public override KT Points
        {
            get
            {
                return this.points;
            }
            set
            {
                this.points = value;
            }
        }

        public override IDictionary Traits
        {
            get
            {
                return this.link.LayoutTraits;
            }
        }

        public override IDictionary RuntimeData
        {
            get
            {
                // Runtime data lives on the link under LE.U; anything that is not a Hashtable,
                // null included, is replaced by a new Hashtable stored back, so later reads return
                // that same table.
                IDictionary dictionary = this.link.PCR(LE.U) as IDictionary;
                if (!(dictionary is Hashtable))
                {
                    dictionary = new Hashtable();
                    this.link.YCR(LE.U, dictionary);
                }
                return dictionary;
            }
        }

        public override double Weight
        {
            get
            {
                // Stretch edges report the weight given to LFR; whole-link edges read the link's
                // Weight on each call.
                if (this.pointIndex != -1)
                {
                    return this.weight;
                }
                return this.link.Weight;
            }
        }

        public DiagramLink Link
        {
            get
            {
                return this.link;
            }
        }

        public override object Owner
        {
            get
            {
                return this.link;
            }
        }

        public override bool IsFrozen
        {
            get
            {
                return false;
            }
        }

        public override bool IgnoreLayout
        {
            get
            {
                return this.link.IgnoreLayout;
            }
        }

        public override bool OriginAnchored
        {
            get
            {
                // An anchor value of -1 counts as not anchored; any other value counts as
                // anchored.
                return this.link.OriginAnchor != -1;
            }
        }

        public override bool DestinationAnchored
        {
            get
            {
                return this.link.DestinationAnchor != -1;
            }
        }

    }

}
