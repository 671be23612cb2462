/*
 * Wraps a diagram link as a layout edge, either as the whole link or as one segment between two
 * control-point vertices. A whole-link edge finds its end vertices in VSX, where, if requested, a
 * parallel duplicate is removed from the graph and recorded against the edge it duplicates. The
 * layout then reads and replaces the edge's points (NIX, Points), and SIX writes them back into
 * the link's control points. BIX and WIX answer geometric queries over the current point list.
 */
namespace A {
    using IxvoTran.Diagramming.Wpf;
    using IxvoTran.Geometry2D;
    using System;
    using System.Collections;
    using System.Collections.Generic;
    using System.Windows;

    internal class DiagramItemEdge : MVX {
        /// <summary>
        /// When set, SIX leaves a link whose route was not modified untouched instead of calling
        /// JHF(Anchoring.Ignore) on it.
        /// </summary>
        internal static bool XJX;
        private DiagramLink diagramLink;
        /// <summary>
        /// -1 marks a whole-link edge. Any other value marks a segment edge built by the second
        /// YQF, which uses the stored weight.
        /// </summary>
        private int pointIndex = -1;
        private double weight;
        private bool keepGroupsIntact;
        private bool undirected;
        private bool ignoreSelfLoops;
        private bool keepContainersIntact;
        private bool ignoreDuplicates;
        private DiagramItemVertex origin;
        private DiagramItemVertex destination;
        /// <summary>
        /// The edge's route as it is now. It is read from the link in MIX, or set to the two
        /// endpoint centres for segment edges.
        /// </summary>
        private MN points;

        public DiagramItemEdge() {
        }

        /// <summary>
        /// Whole-link setup. The edge is not attached to its vertices here; that happens in VSX.
        /// </summary>
        public void YQF(DiagramLink link, bool keepGroups, bool isUndirected, bool skipSelfLoops, bool keepContainers, bool skipDuplicates, EVX graph) {
            this.diagramLink = link;
            this.keepGroupsIntact = keepGroups;
            this.undirected = isUndirected;
            this.ignoreSelfLoops = skipSelfLoops;
            this.keepContainersIntact = keepContainers;
            this.ignoreDuplicates = skipDuplicates;
            this.MIX();
        }

        /// <summary>
        /// Segment setup. The route is the straight line between the two vertex centres, and the
        /// edge registers itself with both vertices at once, so no VSX call is needed.
        /// </summary>
        public void YQF(DiagramLink link, int index, double linkWeight, DiagramItemVertex originVertex, DiagramItemVertex destinationVertex) {
            this.diagramLink = link;
            this.pointIndex = index;
            this.origin = originVertex;
            this.destination = destinationVertex;
            this.weight = linkWeight;
            this.points = new MN();
            this.points.Add(originVertex.Center);
            this.points.Add(destinationVertex.Center);
            this.origin.LQF(this);
            this.destination.KQF(this);
        }

