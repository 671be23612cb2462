/*
 * Places diagram nodes with one of three layout engines, then routes connectors through the free
 * spaces between nodes and spreads out connector segments that share a space. RouteAllEdges drives
 * the routing: it clears cached space entries from node data, builds a SpacePlanner, optionally
 * filters each node's spaces, routes every link, then stretches border spaces out to the drawing
 * bounds. The planner's row and column spaces are matched to the links passing through them and
 * stored in spaceLinks, which the distribute, count and uncross methods all read. The mapping must
 * therefore run before those methods, and again once they have moved points.
 */
namespace IxvoTran.Diagramming.Layout
{
	using System;
	using System.Collections;
	using System.Collections.Generic;
	using Microsoft.Maui.Graphics;
	
    using Size = Microsoft.Maui.Graphics.Size;
    using Rect = Microsoft.Maui.Graphics.Rect;
    using Point = Microsoft.Maui.Graphics.Point;

#pragma warning disable 1591

    /// <summary>
    /// Holds the planner and the space-to-link map between the steps of RouteAllEdges, so one
    /// instance carries state from one routing call to the next until the next call rebuilds it.
    /// </summary>
    class LayoutRouter
	{
		/// <summary>
		/// When true, RouteAllEdges skips routing the individual links but still runs the space
		/// stretching, distribution and uncrossing on the existing points.
		/// </summary>
		private bool isFrozen;
		private System.Random random;
		/// <summary>
		/// Replaced on every RouteAllEdges call. Its Result rows and columns, Layouts, MaxGap and
		/// BoundaryRect feed every later step, and it can also be read or replaced through Context.
		/// </summary>
		private SpacePlanner planner;
		/// <summary>
		/// Cleared and refilled with the model's nodes on each RouteAllEdges call before the
		/// planner is built from it.
		/// </summary>
		private NodeCollection plannedNodes;
		/// <summary>
		/// Maps each space Rect to an ArrayList of ConnectorEndInfo entries, one per link with a
		/// segment inside that space. Rect is a value type, so lookups match on equal coordinates
		/// rather than on identity.
		/// </summary>
		private Hashtable spaceLinks = new Hashtable();

		public LayoutRouter()
		{
			random = new System.Random();
			plannedNodes = new NodeCollection();
			isFrozen = false;
		}

        /// <summary>
        /// Runs only the engine that matches the layout value, since the three checks are
        /// independent and the enum holds one value. The result is true on every path.
        /// </summary>
        public bool ApplyLayout(IDiagramModel model, DiagramOptions options, IxvoTran.Layout.BaseLayout layout, ProgressCallback progress, bool pinned)
        {
            if (layout == IxvoTran.Layout.BaseLayout.Cascading)
            {
                LayoutEngine engine = new LayoutEngine();
                StackOptions stackOptions = new StackOptions();
                stackOptions.Spacing = options.Offset;
                stackOptions.Gap = options.Interval;
                // The cascading layout is rooted at the first node, so this branch expects
                // model.nodes to hold at least one node.
                ITreeMapNode root = model.nodes[0];
                engine.Execute(root, stackOptions);
            }
            if (layout == IxvoTran.Layout.BaseLayout.Grid)
            {
                GridLayout2 grid = new GridLayout2();
                OptimizerSettings settings = new OptimizerSettings(1, options.Gap, options.NodeSize);
                // The grid optimizer's seed is taken from options.Level.
                settings.Seed = options.Level;
                grid.Run(model, settings);
            }
            if (layout == IxvoTran.Layout.BaseLayout.Layered)
            {
                LayeredLayoutSolver solver = new LayeredLayoutSolver();
                EdgeRoutingSettings routingSettings = new EdgeRoutingSettings(options.Direction, options.Offset, options.Interval, options.NodeSize);
                routingSettings.Style = options.ShapeKind;
                solver.Arrange(model, routingSettings);
            }
			return true;
        }

