/*
 * Base class for diagram layout algorithms, with shared run bookkeeping and static helpers that
 * reshape link routes. A run opens with StartLayout, which delays diagram updates, optionally
 * disables groups, opens a total change and resets the placement offsets and tracking lists. It
 * closes with EndLayout, which commits or cancels the composite operation and undoes the group and
 * update state. In between, a derived Arrange builds an FCGraph, can split it into components
 * sorted by node count, and places each with MoveGraph. Components go side by side, or in
 * MinimalArea mode are recorded and later packed by ArrangeMinimalArea. The static helpers dedupe
 * points, drop redundant middle points, snap ends to node outlines and set cascading orientation.
 */
using System;
using System.ComponentModel;
using System.Collections.Generic;
using System.Runtime.InteropServices;
using System.Windows;
using System.Windows.Media;

using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Silverlight.Layout
{
    /// <summary>
    /// Specifies the main interface of all layout classes.
    /// </summary>
    public interface ILayout
    {
        /// <summary>
        /// Arranges the specified diagram.
        /// </summary>
        /// <param name="diagram">Diagram to arrange.</param>
        /// <returns>true, if arrangement takes place; otherwise - false.</returns>
        bool Arrange(Diagram diagram);

        /// <summary>
        /// Arranges the parts of the diagram represented by the specified item collection.
        /// </summary>
        /// <param name="diagram">Diagram to arrange.</param>
        /// <param name="items">Diagram items that has to be arranged.</param>
        /// <returns>true, if arrangement takes place; otherwise - false.</returns>
        bool Arrange(Diagram diagram, DiagramItemCollection items);
    }

    /// <summary>
    /// Serves as a base for all layout classes.
    /// </summary>
    [ComVisible(true)]
    public abstract class Layout : ILayout
    {
        #region Fields

        /// <summary>
        /// Progress callback; when it is null, CreateProgressDelegate hands the algorithm null
        /// instead of a wrapper.
        /// </summary>
        private LayoutProgress _progress;
        private LayoutNode _layoutNode;
        private LayoutLink _layoutLink;
        /// <summary>
        /// Placement mode read by Split to order the components and by MoveGraph to choose how the
        /// next offset advances or whether to defer to ArrangeMinimalArea.
        /// </summary>
        private MultipleGraphsPlacement _multipleGraphsPlacement;
        private Size _margins;
        /// <summary>
        /// When false, StartLayout disables diagram groups and EndLayout re-enables them; the flag
        /// is also passed into every FCGraph built by BuildGraph.
        /// </summary>
        private bool _keepGroupLayout;

        /// <summary>
        /// Running top-left position where MoveGraph puts the next component; reset to the margins
        /// by StartLayout and advanced after each placed component.
        /// </summary>
        private double _xOffset;
        private double _yOffset;
        /// <summary>
        /// Graph/bounds pairs collected by MoveGraph in MinimalArea mode and consumed by
        /// ArrangeMinimalArea.
        /// </summary>
        private List<object> _graphBounds;
        /// <summary>
        /// Node/bounds pairs captured by RegisterNode; the stored bounds are later reported to the
        /// LayoutNode callback as the old bounds.
        /// </summary>
        private List<object> _processedNodes;
        private List<object> _processedLinks;

        /// <summary>
        /// Anchoring mode applied by UpdateLinkAnchoring after points are rearranged.
        /// </summary>
        private Anchoring _anchoring;

        #endregion

        #region Constructors

        /// <summary>
        /// Initializes a new instance of the Layout class.
        /// </summary>
        protected Layout()
        {
            _progress = null;
            _layoutNode = null;
            _layoutLink = null;
            _multipleGraphsPlacement = MultipleGraphsPlacement.Horizontal;
            // Initial margins come from the abstract DefaultMarginValue supplied by the derived
            // class.
            _margins = DefaultMarginValue;
            _anchoring = Anchoring.Ignore;
            _keepGroupLayout = false;
        }

        #endregion

        #region ILayout implementation

        /// <summary>
        /// Arranges the specified diagram.
        /// </summary>
        /// <param name="diagram">Diagram to arrange.</param>
        /// <returns>true, if arrangement takes place.</returns>
        virtual public bool Arrange(Diagram diagram)
        {
            // Passes null for items; how a null collection is treated is decided by the derived
            // Arrange overload.
            return Arrange(diagram, null);
        }

        public abstract bool Arrange(Diagram diagram, DiagramItemCollection items);

        #endregion

        #region Internals

        /// <summary>
        /// Default accepts any settings; derived layouts can override it to reject invalid
        /// combinations.
        /// </summary>
        internal virtual bool ValidateSettings()
        {
            return true;
        }

        /// <summary>
        /// Opens a run in three steps (delay updates, disable groups unless KeepGroupLayout, start
        /// a total change) that EndLayout undoes in reverse order.
        /// </summary>
        internal virtual void StartLayout(Diagram diagram)
        {
            diagram.StartDelayUpdate();
            if (!_keepGroupLayout)
                diagram.DisabledGroups = true;
            diagram.StartTotalChange();

            // The first component is placed with its top-left at (Margins.Width, Margins.Height).
            _xOffset = _margins.Width;
            _yOffset = _margins.Height;

            // The lists are created here and nowhere else, so RegisterNode, RegisterLink and
            // MinimalArea-mode MoveGraph need StartLayout first; a fresh set per run keeps earlier
            // runs from leaking into callbacks or packing.
            _graphBounds = new List<object>();
            _processedNodes = new List<object>();
            _processedLinks = new List<object>();
        }

        internal virtual void EndLayout(Diagram diagram)
        {
            EndLayout(diagram, true);
        }

        /// <summary>
        /// Invalidates the diagram, then commits or cancels the composite change depending on
        /// commit. Group state is restored from the current KeepGroupLayout value, so the flag
        /// should not change between StartLayout and EndLayout.
        /// </summary>
        internal virtual void EndLayout(Diagram diagram, bool commit)
        {
            diagram.Invalidate();
            if (commit)
                diagram.CommitCompositeOperation();
            else
                diagram.CancelCompositeOperation();

            if (!_keepGroupLayout)
                diagram.DisabledGroups = false;
            diagram.EndDelayUpdate();
        }

        /// <summary>
        /// Derived layouts can override graph construction; the default passes KeepGroupLayout
        /// through to FCGraph.
        /// </summary>
        internal virtual FCGraph BuildGraph(Diagram diagram, DiagramItemCollection items)
        {
            return new FCGraph(diagram, items, _keepGroupLayout);
        }

        /// <summary>
        /// Linear scan of the graph's nodes comparing the wrapped diagram node; returns null for a
        /// null node or when no wrapper matches.
        /// </summary>
        internal FCNode FindNode(FCGraph graph, DiagramNode node)
        {
            if (node != null)
            {
                foreach (FCNode fcNode in graph.Nodes)
                    if (fcNode.Node == node)
                        return fcNode;
            }

            return null;
        }

        /// <summary>
        /// With split false the graph comes back as a one-element array. Otherwise GraphSplitter
        /// breaks it into independent graphs built with FCGraphBuilder, and they are ordered by
        /// node count according to the placement mode.
        /// </summary>
        internal IGraph[] Split(IGraph graph, Diagram diagram, bool split, bool reversedLinks)
        {
            if (split)
            {
                var graphs = new List<IGraph>(
                    GraphSplitter.Split(graph, new FCGraphBuilder(diagram, reversedLinks)));

                // Ascending modes put smaller components first, descending modes larger ones
                // first; counts 5, 2, 8 become 2, 5, 8 or 8, 5, 2. Other modes compare as equal,
                // and List.Sort is not stable, so their relative order is not guaranteed.
                graphs.Sort(delegate(IGraph a, IGraph b)
                {
                    if (_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending
                        || _multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortAscending)
                        return a.Nodes.Count.CompareTo(b.Nodes.Count);
                    else if (_multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending
                        || _multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortDescending)
                        return -a.Nodes.Count.CompareTo(b.Nodes.Count);
                    else
                        return 0;
                });
                return graphs.ToArray();
            }

            return new[] { graph };
        }

        /// <summary>
        /// Returns the wrapper rather than _progress itself; the wrapper checks the field on every
        /// call, so clearing Progress mid-run silences further reports.
        /// </summary>
        internal IxvoTran.Layout.LayoutProgress CreateProgressDelegate()
        {
            if (_progress == null)
                return null;

            return OnLayoutProgress;
        }

        private void OnLayoutProgress(int current, int total)
        {
            if (_progress != null)
                _progress(current, total);
        }

        /// <summary>
        /// Raised from ProcessRegisteredObjects with the bounds captured at registration time.
        /// </summary>
        private void OnLayoutNode(DiagramNode node, Rect oldBounds)
        {
            if (_layoutNode != null)
                _layoutNode(node, oldBounds);
        }

        private void OnLayoutLink(DiagramLink link)
        {
            if (_layoutLink != null)
                _layoutLink(link);
        }

        /// <summary>
        /// Convenience overload that discards the applied offsets and moves only node bounds.
        /// </summary>
        internal void MoveGraph(FCGraph graph)
        {
            double dx;
            double dy;

            MoveGraph(graph, out dx, out dy);
        }

        internal void MoveGraph(FCGraph graph, out double dx, out double dy)
        {
            MoveGraph(graph, false, out dx, out dy);
        }

        /// <summary>
        /// Outside MinimalArea mode, the component is translated so its bounds' top-left lands on
        /// the running offset, and the offset then advances past it plus one margin. With margins
        /// 10x10 and bounds X=50, Y=30, W=100, the shift is (-40, -20), and a horizontal mode moves
        /// _xOffset from 10 to 10+100+10 = 120.
        /// </summary>
        internal void MoveGraph(FCGraph graph, bool moveLinks, out double dx, out double dy)
        {
            Rect graphBounds = graph.GetBounds(true);

            if (_multipleGraphsPlacement != MultipleGraphsPlacement.MinimalArea)
            {
                double xOffset = _xOffset - graphBounds.X;
                double yOffset = _yOffset - graphBounds.Y;

                // Without moveLinks only node bounds change and link points are left as they are;
                // with it, the overload below shifts the link control points too.
                if (!moveLinks)
                {
                    foreach (FCNode node in graph.Nodes)
                    {
                        Rect nodeBounds = node.Bounds;
                        nodeBounds.X += xOffset;
                        nodeBounds.Y += yOffset;
                        node.Bounds = nodeBounds;
                    }
                }
                else
                {
                    MoveGraph(graph, xOffset, yOffset);
                }

                // calculate new offset
                if (_multipleGraphsPlacement == MultipleGraphsPlacement.Horizontal ||
                    _multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortAscending ||
                    _multipleGraphsPlacement == MultipleGraphsPlacement.HorizontalSortDescending)
                    _xOffset += graphBounds.Width + _margins.Width;
                else if (_multipleGraphsPlacement == MultipleGraphsPlacement.Vertical ||
                    _multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortAscending ||
                    _multipleGraphsPlacement == MultipleGraphsPlacement.VerticalSortDescending)
                    _yOffset += graphBounds.Height + _margins.Height;

                // The applied translation is reported back so callers can shift anything else they
                // placed relative to this component.
                dx = xOffset;
                dy = yOffset;
            }
            else
            {
                // In MinimalArea mode nothing moves yet: the component and its current bounds are
                // recorded, and a zero offset is reported because ArrangeMinimalArea applies the
                // translation later.
                _graphBounds.Add(new CoupleObjectBounds(graph, graphBounds));
                dx = 0;
                dy = 0;
            }
        }

        /// <summary>
        /// Translates a whole component, node bounds and link control points, by the given offset.
        /// </summary>
        internal void MoveGraph(FCGraph graph, double xoffset, double yoffset)
        {
            // Each link's points are copied before any node is moved, so every link is shifted
            // from its pre-move route. Hashtable.Add throws if the same link appears twice in
            // graph.Links.
            var allLinkPts = new Hashtable();
            foreach (FCLink fcLink in graph.Links)
                allLinkPts.Add(fcLink, Utilities.Clone(fcLink.Link.ControlPoints));

            foreach (FCNode node in graph.Nodes)
            {
                Rect nodeBounds = node.Bounds;
                nodeBounds.X += xoffset;
                nodeBounds.Y += yoffset;
                node.Bounds = nodeBounds;
            }

            foreach (FCLink link in graph.Links)
            {
                // The shifted copy replaces the link's points, and UpdateFromPoints refreshes the
                // link from them.
                List<Point> ptntCllctn = allLinkPts[link] as List<Point>;
                for (int i = 0; i < ptntCllctn.Count; i++)
                    ptntCllctn[i] = new Point(ptntCllctn[i].X + xoffset, ptntCllctn[i].Y + yoffset);

                link.Link.ControlPoints = ptntCllctn;
                link.Link.UpdateFromPoints();
            }
        }

        /// <summary>
        /// Skips links marked IgnoreLayout. Unless onlyAnchoring is set, a two-point link or a call
        /// with onlyEndPoints false is rerouted entirely by ArrangePoints. Otherwise the inner
        /// points are kept and only the ends and anchors are adjusted; for example, onlyEndPoints
        /// with a four-point link goes to the else branch.
        /// </summary>
        internal void UpdateLinkAnchoring(DiagramLink link, bool onlyEndPoints, bool onlyAnchoring)
        {
            if (link.IgnoreLayout)
                return;

            if ((link.ControlPoints.Count == 2 || !onlyEndPoints) && !onlyAnchoring)
            {
                link.ArrangePoints(_anchoring, true);
            }
            else
            {
                // Anchor indices are saved before the end points change, so Keep and Reassign work
                // from the values the link had on entry.
                int originAnchor = link.OriginAnchor;
                int destinationAnchor = link.DestinationAnchor;

                if (!onlyAnchoring)
                {
                    // Unless only anchoring is requested, the first point is recomputed from the
                    // origin's center toward the second point, and the last point from the
                    // next-to-last point toward the destination's center.
                    link.ControlPoints[0] = link.OriginConnection.GetIntersection(link.Origin.GetCenter(), link.ControlPoints[1]);
                    link.ControlPoints[link.ControlPoints.Count - 1] = link.DestinationConnection.GetIntersection(link.ControlPoints[link.ControlPoints.Count - 2], link.Destination.GetCenter());
                }

                switch (_anchoring)
                {
                    case Anchoring.Ignore: break;
                    case Anchoring.Keep:
                        // Keep clears each saved non-negative anchor to -1 and assigns it again so
                        // it is reapplied to the moved end point; negative saved values are left
                        // untouched.
                        if (originAnchor >= 0)
                        {
                            link.OriginAnchor = -1;
                            link.OriginAnchor = originAnchor;
                        }

                        if (destinationAnchor >= 0)
                        {
                            link.DestinationAnchor = -1;
                            link.DestinationAnchor = destinationAnchor;
                        }

                        break;

                    case Anchoring.Reassign:
                        // Reassign snaps each end to the nearest anchor of its node and stores the
                        // chosen indices, which GetNearestAnchor returns through ref.
                        link.ControlPoints[0] = link.Origin.GetNearestAnchor(link.ControlPoints[0], link, false, ref originAnchor);
                        link.ControlPoints[link.ControlPoints.Count - 1] = link.Destination.GetNearestAnchor(link.ControlPoints[link.ControlPoints.Count - 1], link, true, ref destinationAnchor);
                        link.SetOrgnAnchor(originAnchor);
                        link.SetDestAnchor(destinationAnchor);
                        break;
                }
            }
        }

        /// <summary>
        /// Captures the node's current bounds; to report pre-layout bounds to LayoutNode, register
        /// a node before moving it. Nodes marked IgnoreLayout are not recorded.
        /// </summary>
        internal void RegisterNode(DiagramNode node)
        {
            if (node.IgnoreLayout)
                return;

            _processedNodes.Add(new CoupleObjectBounds(node, node.Bounds));
        }

        internal void RegisterLink(DiagramLink link)
        {
            if (link.IgnoreLayout)
                return;

            _processedLinks.Add(link);
        }

        /// <summary>
        /// Raises the node callbacks first and the link callbacks second, each in registration
        /// order; an item registered twice is reported twice.
        /// </summary>
        internal void ProcessRegisteredObjects()
        {
            foreach (CoupleObjectBounds coupl in _processedNodes)
                OnLayoutNode(coupl.Obj as DiagramNode, coupl.Bounds);

            foreach (DiagramLink link in _processedLinks)
                OnLayoutLink(link);
        }

        /// <summary>
        /// Does anything only in MinimalArea mode. MinimalArea.Arrange packs the recorded bounds
        /// using the margins and returns graph/new-bounds pairs. Each graph is shifted by the
        /// difference between its packed and current top-left, links included; a graph recorded at
        /// X=200 and packed at X=10 moves by -190.
        /// </summary>
        internal void ArrangeMinimalArea()
        {
            if (_multipleGraphsPlacement == MultipleGraphsPlacement.MinimalArea)
            {
                List<object> coupleObjs;
                MinimalArea.Arrange(_margins, _graphBounds, out coupleObjs);

                foreach (CoupleObjectBounds coupl in coupleObjs)
                {
                    FCGraph tmpGraph = coupl.Obj as FCGraph;
                    // Bounds are taken with true here, as MoveGraph recorded them.
                    Rect tmpBounds = tmpGraph.GetBounds(true);
                    double xTranslate = coupl.Bounds.X - tmpBounds.X;
                    double yTranslate = coupl.Bounds.Y - tmpBounds.Y;
                    MoveGraph(tmpGraph, xTranslate, yTranslate);
                }
            }
        }
        #endregion

        #region Properties

        /// <summary>
        /// Represents a method that is called back to indicate arrangement progress.
        /// </summary>
        [DefaultValue(null)]
        public virtual LayoutProgress Progress
        {
            set { _progress = value; }
            get { return _progress; }
        }

        /// <summary>
        /// Represents a method that is called back when a diagram node is arranged. It gives the client code
        /// the chance to arrange additional properties of the node.
        /// </summary>
        [DefaultValue(null)]
        public virtual LayoutNode LayoutNode
        {
            set { _layoutNode = value; }
            get { return _layoutNode; }
        }

        /// <summary>
        /// Represents a method that is called back when a diagram link is arranged. It gives the client code
        /// the chance to arrange additional properties of the link.
        /// </summary>
        [DefaultValue(null)]
        public virtual LayoutLink LayoutLink
        {
            set { _layoutLink = value; }
            get { return _layoutLink; }
        }

        /// <summary>
        /// Indicates the rule according to which independent diagram graphs are placed.
        /// </summary>
        [DefaultValue(typeof(MultipleGraphsPlacement), "Horizontal")]
        [Category("Settings")]
        [Description("Indicates how multiple independent graphs in the diagram should be positioned relatively to each other.")]
        public MultipleGraphsPlacement MultipleGraphsPlacement
        {
            set { _multipleGraphsPlacement = value; }
            get { return _multipleGraphsPlacement; }
        }

        /// <summary>
        /// Determines the distance between the top-left corner of the smallest rectangle containing the arranged
        /// diagram and the top-left point of the document bounds.
        /// </summary>
        [Category("Settings")]
        [Description("The distance between the top-left corner of the smallest rectangle containing the arranged diagram and the top-left point of the document bounds.")]
        public Size Margins
        {
            set { _margins = value; }
            get { return _margins; }
        }

        /// <summary>
        /// ShouldSerialize/Reset pattern used by designers, needed because the margin default comes
        /// from the abstract DefaultMarginValue and cannot be a constant DefaultValue attribute.
        /// </summary>
        private bool ShouldSerializeMargins() { return !_margins.Equals(DefaultMarginValue); }
        private void ResetMargins() { _margins = DefaultMarginValue; }

        /// <summary>
        /// Gets or sets whether the node disposition within groups is kept intact.
        /// </summary>
        [Category("Settings")]
        [DefaultValue(false)]
        [Description("A flag specifying whether the node disposition within groups is kept intact.")]
        public bool KeepGroupLayout
        {
            // Read by StartLayout, EndLayout and BuildGraph.
            get { return _keepGroupLayout; }
            set { _keepGroupLayout = value; }
        }

        /// <summary>
        /// Specifies how to transform the link points to align with the anchor points of the attached nodes
        /// after the layout process is complete.
        /// </summary>
        [DefaultValue(typeof(Anchoring), "Ignore")]
        [Category("Settings")]
        [Description("Specifies how to align links to the anchor points of nodes.")]
        public Anchoring Anchoring
        {
            // Read by UpdateLinkAnchoring when it adjusts link ends.
            set { _anchoring = value; }
            get { return _anchoring; }
        }

        #endregion

        #region Static Methods

        /// <summary>
        /// Skips IgnoreLayout links and, when cascadingOnly is set, links that are not already
        /// cascading. It then forces the cascading shape. The deduplicated points are written back
        /// only when setLinkUniquePts is set. Redundant middle points are then dropped, and the
        /// start orientation is derived from the first segment.
        /// </summary>
        internal static void SetLinkCascadingOrientation(FCLink link, bool cascadingOnly, bool setLinkUniquePts)
        {
            if (link.Link.IgnoreLayout)
                return;

            if (cascadingOnly && link.Link.Shape != LinkStyle.Cascading)
                return;

            link.Link.Shape = LinkStyle.Cascading;
            List<Point> ptsUnqie = Utilities.Clone(link.Points);
            ptsUnqie = Unique(ptsUnqie);
            if (setLinkUniquePts)
                SetPoints(link, ptsUnqie);

            RemoveMidleSegmentPoint(link, false);
            ResetLinkCascadingOrientation(link);
        }

        internal static void ResetLinkCascadingOrientation(FCLink link)
        {
            // Tolerance is e^-10 (about 4.5e-5). When the first two points share X, the first
            // segment is vertical, so (0,0)->(0,50) gives false and (0,0)->(30,0) gives true. The
            // link needs at least two control points.
            double thld = Math.Pow(Math.E, -10);
            Point startPnt = link.Link.ControlPoints[0];
            Point endPnt = link.Link.ControlPoints[1];
            if (Math.Abs(startPnt.X - endPnt.X) <= thld)
                link.Link.CascadeStartHorizontal = false;
            else
                link.Link.CascadeStartHorizontal = true;
        }

        /// <summary>
        /// Same steps as the FCLink overload, applied to the diagram link's own control points.
        /// </summary>
        internal static void SetLinkCascadingOrientation(DiagramLink link, bool cascadingOnly, bool setLinkUniquePts)
        {
            if (link.IgnoreLayout)
                return;

            if (cascadingOnly && link.Shape != LinkStyle.Cascading)
                return;

            link.Shape = LinkStyle.Cascading;
            List<Point> ptsUnqie = Utilities.Clone(link.ControlPoints);
            ptsUnqie = Unique(ptsUnqie);
            if (setLinkUniquePts)
                SetPoints(link, ptsUnqie);

            RemoveMidleSegmentPoint(link, false);
            ResetLinkCascadingOrientation(link);
        }

        /// <summary>
        /// For each end, ResetPosition first pulls the end point into the outline's extent across
        /// its end segment, then IntersectCounturePoints slides it along the segment onto the node
        /// outline. Both steps edit the control points in place.
        /// </summary>
        internal static void PutEndsAtNodeBorders(DiagramLink link)
        {
            if (link.IgnoreLayout)
                return;

            PointCollection polygonVerti = link.Origin.GetOutlinePoly();
            ResetPosition(true, polygonVerti, link);
            Point originalPt = link.ControlPoints[0];
            // The start point serves both as the segment start and as the reference point, so the
            // outline crossing nearest to the current end wins.
            link.ControlPoints[0] = IntersectCounturePoints(polygonVerti, originalPt, link.ControlPoints[1], originalPt);

            polygonVerti = link.Destination.GetOutlinePoly();
            ResetPosition(false, polygonVerti, link);
            originalPt = link.ControlPoints[link.ControlPoints.Count - 1];
            // Mirror of the origin case, using the last segment from the next-to-last point to the
            // end point.
            link.ControlPoints[link.ControlPoints.Count - 1] = IntersectCounturePoints(polygonVerti, link.ControlPoints[link.ControlPoints.Count - 2], originalPt, originalPt);
        }

        /// <summary>
        /// Shifts a link's interior points while the end points stay put. For cascading links, the
        /// two points next to the ends move on one axis only, so the first and last segments keep
        /// their orientation. Segments alternate direction, so an odd segment count ends in the
        /// same direction as it starts and an even one in the other. With a vertical start, 3
        /// segments (V,H,V) move the next-to-last point in Y; 2 segments (V,H) move it in X.
        /// </summary>
        internal static void MoveInnerLinkPoints(FCLink link, double xToMove, double yToMove)
        {
            int cntPnt = link.Link.ControlPoints.Count;
            if (link.Link.Shape == LinkStyle.Cascading)
            {
                Point movePnt;
                if (link.Link.CascadeStartHorizontal == false)
                {
                    movePnt = link.Link.ControlPoints[1];
                    movePnt.Y += yToMove;
                    link.Link.ControlPoints[1] = movePnt;

                    if (link.Link.SegmentCount % 2 != 0)
                    {
                        movePnt = link.Link.ControlPoints[cntPnt - 2];
                        movePnt.Y += yToMove;
                        link.Link.ControlPoints[cntPnt - 2] = movePnt;
                    }
                    else
                    {
                        movePnt = link.Link.ControlPoints[cntPnt - 2];
                        movePnt.X += xToMove;
                        link.Link.ControlPoints[cntPnt - 2] = movePnt;
                    }
                }
                else
                {
                    movePnt = link.Link.ControlPoints[1];
                    movePnt.X += xToMove;
                    link.Link.ControlPoints[1] = movePnt;

                    if (link.Link.SegmentCount % 2 != 0)
                    {
                        movePnt = link.Link.ControlPoints[cntPnt - 2];
                        movePnt.X += xToMove;
                        link.Link.ControlPoints[cntPnt - 2] = movePnt;
                    }
                    else
                    {
                        movePnt = link.Link.ControlPoints[cntPnt - 2];
                        movePnt.Y += yToMove;
                        link.Link.ControlPoints[cntPnt - 2] = movePnt;
                    }
                }

                // The remaining interior points, indices 2 to count-3, move on both axes.
                LoopInternalLinkPts(link, xToMove, yToMove, 2, cntPnt - 2);
            }
            else
            {
                // Non-cascading links move every point except the first and last on both axes.
                LoopInternalLinkPts(link, xToMove, yToMove, 1, cntPnt - 1);
            }
        }

        /// <summary>
        /// Moves points in the half-open index range [strtLoop, endLoop) by the full offset; an
        /// empty range leaves the link untouched.
        /// </summary>
        private static void LoopInternalLinkPts(FCLink link, double xOffset, double yOffset, int strtLoop, int endLoop)
        {
            for (int i = strtLoop; i < endLoop; i++)
            {
                Point pt = link.Link.ControlPoints[i];
                pt.X += xOffset;
                pt.Y += yOffset;
                link.Link.ControlPoints[i] = pt;
            }
        }

        /// <summary>
        /// Moves pf onto the outline along the direction of segment sp-&gt;ep. For a horizontal
        /// segment it collects X values where outline edges cross height pf.Y. Otherwise it
        /// collects Y values at pf.X. It keeps the crossings within each edge's range and returns
        /// the one nearest pf, or pf itself when nothing crosses.
        /// </summary>
        internal static Point IntersectCounturePoints(PointCollection segmentPoints, Point sp, Point ep, Point pf)
        {
            List<object> interptedPnts = new List<object>();
            double acceptVal = Math.Pow(Math.E, -12);
            if (IsSegmentHozizontalCascadinStyle(sp, ep))
            {
                // Edges are consecutive point pairs; since j+1 stays below Count, the modulo never
                // wraps, and a closing edge from the last point back to the first is not visited.
                for (int j = 0; j < segmentPoints.Count - 1; j++)
                {
                    Point pt1 = segmentPoints[j];
                    Point pt2 = segmentPoints[(j + 1) % segmentPoints.Count];
                    double intrptVal;
                    if (LinkOperations.LagrangeInterpolation(true, pt1, pt2, pf, out intrptVal))
                    {
                        if (IsInSegment(pt1, pt2, intrptVal, true))
                            interptedPnts.Add(intrptVal);
                    }
                }

                // Picks the crossing nearest pf.X: with pf=(120,50) and crossings at X=100 and
                // X=200, deviations are 20 and 80, so the result is (100,50).
                if (interptedPnts.Count > 0)
                {
                    double minDeviation = Math.Abs((double)interptedPnts[0] - pf.X);
                    double interpted = (double)interptedPnts[0];
                    foreach (object o in interptedPnts)
                    {
                        double d = (double)o;
                        if (Math.Abs(d - pf.X) < minDeviation)
                        {
                            minDeviation = Math.Abs(d - pf.X);
                            interpted = d;
                        }
                    }
                    return new Point(interpted, pf.Y);
                }
            }
            else
            {
                for (int j = 0; j < segmentPoints.Count - 1; j++)
                {
                    Point pt1 = segmentPoints[j];
                    Point pt2 = segmentPoints[(j + 1) % segmentPoints.Count];
                    double intrptVal;
                    if (LinkOperations.LagrangeInterpolation(false, pt1, pt2, pf, out intrptVal))
                        if (IsInSegment(pt1, pt2, intrptVal, false))
                            interptedPnts.Add(intrptVal);
                }

                if (interptedPnts.Count > 0)
                {
                    double minDeviation = Math.Abs((double)interptedPnts[0] - pf.Y);
                    double interpted = (double)interptedPnts[0];
                    foreach (object o in interptedPnts)
                    {
                        double d = (double)o;
                        if (Math.Abs(d - pf.Y) < minDeviation)
                        {
                            minDeviation = Math.Abs(d - pf.Y);
                            interpted = d;
                        }
                    }
                    return new Point(pf.X, interpted);
                }
            }
            return pf;
        }

        /// <summary>
        /// Inclusive range test on X (xFlag) or Y, with no tolerance; for an edge spanning X
        /// 10..40, a value of 40 counts as inside.
        /// </summary>
        internal static bool IsInSegment(Point spSgmnt, Point epSgmnt, double checkPnt, bool xFlag)
        {
            if (xFlag)
                return ((checkPnt - Math.Min(spSgmnt.X, epSgmnt.X)) >= 0) && ((checkPnt - Math.Max(spSgmnt.X, epSgmnt.X)) <= 0);
            else
                return ((checkPnt - Math.Min(spSgmnt.Y, epSgmnt.Y)) >= 0) && ((checkPnt - Math.Max(spSgmnt.Y, epSgmnt.Y)) <= 0);
        }

        /// <summary>
        /// Works on the origin end (points 0 and 1) or the destination end (last and next-to-last).
        /// It finds the outline's extent across the end segment: the Y range for a horizontal
        /// segment, the X range otherwise. An end point outside that range is moved to the nearer
        /// extreme, and its neighbor follows on the same axis so the segment stays axis-aligned.
        /// </summary>
        internal static void ResetPosition(bool orgnFlag, PointCollection segmentPoints, DiagramLink link)
        {
            int offsetfrEnd = 0;
            int offsetfrEnd1 = 1;
            if (orgnFlag == false)
            {
                offsetfrEnd = link.ControlPoints.Count - 1;
                offsetfrEnd1 = link.ControlPoints.Count - 2;
            }
            Point linkStartPnt = link.ControlPoints[offsetfrEnd];
            Point ndPtnt = link.ControlPoints[offsetfrEnd1];

            bool isStartHorz = IsSegmentHozizontalCascadinStyle(linkStartPnt, ndPtnt);
            Point maxPntBd = segmentPoints[0];
            Point minPntBd = segmentPoints[0];
            // The scan covers indices 1 to Count-2, and only the coordinate across the segment is
            // updated. The other coordinate of minPntBd and maxPntBd therefore stays that of the
            // first outline point, and IntersectCounturePoints later corrects it along the
            // segment.
            for (int i = 1; i < segmentPoints.Count - 1; i++)
            {
                Point curPt = segmentPoints[i];
                if (isStartHorz)
                {
                    if (minPntBd.Y > curPt.Y)
                        minPntBd.Y = curPt.Y;

                    if (maxPntBd.Y < curPt.Y)
                        maxPntBd.Y = curPt.Y;
                }
                else
                {
                    if (minPntBd.X > curPt.X)
                        minPntBd.X = curPt.X;

                    if (maxPntBd.X < curPt.X)
                        maxPntBd.X = curPt.X;
                }
            }


            // Strictly inside the range means no change; exactly on an extreme hits neither branch
            // and is left as is too. For example, with a horizontal end segment, outline Y range
            // 20..80 and the end at Y=95, the end becomes (outline[0].X, 80) and its neighbor's Y
            // becomes 80.
            if (!isStartHorz)
            {
                if (linkStartPnt.X > minPntBd.X && linkStartPnt.X < maxPntBd.X)
                    return;
                else if (linkStartPnt.X < minPntBd.X)
                {
                    link.ControlPoints[offsetfrEnd] = minPntBd;
                    ndPtnt.X = minPntBd.X;
                    link.ControlPoints[offsetfrEnd1] = ndPtnt;
                }
                else if (linkStartPnt.X > maxPntBd.X)
                {
                    link.ControlPoints[offsetfrEnd] = maxPntBd;
                    ndPtnt.X = maxPntBd.X;
                    link.ControlPoints[offsetfrEnd1] = ndPtnt;
                }
                else
                {
                    // no translation
                }
            }
            else
            {
                if (linkStartPnt.Y > minPntBd.Y && linkStartPnt.Y < maxPntBd.Y)
                    return;
                if (linkStartPnt.Y < minPntBd.Y)
                {
                    link.ControlPoints[offsetfrEnd] = minPntBd;
                    ndPtnt.Y = minPntBd.Y;
                    link.ControlPoints[offsetfrEnd1] = ndPtnt;
                }
                else if (linkStartPnt.Y > maxPntBd.Y)
                {
                    link.ControlPoints[offsetfrEnd] = maxPntBd;
                    ndPtnt.Y = maxPntBd.Y;
                    link.ControlPoints[offsetfrEnd1] = ndPtnt;
                }
                else
                {
                    // no translation
                }
            }
        }

        internal static bool IsSegmentHozizontalCascadinStyle(Point pt1, Point pt2)
        {
            // Points whose X values differ by at most 0.01 form a vertical segment; anything else,
            // diagonals included, counts as horizontal, so (0,0),(0.005,100) returns false.
            const double thld = 0.01;
            // checks whether the edge is horizontal or not.
            if (Math.Abs(pt1.X - pt2.X) <= thld)
                return false;
            else
                return true;
        }

        internal static void ResetLinkCascadingOrientation(DiagramLink link)
        {
            double thld = Math.Pow(Math.E, -10);
            Point startPnt = link.ControlPoints[0];
            Point endPnt = link.ControlPoints[1];
            if (Math.Abs(startPnt.X - endPnt.X) <= thld)
                link.CascadeStartHorizontal = false;
            else
                link.CascadeStartHorizontal = true;
        }

        /// <summary>
        /// Optionally dedupes first. Then, for each triple i, i+1, i+2 of the link's current points
        /// where the outer two share exactly one coordinate, the middle point is removed from a
        /// working copy. If only two points remain, their midpoint is inserted twice, giving four
        /// points and three segments.
        /// </summary>
        internal static void RemoveMidleSegmentPoint(ILink link, bool uniq)
        {
            List<Point> uniqCollctn = Utilities.Clone(link.Points);

            if (uniq)
            {
                SetPoints(link, Unique(uniqCollctn));
                uniqCollctn = Utilities.Clone(link.Points);
            }

            double touleran = Math.Pow(Math.E, -10);
            for (int i = 0; i < link.Points.Count - 2; i++)
            {
                // The test reads link.Points, which is not changed during the loop, while removals
                // hit the copy. List.Remove drops the first equal point, so an earlier duplicate
                // of the middle point would be removed instead. Example: (0,0),(0,50),(0,100)
                // loses (0,50) and is rebuilt as (0,0),(0,50),(0,50),(0,100).
                if ((Math.Abs(link.Points[i].X - link.Points[i + 2].X) < touleran &&
                    Math.Abs(link.Points[i].Y - link.Points[i + 2].Y) > touleran) ||
                    Math.Abs(link.Points[i].Y - link.Points[i + 2].Y) < touleran &&
                    Math.Abs(link.Points[i].X - link.Points[i + 2].X) > touleran)
                    uniqCollctn.Remove(link.Points[i + 1]);
            }

            if (uniqCollctn.Count == 2)
            {
                Point pt = PointOperations.MiddlePoint(uniqCollctn[0], uniqCollctn[1]);
                uniqCollctn.Insert(1, pt);
                uniqCollctn.Insert(1, pt);
            }
            SetPoints(link, uniqCollctn);

        }

        /// <summary>
        /// Hands the link a fresh list holding the same points, so the caller's list is not the one
        /// passed to the link.
        /// </summary>
        internal static void SetPoints(ILink link, List<Point> ptsCllctn)
        {
            List<Point> mdpts = new List<Point>();
            for (int i = 0; i < ptsCllctn.Count; i++)
                mdpts.Add(ptsCllctn[i]);

            link.SetPoints(mdpts);
        }

        /// <summary>
        /// Keeps the first and last points, and adds each interior point not already present by
        /// exact equality. An interior point equal to either end is also dropped, since both ends
        /// are in the list during the scan. Finally the last point is moved back to the end.
        /// A,B,A,C becomes A,B,C. A single point comes back doubled, and an empty list throws.
        /// </summary>
        internal static List<Point> Unique(List<Point> ptsCllctn)
        {
            int index;
            List<Point> sinlePts = new List<Point>(0);
            sinlePts.Add(ptsCllctn[0]);
            sinlePts.Add(ptsCllctn[ptsCllctn.Count - 1]);

            for (int j = 1; j < ptsCllctn.Count - 1; j++)
            {
                index = IndexOf(sinlePts, ptsCllctn[j]);

                if (index >= 0)
                {
                    // do nothing, since it is ready added.
                }
                else
                    sinlePts.Add(ptsCllctn[j]);
            }

            Point tmpPnt = sinlePts[1];
            sinlePts.RemoveAt(1);
            sinlePts.Add(tmpPnt);

            return sinlePts;
        }

        /// <summary>
        /// Same algorithm as the List overload, for a PointCollection.
        /// </summary>
        internal static PointCollection Unique(PointCollection ptsCllctn)
        {
            int index;
            PointCollection sinlePts = new PointCollection();
            sinlePts.Add(ptsCllctn[0]);
            sinlePts.Add(ptsCllctn[ptsCllctn.Count - 1]);

            for (int j = 1; j < ptsCllctn.Count - 1; j++)
            {
                index = IndexOf(sinlePts, ptsCllctn[j]);

                if (index >= 0)
                {
                    // do nothing, since it is ready added.
                }
                else
                    sinlePts.Add(ptsCllctn[j]);
            }

            Point tmpPnt = sinlePts[1];
            sinlePts.RemoveAt(1);
            sinlePts.Add(tmpPnt);

            return sinlePts;
        }

        /// <summary>
        /// Exact equality, with no tolerance; returns -1 when the point is absent.
        /// </summary>
        internal static int IndexOf(PointCollection ptsCllctn, Point pt)
        {
            for (int i = 0; i < ptsCllctn.Count; i++)
                if (ptsCllctn[i] == pt)
                    return i;

            return -1;
        }

        internal static int IndexOf(List<Point> ptsCllctn, Point pt)
        {
            for (int i = 0; i < ptsCllctn.Count; i++)
                if (ptsCllctn[i] == pt)
                    return i;

            return -1;
        }

        /// <summary>
        /// Same as the ILink overload; when uniq is set the collection being edited is taken again
        /// after deduplication. It also handles a three-point result whose ends
        /// coincide by doubling the middle point, so the route is four points long.
        /// </summary>
        internal static void RemoveMidleSegmentPoint(DiagramLink link, bool uniq)
        {
            List<Point> uniqCollctn = Utilities.Clone(link.ControlPoints);

            if (uniq)
            {
                SetPoints(link, Unique(uniqCollctn));
                uniqCollctn = Utilities.Clone(link.ControlPoints);
            }

            double touleran = Math.Pow(Math.E, -10);
            for (int i = 0; i < link.ControlPoints.Count - 2; i++)
            {
                if ((Math.Abs(link.ControlPoints[i].X - link.ControlPoints[i + 2].X) < touleran &&
                    Math.Abs(link.ControlPoints[i].Y - link.ControlPoints[i + 2].Y) > touleran) ||
                    Math.Abs(link.ControlPoints[i].Y - link.ControlPoints[i + 2].Y) < touleran &&
                    Math.Abs(link.ControlPoints[i].X - link.ControlPoints[i + 2].X) > touleran)
                    uniqCollctn.Remove(link.ControlPoints[i + 1]);
            }

            if (uniqCollctn.Count == 2)
            {
                Point pt = PointOperations.MiddlePoint(uniqCollctn[0], uniqCollctn[1]);
                uniqCollctn.Insert(1, pt);
                uniqCollctn.Insert(1, pt);
            }

            // Case the ILink overload does not handle: a three-point route whose first and third
            // points are equal.
            if (uniqCollctn.Count == 3)
            {
                if (uniqCollctn[0] == uniqCollctn[2])
                {
                    Point pt = uniqCollctn[1];
                    uniqCollctn.Insert(1, pt);
                }
            }
            SetPoints(link, uniqCollctn);
        }

        /// <summary>
        /// Assigns the given list itself as the control points and refreshes the link. The list is
        /// not copied, so later edits to it through the caller's reference reach the link.
        /// </summary>
        private static void SetPoints(DiagramLink link, List<Point> points)
        {
            link.ControlPoints = points;
            link.UpdateFromPoints();
        }

        /// <summary>
        /// Ignores anything that is not an FCLink. A link between two different nodes becomes
        /// cascading with automatic orientation; a self-loop becomes a three-segment cascading
        /// link.
        /// </summary>
        internal static void SetOrthogonal(ILink link)
        {
            FCLink fcLink = link as FCLink;
            if (fcLink == null)
                return;

            Point st = fcLink.Link.ControlPoints[0];
            Point end = fcLink.Link.ControlPoints[fcLink.Link.ControlPoints.Count - 1];

            if (fcLink.Origin != fcLink.Destination)
            {
                fcLink.Link.Shape = LinkStyle.Cascading;
                fcLink.Link.CascadeOrientation = Diagramming.Silverlight.Orientation.Auto;
            }
            else
            {
                fcLink.Link.SegmentCount = 3;
                fcLink.Link.Shape = LinkStyle.Cascading;
            }
        }

        /// <summary>
        /// Same shape change as SetOrthogonal, but the original end points are captured first and
        /// written back afterwards, so the ends stay where they were.
        /// </summary>
        internal static void SetOrthogonalFixEnds(ILink link)
        {
            FCLink fcLink = link as FCLink;
            if (fcLink == null)
                return;

            Point st = fcLink.Link.ControlPoints[0];
            Point end = fcLink.Link.ControlPoints[fcLink.Link.ControlPoints.Count - 1];

            if (fcLink.Origin != fcLink.Destination)
            {
                fcLink.Link.Shape = LinkStyle.Cascading;
                fcLink.Link.CascadeOrientation = Diagramming.Silverlight.Orientation.Auto;
            }
            else
            {
                fcLink.Link.SegmentCount = 3;
                fcLink.Link.Shape = LinkStyle.Cascading;
            }

            fcLink.Link.ControlPoints[0] = st;
            fcLink.Link.ControlPoints[fcLink.Link.ControlPoints.Count - 1] = end;
        }

        #endregion

        #region protected abstract members

        /// <summary>
        /// Per-layout default margin, used by the constructor and by the Margins serialization
        /// helpers.
        /// </summary>
        protected internal abstract System.Windows.Size DefaultMarginValue { get; }

        public abstract string Name { get; }

        #endregion
    }
}