        /// <summary>
        /// Resolves both endpoints through graph.EX. The as-cast leaves an endpoint null if EX
        /// returns some other vertex type.
        /// </summary>
        public override void VSX(EVX graph) {
            this.origin = graph.EX(this.diagramLink.Origin, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates) as DiagramItemVertex;
            this.destination = graph.EX(this.diagramLink.Destination, this.keepGroupsIntact, this.undirected, this.ignoreSelfLoops, this.keepContainersIntact, this.ignoreDuplicates) as DiagramItemVertex;
            bool found = false;
            NN duplicate = null;
            // Only edges already registered on the origin are compared, so the first link
            // processed between two vertices is kept and later parallels are treated as its
            // duplicates. When undirected, B→A also counts as a duplicate of A→B.
            if (this.ignoreDuplicates) {
                foreach (DiagramItemEdge other in this.origin.OutLinks) {
                    if ((other != this) && (other.Destination == this.destination)) {
                        found = true;
                        duplicate = other;
                        break;
                    }
                }
                if (this.undirected) {
                    foreach (DiagramItemEdge other in this.origin.InLinks) {
                        if ((other != this) && (other.Origin == this.destination)) {
                            found = true;
                            duplicate = other;
                            break;
                        }
                    }
                }
            }
            // The removals from endpoint lists have no effect unless this edge was registered
            // before. The duplicate is parked in IgnoredLinks and grouped under the kept edge in
            // IgnoredLinksMap. For example, L1 and L2 both A→B give IgnoredLinksMap[L1] = [L2].
            if (found) {
                graph.Links.Remove(this);
                this.origin.UQF(this);
                this.origin.QQF(this);
                this.destination.UQF(this);
                this.destination.QQF(this);
                graph.IgnoredLinks.Add(this);
                if (duplicate != null) {
                    List<NN> list = null;
                    if (graph.IgnoredLinksMap.ContainsKey(duplicate)) {
                        list = graph.IgnoredLinksMap[duplicate];
                    } else {
                        list = new List<NN>();
                        graph.IgnoredLinksMap.Add(duplicate, list);
                    }
                    list.Add(this);
                }
            } else {
                this.origin.LQF(this);
                this.destination.KQF(this);
            }
        }

        /// <summary>
        /// The new route is stored only for links that take part in layout.
        /// </summary>
        public override void NIX(ArrayList newPoints) {
            if (this.diagramLink != null) {
                if (!this.diagramLink.IgnoreLayout) {
                    this.points = new MN(newPoints);
                    base.NIX(newPoints);
                }
            }
        }

        /// <summary>
        /// Writes the route back, with dx and dy as an offset. SilentAutoRoute is turned off while
        /// points change and afterwards set to the link's earlier AutoRoute value.
        /// </summary>
        public override void SIX(double dx, double dy) {
            if (this.diagramLink != null) {
                if (!this.diagramLink.IgnoreLayout) {
                    bool autoRoute = this.diagramLink.AutoRoute;
                    this.diagramLink.SilentAutoRoute = false;
                    // A segment edge updates only the link's first or last control point, and only
                    // when its index is that end.
                    if (this.pointIndex != -1) {
                        if (this.pointIndex == 0) {
                            this.diagramLink.ControlPoints[0] = new Point(this.points[0].X + dx, this.points[0].Y + dy);
                        }
                        if (this.pointIndex == (this.diagramLink.ControlPoints.Count - 1)) {
                            this.diagramLink.ControlPoints[this.diagramLink.ControlPoints.Count - 1] = new Point(this.points[this.points.Count - 1].X + dx, this.points[this.points.Count - 1].Y + dy);
                        }
                    } else if (this.IsModified) {
                        this.diagramLink.ControlPoints.Clear();
                        foreach (Point point in this.points) {
                            this.diagramLink.ControlPoints.Add(new Point(point.X + dx, point.Y + dy));
                        }
                        this.diagramLink.UpdateFromPoints(false);
                    } else if (!XJX) {
                        this.diagramLink.JHF(Anchoring.Ignore);
                    }
                    this.diagramLink.SilentAutoRoute = autoRoute;
                    this.diagramLink.ResetCrossings();
                    this.diagramLink.UpdateFromPoints();
                }
            }
        }

        public override void MIX() {
            this.points = new MN((ICollection)this.diagramLink.ControlPoints);
        }

        /// <summary>
        /// Returns the opposite end. Any vertex other than Destination, including one not on this
        /// edge, yields Destination.
        /// </summary>
        public override SN YIX(SN vertex) {
            if (vertex == this.Destination) {
                return this.Origin;
            }
            return this.Destination;
        }

        public override HT TIX() {
            if (this.diagramLink == null) {
                return null;
            }
            return ((WT)this.diagramLink).TIX();
        }

        public override void KIX(List<PointI> cells, HT info, MN controlPoints) {
            if (this.diagramLink != null) {
                ((WT)this.diagramLink).KIX(cells, info, controlPoints);
            }
        }