        /// <summary>
        /// Always returns true. Routing happens only when isFrozen is false; the space handling
        /// that follows runs either way and changes link points in place.
        /// </summary>
        public bool RouteAllEdges(IDiagramModel model, DiagramOptions options, IxvoTran.Layout.BaseLayout layout, bool pinned, IxvoTran.Layout.RoutingOptions routing, LinkActionHandler handler)
        {
            // The ten per-node data keys: five side keys plus an "Initial" snapshot of each.
            string[] allKeys = new string[] {"InitialAllSpaces", "Down", "InitialDown", "Right", "Left", "Top", "AllSpaces", "InitialTop", "InitialRight", "InitialLeft"};
            string[] sideKeys = new string[] {"AllSpaces", "Down", "Right", "Left", "Top"};

			// remove spaces between objects saved after auto-layout or grid-resize
            plannedNodes.Clear();
            // Every node goes into plannedNodes with all ten keys removed. Any side key the next
            // loop reads must therefore have been written again after this point, during
            // construction of the planner.
            foreach (ITreeMapNode node in model.nodes)
            {
                plannedNodes.Append(node);

                for (int i = 0; i < allKeys.Length; i++)
                    node.data.Remove(allKeys[i]);
            }

            planner = new SpacePlanner(plannedNodes, options.NodeSize);

            // For each node, the side spaces are gathered, filtered when pinned, snapshotted under
            // their "Initial" keys and merged into one deduplicated list.
            foreach (ITreeMapNode node in plannedNodes)
            {
                ArrayList list = new ArrayList();
                for (int i = 0; i < sideKeys.Length; i++)
                {
                    if (node.data.Contains(sideKeys[i]))
                    {
                        ArrayList spaces = new ArrayList();
                        // Works on a copy of the stored list, so the filtering below changes the
                        // node's data only through the explicit TrySet or Remove calls.
                        spaces.AddRange((ArrayList)node.data[sideKeys[i]]);

                        // With pinned links, a side space is kept only if an exit point of one of
                        // the node's links lies inside it.
                        if (pinned)
                        {
                            ArrayList linkPoints = new ArrayList();
                            ArrayList loopPoints = new ArrayList();
                            // Links in styleInfo are measured at their destination end, those in
                            // OutLinkSet at their origin end, and each point is sorted by whether
                            // the link is a self-loop.
                            foreach (IConnectorLink link in node.styleInfo)
                            {
                                Point p = GetExitPoint(link, false);
                                if (link.Origin != link.Destination)
                                    linkPoints.Add(p);
                                else
                                    loopPoints.Add(p);
                            }
                            foreach (IConnectorLink link in node.OutLinkSet)
                            {
                                Point p = GetExitPoint(link, true);
                                if (link.Origin != link.Destination)
                                    linkPoints.Add(p);
                                else
                                    loopPoints.Add(p);
                            }

                            bool found = false;
                            bool loopsOnly = false;
                            // Spaces are removed from this clone rather than from spaces, because
                            // removing from an ArrayList while a foreach runs over it throws
                            // InvalidOperationException.
                            ArrayList kept = (ArrayList)spaces.Clone();
                            // If the node has no ordinary links, the self-loop exit points become
                            // the test set and loopsOnly makes every space test go straight to the
                            // direct containment check.
                            if (linkPoints.Count == 0)
                            {
                                linkPoints = loopPoints;
                                loopsOnly = true;
                            }

                            foreach (Rect r in spaces)
                            {
                                foreach (Point p in linkPoints)
                                {
                                    found = false;

                                    // For ordinary links whose point p is outside r, the self-loop
                                    // points are tested against r instead, and the loop moves on
                                    // to the next p.
                                    if (loopsOnly == false && RectGeometry.ContainsPoint(r, p) == false)
                                    {
                                        foreach (Point p2 in loopPoints)
                                        {
                                            if (RectGeometry.ContainsPoint(r, p2))
                                            {
                                                found = true;
                                                break;
                                            }
                                        }
                                        continue;
                                    }

                                    // A point inside r is enough to keep the space; the loop stops
                                    // at the first such point.
                                    if (RectGeometry.ContainsPoint(r, p))
                                    {
                                        found = true;
                                        break;
                                    }
                                }

                                if (found == false)
                                    kept.Remove(r);
                            }

                            // When no space survives, the side key is dropped and spaces becomes
                            // empty, so no "Initial" copy is written for that side.
                            if (kept.Count == 0)
                            {
                                node.data.Remove(sideKeys[i]);
                                spaces = new ArrayList();
                            }
                            else
                            {
                                spaces = kept;
                                DictionaryHelper.TrySet(node, sideKeys[i], spaces);
                            }
                        }
                        // The "Initial" snapshot holds the filtered spaces when pinned, or the
                        // unfiltered ones otherwise. Empty lists get no snapshot.
                        if (spaces.Count > 0)
                            DictionaryHelper.TrySet(node, "Initial" + sideKeys[i], spaces);

                        // ArrayList.Contains compares Rect values, so a space listed under two
                        // sides appears once in the merged list.
                        foreach (Rect r in spaces)
                        {
                            if (list.Contains(r) == false)
                                list.Add(r);
                        }
                    }
                }

                // AllSpaces and its snapshot are written only when some side had spaces. The
                // snapshot is a clone of the list, so it is a separate list object from AllSpaces.
                if (list.Count > 0)
                {
                    DictionaryHelper.TrySet(node, "AllSpaces", list);
                    DictionaryHelper.TrySet(node, "InitialAllSpaces", list.Clone());
                }
            }

            if (isFrozen == false)
            {
                // The handler, when given, sees each link before that link is routed.
                foreach (IConnectorLink link in model.layers)
                {
                    if (handler != null)
                        handler.Invoke(link);
                    RouteLink(pinned, options.SourceOrientation, options.TargetOrientation, routing, link, planner.Layouts);
                }
            }

            // The drawing bounds are the union of the model bounds and the planner boundary. For
            // example, bounds (0,0,500,300) with a boundary at (10,10) sized 400×200 give a union
            // of (0,0) to (500,300).
            Rect bounds = model.GetBounds(true);
            Point topLeft = new Point(Math.Min(bounds.X, planner.BoundaryRect.X), Math.Min(bounds.Y, planner.BoundaryRect.Y));
            Point bottomRight = new Point(Math.Max(bounds.Right, planner.BoundaryRect.Right), Math.Max(bounds.Bottom, planner.BoundaryRect.Bottom));
            Rect drawingBounds = RectGeometry.RectFromPoints(topLeft, bottomRight);

            // The union contains the boundary by construction, so in practice stretching happens
            // whenever the model extends past the planner boundary on any side.
            if (drawingBounds != planner.BoundaryRect && drawingBounds.Contains(planner.BoundaryRect))
            {
                this.StretchSpaces(drawingBounds, planner.BoundaryRect);
            }

            // A fresh table is needed before each mapping because AddToMultiMap appends entries,
            // and a reused table would list every link twice.
            spaceLinks = new Hashtable();
			MapHorizontalSpaces(pinned, model);
			MapVerticalSpaces(pinned, model);
			// Distribution moves points inside spaces, which makes the earlier mapping stale, so
			// the mapping is rebuilt before crossings are counted.
			DistributeHorizontal(model);
			DistributeVertical(model);

			spaceLinks = new Hashtable();
			MapHorizontalSpaces(pinned, model);
			MapVerticalSpaces(pinned, model);

			int verticalCount, horizontalCount;
			CountVerticalCrossings(model, out verticalCount);
			CountHorizontalCrossings(model, out horizontalCount);

			// crossings holds the count taken before the first uncross pass; the loop below
			// compares each new count with the one before it.
			int crossings = verticalCount + horizontalCount;
			int previous = crossings;
			UncrossHorizontal(model);
			UncrossVertical(model);

            crossings = verticalCount + horizontalCount;
			int pass = 0;
			// Each pass recounts. If the count fell, another uncross round runs, vertical first on
			// odd passes and horizontal first on even ones. If it stayed the same, one last round
			// runs and the loop stops; if it rose, the loop stops at once. The pass > 4 check
			// limits this to five recounts.
			while (crossings > 0)
			{
				pass++;
                CountVerticalCrossings(model, out verticalCount);
                CountHorizontalCrossings(model, out horizontalCount);
				previous = crossings;
                crossings = verticalCount + horizontalCount;

				if (crossings < previous)
				{
					if (pass % 2 != 0)
					{
						UncrossVertical(model);
                        UncrossHorizontal(model);
                    }
                    else
                    {                        
                        UncrossHorizontal(model);
                        UncrossVertical(model);
                    }
				}
				else if (crossings == previous)
				{
                    UncrossHorizontal(model);
                    UncrossVertical(model);
                    break;
                }
				else 
					break;

                if (pass > 4)
                    break;
            }
            return true;
        }

        /// <summary>
        /// Finds a point just outside the node at one end of the link, used to decide which of the
        /// node's spaces that link leaves through.
        /// </summary>
        Point GetExitPoint(IConnectorLink link, bool atOrigin)
        {
            ITreeMapNode node;
            if (atOrigin)
                node = link.Origin;
            else
                node = link.Destination;

            IxvoTran.Layout.PointList points = link.Points;
            // A two-point route gets a midpoint inserted, and the longer list is written back, so
            // calling this changes the link itself.
            if (points.Count == 2)
            {
                PointMath.InsertMidpointList(points);
                link.Points = points;
            }

            if (atOrigin)
            {
                // Walks forward from the origin. r is half the segment length; for example, a
                // segment from (50,25) to (200,25) has its midpoint at (125,25) and r = 75. A
                // point outside the node is returned at once; a point inside returns its offset
                // point o, but only if o lies outside the node.
                for (int i = 0; i < points.Count - 1; ++i)
                {
                    Point p = points[i];
                    Point next = points[(i + 1)];
                    Point q = PointMath.Midpoint(p, next);
                    double r = PointMath.Distance(p, q);

                    Point o = PointMath.OffsetAlongSegment(p, next, r, atOrigin);

                    // If p and o are both inside the node, the walk moves on to the next segment.
                    if (node.Bounds.Contains(p))
                    {
                        if (!node.Bounds.Contains(o))
                            return o;
                    }
                    else
                        return p;
                }
            }

            if (atOrigin == false)
            {
                // The backward walk stops at index 1; if nothing qualifies the last route point
                // is returned.
                for (int i = points.Count - 1; i > 0; --i)
                {
                    Point p = points[i];
                    Point previous = points[(i - 1)];
                    Point q = PointMath.Midpoint(p, previous);
                    double r = PointMath.Distance(p, q);

                    // atOrigin is false here, so the offset is taken in the opposite sense from
                    // the forward walk.
                    Point o = PointMath.OffsetAlongSegment(p, previous, r, atOrigin);

                    if (node.Bounds.Contains(p))
                    {
                        if (!node.Bounds.Contains(o))
                            return o;
                    }
                    else
                        return p;
                }
                return points[points.Count - 1];
            }
            // Reached only by the origin walk when every tested point and offset stays inside the
            // node; the route's first point is the fallback.
            return points[0];
        }

        /// <summary>
        /// Replaces every row and column space with its stretched form. Group members are value
        /// types, so each one is written back by index.
        /// </summary>
        void StretchSpaces(Rect outer, Rect inner)
        {
            foreach (ItemGroup group in planner.Result.Rows)
            {
                for (int i = 0; i < group.Members.Count; ++i)
                {
                    Rect space = (Rect)group.Members[i];
                    group.Members[i] = StretchRect(space, outer, inner);
                }
            }

            foreach (ItemGroup group in planner.Result.Columns)
            {
                for (int i = 0; i < group.Members.Count; ++i)
                {
                    Rect space = (Rect)group.Members[i];
                    group.Members[i] = StretchRect(space, outer, inner);
                }
            }
        }

        /// <summary>
        /// Moves each edge of a that lies within 2·Epsilon of the same edge of c out to that edge
        /// of b, keeping a's other edges where they are. With c at (10,10) sized 400×200 and b at
        /// (0,0) sized 500×300, a = (10,50,30,20) becomes (0,50,40,20).
        /// </summary>
        Rect StretchRect(Rect a, Rect b, Rect c)
        {
            Point p = new Point(a.X, a.Y);
            Size s = new Size(a.Width, a.Height);
            // The top is handled before the bottom, so when both match, the height is measured
            // from the new top. A space spanning c's full height, from 10 to 210, ends up running
            // from 0 to 300.
            if (Math.Abs(a.Y - c.Y) <= 2 * GeometryConstants.Epsilon)
            {
                p.Y = b.Y;
                s.Height = a.Bottom - p.Y;
            }

            if (Math.Abs(a.Bottom - c.Bottom) <= 2 * GeometryConstants.Epsilon)
                s.Height = b.Bottom - p.Y;

            if (Math.Abs(a.X - c.X) <= 2 * GeometryConstants.Epsilon)
            {
                p.X = b.X;
                s.Width = a.Right - p.X;
            }

            if (Math.Abs(a.Right - c.Right) <= 2 * GeometryConstants.Epsilon)
                s.Width = b.Right - p.X;

            return new Rect(p, s);
        }