        /// <summary>
        /// Tests whether the route touches area. It rejects on bounding boxes, accepts when the box
        /// lies fully inside area or any point lies inside, and otherwise tests each segment
        /// against the four rectangle sides.
        /// </summary>
        public override bool BIX(Rect area) {
            Rect bounds = this.WIX();
            if (!bounds.IntersectsWith(area)) {
                return false;
            }
            if (area.Contains(bounds)) {
                return true;
            }
            foreach (Point point in this.points) {
                if (area.Contains(point)) {
                    return true;
                }
            }
            Point[] corners = new Point[] { new Point(area.Left, area.Top), new Point(area.Right, area.Top), new Point(area.Right, area.Bottom), new Point(area.Left, area.Bottom) };
            int i = 0;
            int last = this.points.Count - 1;
            while (i < last) {
                int side = 0;
                while (side < 4) {
                    Point segmentStart = this.points[i];
                    Point segmentEnd = this.points[i + 1];
                    Point edgeStart = corners[side];
                    // The modulo closes the rectangle by joining the last corner back to the
                    // first.
                    Point edgeEnd = corners[(side + 1) % 4];
                    if (IxvoTran.Utilities.Intersect(segmentStart, segmentEnd, edgeStart, edgeEnd)) {
                        return true;
                    }
                    side++;
                }
                i++;
            }
            return false;
        }

        /// <summary>
        /// Bounding box of all route points. It needs at least one point. For example, (0,0),
        /// (10,5) and (4,-3) give Rect(0,-3,10,8).
        /// </summary>
        public override Rect WIX() {
            Point first = this.points[0];
            Point last = this.points[this.points.Count - 1];
            double minX = Math.Min(first.X, last.X);
            double maxX = Math.Max(first.X, last.X);
            double minY = Math.Min(first.Y, last.Y);
            double maxY = Math.Max(first.Y, last.Y);
            int i = 1;
            while (i < (this.points.Count - 1)) {
                minX = Math.Min(minX, this.points[i].X);
                minY = Math.Min(minY, this.points[i].Y);
                maxX = Math.Max(maxX, this.points[i].X);
                maxY = Math.Max(maxY, this.points[i].Y);
                i++;
            }
            return new Rect(minX, minY, (maxX - minX), (maxY - minY));
        }

        public override SN Origin {
            get {
                return this.origin;
            }
        }

        public override SN Destination {
            get {
                return this.destination;
            }
        }

        public override MN Points {
            get {
                return this.points;
            }
            set {
                this.points = value;
            }
        }

        public override IDictionary Traits {
            get {
                return this.diagramLink.LayoutTraits;
            }
        }

        public override IDictionary RuntimeData {
            get {
                IDictionary dictionary = this.diagramLink.ZIF(SR.I) as Hashtable;
                if (!(dictionary is Hashtable)) {
                    dictionary = new Hashtable();
                    this.diagramLink.PIF(SR.I, dictionary);
                }
                return dictionary;
            }
        }

        public override double Weight {
            get {
                if (this.pointIndex != -1) {
                    return this.weight;
                }
                return this.diagramLink.Weight;
            }
        }

        public DiagramLink Link {
            get {
                return this.diagramLink;
            }
        }

        public override object Owner {
            get {
                return this.diagramLink;
            }
        }

        public override bool IsFrozen {
            get {
                return false;
            }
        }

        public override bool IgnoreLayout {
            get {
                return this.diagramLink.IgnoreLayout;
            }
        }

        /// <summary>
        /// An anchor index of -1 means the link end is not bound to an anchor point.
        /// </summary>
        public override bool OriginAnchored {
            get {
                return (this.diagramLink.OriginAnchor != -1);
            }
        }

        public override bool DestinationAnchored {
            get {
                return (this.diagramLink.DestinationAnchor != -1);
            }
        }
    }
}