        /// <summary>
        /// The grid size is lowered to at most the planner's MaxGap for this link and put back at
        /// the end. For example, a grid of 20 with MaxGap 8 routes on 8.
        /// </summary>
        void RouteLink(bool pinned, IxvoTran.Diagramming.Orientation sourceOrientation, IxvoTran.Diagramming.Orientation targetOrientation, IxvoTran.Layout.RoutingOptions routing, IConnectorLink link, ArrayList layouts)
        {
            double gridSize = routing.GridSize;
			double reducedSize = Math.Min(planner.MaxGap, gridSize);
			routing.GridSize = (float)reducedSize;

            // When the fallback router succeeds, the link only has its points simplified. When it
            // fails, the ends are snapped and the route is rebuilt below.
            if (ConnectorRouter.RouteWithFallback(pinned, sourceOrientation, targetOrientation, link) == false)
            {
                // Unpinned ends are moved to the middle of the nearer node side that matches each
                // end's orientation before routing again.
                if (pinned == false)
                {
                    if (sourceOrientation == IxvoTran.Diagramming.Orientation.Horizontal)
                        SnapEndToSide(link, true, true);
                    if (sourceOrientation == IxvoTran.Diagramming.Orientation.Vertical)
                        SnapEndToSide(link, false, true);

                    if (targetOrientation == IxvoTran.Diagramming.Orientation.Horizontal)
                        SnapEndToSide(link, true, false);
                    if (targetOrientation == IxvoTran.Diagramming.Orientation.Vertical)
                        SnapEndToSide(link, false, false);
                }

                ArrayList points = new ArrayList();
                points.AddRange(link.Points);

                // At least three points are ensured before the route is handed to Router.Route.
                if (points.Count <= 2)
                    PointMath.InsertMidpoint(points);

                link.SetRoute(points);
                IxvoTran.Layout.PointList route = IxvoTran.Layout.Router.Route(link);
                // If Router.Route yields no route, the all-spaces route builder is tried with the
                // planner's layouts.
                if (route == null)
                {
                    ArrayList allSpacesRoute;
                    ConnectorRouter.TryBuildAllSpacesRoute(pinned, link, layouts, out allSpacesRoute);
                }
                else
                {
                    ArrayList routePoints = new ArrayList();
                    routePoints.AddRange(route);
                    link.SetRoute(routePoints);
                }
            }
            else
                IxvoTran.Diagramming.Layout.Layout.SimplifyLinkPoints(link, true);

			routing.GridSize = (float)gridSize;
        }

        /// <summary>
        /// Spreads the links sharing each row space evenly across its width. Slot k sits at r.X +
        /// (k+1)·s with s = width/(c+1); a 90-wide space shared by two links gives s = 30 and slots
        /// at r.X+30 and r.X+60. Always returns true.
        /// </summary>
        bool DistributeHorizontal(IDiagramModel model)
        {
            for (int i = 0; i < planner.Result.Rows.Count; ++i)
            {
                object row = planner.Result.Rows[i];
                ItemGroup rowGroup = (ItemGroup)row;

                foreach (Rect r in rowGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends = (ArrayList)spaceLinks[r];
                        if (ends.Count > 1)
                        {
                            int c = ends.Count;
                            double s = r.Width / (c + 1);
                            for (int k = 0; k < c; ++k)
                            {
                                ConnectorEndInfo info = (ConnectorEndInfo)ends[k];
                                IConnectorLink link = info.Source;
                                int al = info.StartDeltaX;
                                int am = info.EndIndexX;

                                // A closed self-loop on the top or bottom side is rescaled as a
                                // whole into a band 0.45·s on each side of its slot. With s = 30,
                                // k = 0 and r.X = 0, that band runs from 16.5 to 43.5.
                                if (link.Origin == link.Destination && info.IsClosedLoop == true)
                                {
                                    if (info.LoopKey == "Top" || info.LoopKey == "Bottom")
                                    {
                                        double minX = Double.MaxValue;
                                        double maxX = Double.MinValue;
                                        foreach (Point point in link.Points)
                                        {
                                            minX = Math.Min(point.X, minX);
                                            maxX = Math.Max(point.X, maxX);
                                        }
                                        // A loop with no horizontal extent is left alone, since
                                        // the rescale would divide by zero.
                                        if (minX == maxX)
                                            continue;

                                        double start = r.X + ((k + 1) * s) - s * 0.45f;
                                        double end = r.X + ((k + 1) * s) + s * 0.45f;
                                        for (int l = 0; l < link.Points.Count; ++l)
                                        {
                                            Point point = link.Points[l];
                                            point.X = start + ((end - start) * (point.X - minX) / (maxX - minX));
                                            // Point is a struct, so the changed copy must be
                                            // stored back into the list to take effect.
                                            link.Points[l] = point;
                                        }
                                        continue;
                                    }
                                }

                                // Only indices from StartDeltaX up to EndIndexX are moved. "Right"
                                // entries are walked forward and the rest backward, and only
                                // points lying inside the space get the slot's X.
                                if (((ConnectorEndInfo)ends[k]).SideName == "Right")
                                {
                                    for (int m = al; m < am; ++m)
                                    {
                                        Point point = link.Points[m];
                                        if (RectGeometry.ContainsPoint(r, point))
                                        {
                                            point.X = r.X + ((k + 1) * s);
                                            ((ConnectorEndInfo)ends[k]).Source.Points[m] = point;
                                        }
                                    }
                                }
                                else
                                {
                                    for (int m = am - 1; m >= al; --m)
                                    {
                                        Point point = link.Points[m];
                                        if (RectGeometry.ContainsPoint(r, point))
                                        {
                                            point.X = r.X + ((k + 1) * s);
                                            ((ConnectorEndInfo)ends[k]).Source.Points[m] = point;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }

            return true;
        }

        /// <summary>
        /// Does the same as DistributeHorizontal for column spaces: Y positions are spread over the
        /// height, and left or right self-loops are rescaled. Always returns true.
        /// </summary>
        bool DistributeVertical(IDiagramModel model)
        {
            for (int i = 0; i < planner.Result.Columns.Count; ++i)
            {
                object column = planner.Result.Columns[i];
                ItemGroup columnGroup = (ItemGroup)column;
                foreach (Rect r in columnGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends = (ArrayList)spaceLinks[r];
                        if (ends.Count > 1)
                        {
                            int c = ends.Count;
                            // al is the vertical slot spacing; slot s sits at r.Y + (s+1)·al.
                            double al = r.Height / (c + 1);
                            for (int s = 0; s < c; ++s)
                            {
                                ConnectorEndInfo info = (ConnectorEndInfo)ends[s];
                                IConnectorLink link = info.Source;
                                int k = info.StartDeltaY;
                                int l = info.EndIndexY;
                                if (link.Origin == link.Destination && info.IsClosedLoop == true)
                                {
                                    if (info.LoopKey == "Left" || info.LoopKey == "Right")
                                    {
                                        double minY = Double.MaxValue;
                                        double maxY = Double.MinValue;
                                        foreach (Point point in link.Points)
                                        {
                                            minY = Math.Min(point.Y, minY);
                                            maxY = Math.Max(point.Y, maxY);
                                        }
                                        // A loop with no vertical extent is skipped to avoid
                                        // dividing by zero.
                                        if (minY == maxY)
                                            continue;

                                        double start = r.Y + ((s + 1) * al) - al * 0.45f;
                                        double end = r.Y + ((s + 1) * al) + al * 0.45f;
                                        for (int m = 0; m < link.Points.Count; ++m)
                                        {
                                            Point point = link.Points[m];
                                            point.Y = start + ((end - start) * (point.Y - minY) / (maxY - minY));
                                            link.Points[m] = point;
                                        }
                                        continue;
                                    }
                                }

                                // Walks the index range bounded by StartDeltaY and EndIndexY,
                                // forward for "Right" and backward otherwise, moving only points
                                // that lie inside the space.
                                if (((ConnectorEndInfo)ends[s]).SideName == "Right")
                                {
                                    for (int m = k; m < l; ++m)
                                    {
                                        Point point = link.Points[m];
                                        if (RectGeometry.ContainsPoint(r, point))
                                        {
                                            point.Y = r.Y + ((s + 1) * al);
                                            ((ConnectorEndInfo)ends[s]).Source.Points[m] = point;
                                        }
                                    }
                                }
                                else
                                {
                                    for (int m = l - 1; m >= k; --m)
                                    {
                                        Point point = link.Points[m];
                                        if (RectGeometry.ContainsPoint(r, point))
                                        {
                                            point.Y = r.Y + ((s + 1) * al);
                                            ((ConnectorEndInfo)ends[s]).Source.Points[m] = point;
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
            return true;
        }

        /// <summary>
        /// Counts, for each row space, the ends whose link meets a segment of another link passing
        /// through the same space. The work is done on a copy of each list, so spaceLinks itself is
        /// left unchanged.
        /// </summary>
        void CountHorizontalCrossings(IDiagramModel model, out int count)
        {
            count = 0;

            for (int i = 0; i < planner.Result.Rows.Count; ++i)
            {
                object row = planner.Result.Rows[i];
                ItemGroup rowGroup = (ItemGroup)row;
                foreach (Rect r in rowGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends.AddRange((ArrayList)spaceLinks[r]);

                        if (ends.Count > 1)
                        {
                            for (int m = 0; m < ends.Count; ++m)
                            {
                                ConnectorEndInfo current = (ConnectorEndInfo)ends[m];
                                IConnectorLink currentLink = current.Source;

                                for (int q = 0; q < ends.Count; ++q)
                                {
                                    IConnectorLink otherLink = ((ConnectorEndInfo)ends[q]).Source;
                                    // Two entries belonging to the same link are never counted
                                    // against each other.
                                    if (q != m && otherLink != currentLink)
                                    {
                                        for (int s = 0; s < otherLink.Points.Count - 1; ++s)
                                        {
                                            Point segmentStart = otherLink.Points[s];
                                            Point segmentEnd = otherLink.Points[s + 1];

                                            // Each side is at least Epsilon long, so horizontal
                                            // and vertical segments still form a box with some
                                            // area.
                                            Rect segmentBounds = new Rect(Math.Min(segmentStart.X, segmentEnd.X),
                                                Math.Min(segmentStart.Y, segmentEnd.Y), Math.Max(Math.Abs(segmentEnd.X - segmentStart.X), GeometryConstants.Epsilon),
                                                Math.Max(Math.Abs(segmentEnd.Y - segmentStart.Y), GeometryConstants.Epsilon));

                                            // Because of that minimum, this skip applies only to
                                            // zero-length segments, where both sides were raised
                                            // to Epsilon.
                                            if (segmentBounds.Height <= GeometryConstants.Epsilon && segmentBounds.Width <= GeometryConstants.Epsilon)
                                                continue;

                                            // On a hit, the current end is removed so it adds at
                                            // most one to the count, the q loop is made to end,
                                            // and the m loop starts again near the front of the
                                            // shortened list.
                                            if (currentLink.IntersectsBounds(segmentBounds) == true)
                                            {
                                                count++;

                                                ends.Remove(current);
                                                q = ends.Count;
                                                m = 0;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as CountHorizontalCrossings for column spaces. Each end adds at most one
        /// to the count, because it is removed from the working copy once it is counted.
        /// </summary>
        void CountVerticalCrossings(IDiagramModel model, out int count)
        {
            count = 0;

            for (int i = 0; i < planner.Result.Columns.Count; ++i)
            {
                object column = planner.Result.Columns[i];
                ItemGroup columnGroup = (ItemGroup)column;
                foreach (Rect r in columnGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends.AddRange((ArrayList)spaceLinks[r]);

                        if (ends.Count > 1)
                        {
                            for (int m = 0; m < ends.Count; ++m)
                            {
                                ConnectorEndInfo current = (ConnectorEndInfo)ends[m];
                                IConnectorLink currentLink = current.Source;

                                for (int q = 0; q < ends.Count; ++q)
                                {
                                    IConnectorLink otherLink = ((ConnectorEndInfo)ends[q]).Source;
                                    if (q != m && otherLink != currentLink)
                                    {
                                        for (int s = 0; s < otherLink.Points.Count - 1; ++s)
                                        {
                                            Point segmentStart = otherLink.Points[s];
                                            Point segmentEnd = otherLink.Points[s + 1];

                                            Rect segmentBounds = new Rect(Math.Min(segmentStart.X, segmentEnd.X),
                                                Math.Min(segmentStart.Y, segmentEnd.Y), Math.Max(Math.Abs(segmentEnd.X - segmentStart.X), GeometryConstants.Epsilon),
                                                Math.Max(Math.Abs(segmentEnd.Y - segmentStart.Y), GeometryConstants.Epsilon));

                                            if (segmentBounds.Width <= GeometryConstants.Epsilon && segmentBounds.Height <= GeometryConstants.Epsilon)
                                                continue;

                                            if (currentLink.IntersectsBounds(segmentBounds) == true)
                                            {
                                                ends.Remove(current);
                                                m = 0;
                                                count++;
                                                q = ends.Count;
                                                break;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// For each row space, finds pairs of different links that cross there and swaps their X
        /// positions within the space. The work is done on a copy of the end list, so spaceLinks
        /// keeps its entries even after points move.
        /// </summary>
        void UncrossHorizontal(IDiagramModel model)
        {
            for (int i = 0; i < planner.Result.Rows.Count; ++i)
            {
                object row = planner.Result.Rows[i];
                ItemGroup rowGroup = (ItemGroup)row;
                foreach (Rect r in rowGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends.AddRange((ArrayList)spaceLinks[r]);

                        if (ends.Count > 1)
                        {
                            double position = 0;
                            double otherPosition = 0;
                            bool swapped = false;

                            for (int k = 0; k < ends.Count; ++k)
                            {
                                ConnectorEndInfo current = (ConnectorEndInfo)ends[k];
                                IConnectorLink currentLink = current.Source;

                                // position is the current end's X inside the space. It is updated
                                // after each swap, so later segment tests compare against where
                                // the end now is.
                                position = current.FindCoordinateInside(r, "X");
                                for (int n = 0; n < ends.Count; ++n)
                                {
                                    ConnectorEndInfo other = (ConnectorEndInfo)ends[n];
                                    IConnectorLink otherLink = other.Source;

                                    if (n != k && otherLink != currentLink)
                                    {
                                        swapped = false;

                                        for (int s = 0; s < otherLink.Points.Count - 1; ++s)
                                        {
                                            Point segmentStart = otherLink.Points[s];
                                            Point segmentEnd = otherLink.Points[s + 1];

                                            // These bounds are not padded, so an axis-aligned
                                            // segment can have zero width or height and still be
                                            // tested.
                                            Rect segmentBounds = RectGeometry.RectFromPoints(segmentStart, segmentEnd);

                                            if (segmentBounds.Height <= GeometryConstants.Epsilon && segmentBounds.Width <= GeometryConstants.Epsilon)
                                                continue;

                                            if (currentLink.IntersectsBounds(segmentBounds) == false)
                                                continue;

                                            otherPosition = other.FindCoordinateInside(r, "X");
                                            // Ends less than one unit apart are not swapped.
                                            if (otherPosition == position || Math.Abs(otherPosition - position) < 1)
                                                continue;

                                            MoveX(r, current, otherPosition);
                                            MoveX(r, other, position);

                                            position = otherPosition;
                                            swapped = true;
                                        }
                                        // Once the current end has swapped with one other link,
                                        // the scan of other ends stops.
                                        if (swapped)
                                            break;
                                    }
                                }

                                // A swapped end leaves the working list and the scan starts again
                                // near its front. Each successful swap shrinks the list, so the
                                // loop ends.
                                if (swapped)
                                {
                                    ends.Remove(current);
                                    k = 0;
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as UncrossHorizontal on Y for column spaces. Here only exactly equal
        /// positions are skipped, without the one-unit tolerance used for X.
        /// </summary>
        void UncrossVertical(IDiagramModel model)
        {
            for (int i = 0; i < planner.Result.Columns.Count; ++i)
            {
                object column = planner.Result.Columns[i];
                ItemGroup columnGroup = (ItemGroup)column;
                foreach (Rect r in columnGroup.Members)
                {
                    ArrayList ends = new ArrayList();

                    if (spaceLinks.Contains(r))
                    {
                        ends.AddRange((ArrayList)spaceLinks[r]);

                        if (ends.Count > 1)
                        {
                            double position = 0;
                            double otherPosition = 0;
                            bool swapped = false;
                            for (int k = 0; k < ends.Count; ++k)
                            {
                                ConnectorEndInfo current = (ConnectorEndInfo)ends[k];
                                IConnectorLink currentLink = current.Source;

                                position = current.FindCoordinateInside(r, "Y");
                                for (int n = 0; n < ends.Count; ++n)
                                {
                                    ConnectorEndInfo other = (ConnectorEndInfo)ends[n];
                                    IConnectorLink otherLink = other.Source;

                                    if (n != k && otherLink != currentLink)
                                    {
                                        swapped = false;

                                        for (int s = 0; s < otherLink.Points.Count - 1; ++s)
                                        {
                                            Point segmentStart = otherLink.Points[s];
                                            Point segmentEnd = otherLink.Points[s + 1];

                                            Rect segmentBounds = RectGeometry.RectFromPoints(segmentStart, segmentEnd);

                                            if (segmentBounds.Height <= GeometryConstants.Epsilon && segmentBounds.Width <= GeometryConstants.Epsilon)
                                                continue;

                                            if (currentLink.IntersectsBounds(segmentBounds) == false)
                                                continue;

                                            otherPosition = other.FindCoordinateInside(r, "Y");
                                            if (otherPosition == position)
                                                continue;

                                            MoveY(r, current, otherPosition);
                                            MoveY(r, other, position);

                                            position = otherPosition;
                                            swapped = true;
                                        }
                                        if (swapped)
                                            break;
                                    }
                                }

                                if (swapped)
                                {
                                    ends.Remove(current);
                                    k = 0;
                                    continue;
                                }
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves the parts of a link that lie in the space to X = x and reports whether any point
        /// changed. Closed loops are never moved. Within the StartDeltaX to EndIndexX range, each
        /// point found inside the space has its X recorded, and every point from there onward
        /// (forward for "Right", backward otherwise) with exactly that X is moved, so a whole
        /// vertical run shifts together.
        /// </summary>
        bool MoveX(Rect space, ConnectorEndInfo info, double x)
        {
            if (info.IsClosedLoop)
                return false;

            int j = info.StartDeltaX;
            int k = info.EndIndexX;
            bool moved = false;

            if (info.SideName == "Right")
            {
                for (int m = j; m < k; ++m)
                {
                    Point o = info.Source.Points[m];
                    double n = o.X;
                    if (RectGeometry.ContainsPoint(space, o))
                    {
                        for (int n0 = m; n0 < k; ++n0)
                        {
                            o = info.Source.Points[n0];
                            // Only points on the same vertical line as the point found in the
                            // space are moved; for example, three points at X = 100 all go to x.
                            if (n != o.X)
                                continue;

                            o.X = x;
                            info.Source.Points[n0] = o;
                            moved = true;
                        }
                    }
                }
            }
            else
            {
                // Reverse entries are walked from the end index down to the start index.
                for (int m = k - 1; m >= j; --m)
                {
                    Point o = info.Source.Points[m];
                    double n = o.X;
                    if (RectGeometry.ContainsPoint(space, o))
                    {
                        for (int n0 = m; n0 >= j; --n0)
                        {
                            o = info.Source.Points[n0];
                            if (n != o.X)
                                continue;

                            o.X = x;
                            info.Source.Points[n0] = o;
                            moved = true;
                        }
                    }
                }
            }

            return moved;
        }

        /// <summary>
        /// Moves the parts of a link that lie in the space to Y = y, in the same way MoveX moves X
        /// within the StartDeltaY to EndIndexY range. Closed loops return false without any change.
        /// </summary>
        bool MoveY(Rect space, ConnectorEndInfo info, double y)
        {
            if (info.IsClosedLoop)
                return false;

            int j = info.StartDeltaY;
            int k = info.EndIndexY;
            bool moved = false;

            if (info.SideName == "Right")
            {
                for (int m = j; m < k; ++m)
                {
                    Point o = info.Source.Points[m];
                    double n = o.Y;
                    if (RectGeometry.ContainsPoint(space, o))
                    {
                        for (int n0 = m; n0 < k; ++n0)
                        {
                            o = info.Source.Points[n0];
                            if (n != o.Y)
                                continue;

                            o.Y = y;
                            info.Source.Points[n0] = o;
                            moved = true;
                        }
                    }
                }
            }
            else
            {
                for (int m = k - 1; m >= j; --m)
                {
                    Point o = info.Source.Points[m];
                    double n = o.Y;
                   	if (RectGeometry.ContainsPoint(space, o))
                    {
                        for (int n0 = m; n0 >= j; --n0)
                        {
                            o = info.Source.Points[n0];
                            if (n != o.Y)
                                continue;

                            o.Y = y;
                            info.Source.Points[n0] = o;
                            moved = true;
                        }
                    }
                }
            }

            return moved;
        }

        /// <summary>
        /// Records in spaceLinks, for each row space, one entry per link that has a segment lying
        /// wholly inside that space. The entry holds the segment's direction and, when pinned, the
        /// index range later moves may touch.
        /// </summary>
        void MapHorizontalSpaces(bool pinned, IDiagramModel model)
        {
            foreach(object os in planner.Result.Rows)
            {
                ItemGroup group = (ItemGroup)os;
                foreach(Rect r in group.Members)
                {
                    foreach(IConnectorLink link in model.layers)
                    {
                        string s = "";
                        int first = 0;
                        int last = link.Points.Count - 1;

                        // Pinned links skip their first and last segments. With five points,
                        // unpinned links test j = 0 to 3 and pinned links test j = 1 to 2; a
                        // pinned two-point link tests nothing.
                        if (pinned)
                        {
                            first++;
                            last--;
                        }

                        for (int j = first; j < last; ++j)
                        {
                            Point p = link.Points[j];
                            Point p2 = link.Points[j + 1];

                            Rect segmentBounds = RectGeometry.RectFromPoints(p, p2);
                            if (segmentBounds.Width <= GeometryConstants.Epsilon && segmentBounds.Height <= GeometryConstants.Epsilon)
                                continue;

                            // Only segments lying entirely within the space count; the first such
                            // segment ends the scan for that link.
                            if (RectGeometry.ContainsRect(r, segmentBounds) == false)
                                continue;

                            // "Right" marks a segment running downward or level, "Reverse" one
                            // running upward; this sets the walk direction used by the distribute
                            // and move methods.
                            if (p.Y <= p2.Y)
                                s = "Right";
                            else
                                s = "Reverse";

                            ConnectorEndInfo info = new ConnectorEndInfo(link, s);

                            if (pinned)
                            {
                                int count = link.Points.Count;
                                // If the pinned first segment is not horizontal, moves start at
                                // index 2, leaving both endpoints of that segment fixed.
                                if (link.Points[0].Y != link.Points[1].Y)
                                {
                                    if (count > 2)
                                        info.StartDeltaX = 2;
                                }

                                // If the last segment is not horizontal, the end index becomes
                                // count − 2. With six points the forward range is then indices 2
                                // to 3.
                                if (link.Points[count - 1].Y != link.Points[count - 2].Y)
                                {
                                    if (count > 2)
                                        info.EndIndexX = count - 2;
                                 }
                            }

                            ConnectionRouting.AddToMultiMap(spaceLinks, r, info);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Does the same as MapHorizontalSpaces for column spaces: the direction comes from X
        /// order, and StartDeltaY and EndIndexY are set when the pinned end segments are not
        /// vertical.
        /// </summary>
        void MapVerticalSpaces(bool pinned, IDiagramModel model)
        {
            foreach (object os in planner.Result.Columns)
            {
                ItemGroup group = (ItemGroup)os;
                foreach (Rect r in group.Members)
                {
                    foreach (IConnectorLink link in model.layers)
                    {
                        string s = "";
                        int first = 0;
                        int last = link.Points.Count - 1;

                        if (pinned)
                        {
                            first++;
                            last--;
                        }

                        for (int j = first; j < last; ++j)
                        {
                            Point p = link.Points[j];
                            Point p2 = link.Points[j + 1];

                            Rect segmentBounds = RectGeometry.RectFromPoints(p, p2);
                            if (segmentBounds.Width <= GeometryConstants.Epsilon && segmentBounds.Height <= GeometryConstants.Epsilon)
                                continue;

                            if (RectGeometry.ContainsRect(r, segmentBounds) == false)
                                continue;

                            if (p.X <= p2.X)
                                s = "Right";
                            else
                                s = "Reverse";

                            ConnectorEndInfo info = new ConnectorEndInfo(link, s);
                            if(pinned)
                            {
                                int count = link.Points.Count;
                                if (link.Points[0].X != link.Points[1].X)
                                {
                                    if (count > 2)
                                        info.StartDeltaY = 2;
                                }

                                if (link.Points[count - 1].X != link.Points[count - 2].X)
                                {
                                    if (count > 2)
                                        info.EndIndexY = count - 2;
                                }
                            }

                            ConnectionRouting.AddToMultiMap(spaceLinks, r, info);
                            break;
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves one end of the link to the middle of whichever of two opposite node sides lies
        /// closer to the link's other end. Horizontal picks left or right at the node's Y position;
        /// vertical picks bottom or top at its X position.
        /// </summary>
        void SnapEndToSide(IConnectorLink link, bool horizontal, bool atOrigin)
        {
            ITreeMapNode node;
            Point second;
            Point first;
            Point opposite;

            if (atOrigin)
            {
                node = link.Origin;
                opposite = link.Points[link.Points.Count - 1];
            }
            else
            {
                node = link.Destination;
                opposite = link.Points[0];
            }

            if (horizontal)
            {
                first = new Point(node.Bounds.Left, node.position.Y);
                second = new Point(node.Bounds.Right, node.position.Y);
            }
            else
            {
                first = new Point(node.position.X, node.Bounds.Bottom);
                second = new Point(node.position.X, node.Bounds.Top);
            }

            // A tie goes to the second side, because the comparison is strict. For example, with
            // the other end at x = 300 and a node spanning x 0 to 100, the right side is chosen.
            if (PointMath.Distance(opposite, first) < PointMath.Distance(opposite, second))
                SetEndPoint(first, link, atOrigin);
            else
                SetEndPoint(second, link, atOrigin);
        }

        /// <summary>
        /// Overwrites the first point for the origin end or the last point for the destination end;
        /// the point list keeps its length.
        /// </summary>
        void SetEndPoint(Point point, IConnectorLink link, bool atOrigin)
        {
            if (atOrigin)
                link.Points[0] = point;
            else
                link.Points[link.Points.Count - 1] = point;
        }

		/// <summary>
		/// Gives access to the planner that RouteAllEdges builds. RouteAllEdges creates a new
		/// planner on each call, replacing any value set here.
		/// </summary>
		internal SpacePlanner Context
		{
			get { return planner; }
			set { planner = value; }
		}

		internal bool IsFrozen
		{
			get { return isFrozen; }
			set { isFrozen = value; }
		}
    }
}
#pragma warning restore 1591
