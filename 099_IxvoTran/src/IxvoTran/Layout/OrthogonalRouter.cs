/*
 * Routes every link of a graph as a chain of horizontal and vertical segments, then spaces and
 * reorders segments that share the same channel rectangles. The second RouteLinks rebuilds
 * per-node direction tags, creates an AdditionalGraphProperty over all nodes, routes each link
 * through RouteLink unless DeactivateAutoCascading is set, and stretches the channel rectangles
 * when the graph bounds have grown past the recorded content. It then fills the shared buffer,
 * which maps each channel rectangle to the LinkInfo entries of links crossing it, spreads those
 * entries evenly with NodesLayout and LinksLayout, and refills the buffer because points have
 * moved. Finally it alternates crossing counts (VIntersect, HIntersect) with position swaps
 * (GetDataHPriority, GetDataVPriority) for a bounded number of rounds. The first RouteLinks only
 * runs one of three node layouts and routes nothing.
 */
using System;
using System.Collections.Generic;
using Windows.Foundation;
using System.Collections;
using System.Linq;
using Random = System.Random;
using Hashtable = IxvoTran.Diagramming.Hashtable;
using IxvoTran.Diagramming;

namespace IxvoTran.Layout
{
    /// <summary>
    /// Keeps state between calls: property and buffer are rebuilt by each call of the second
    /// RouteLinks and stay readable afterwards, property through the Property accessor.
    /// </summary>
    internal class OrthogonalRouter
    {

        /// <summary>
        /// When true, the second RouteLinks skips the per-link routing step but still rebuilds
        /// tags, property and buffer; set through DeactivateAutoCascading.
        /// </summary>
        private bool deactivateCascading;
        private Random rnd;
        /// <summary>
        /// Built anew on each routing call from nodesWithData and the router info height; its
        /// obstacles list, content rectangle and ex.horizontals and ex.verticals channel arrays
        /// drive every later step.
        /// </summary>
        private AdditionalGraphProperty property;
        /// <summary>
        /// Cleared and refilled with every node of the graph at the start of each routing call, so
        /// it never carries nodes from an earlier graph.
        /// </summary>
        private NodeCollection nodesWithData;
        /// <summary>
        /// Maps a channel rectangle to a List&lt;object&gt; of LinkInfo, filled through
        /// BendOperations.ChangeBuffer. It is replaced with an empty table before each refill, so
        /// entries with stale point indexes from an earlier geometry are dropped.
        /// </summary>
        private Hashtable buffer = new Hashtable();

        public OrthogonalRouter() : base()
        {
            rnd = new Random();
            nodesWithData = new NodeCollection();
            deactivateCascading = false;
        }

        /// <summary>
        /// Applies the layout named by layout to the graph using spacing values from the router
        /// info; a layout value other than Cascading, Grid or Layered changes nothing, and the
        /// method returns true in every case.
        /// </summary>
        public bool RouteLinks(IGraph a, OrthogonalRouterInfo b, BaseLayout layout, LayoutProgress progressHandler, bool have)
        {
            //layout
            if (layout == BaseLayout.Cascading && a.Nodes.Count > 0)
            {
                //will work only with one node
                BorderTreeLayout l = new BorderTreeLayout();
                // NodeSpacing becomes the general node spacing and LayerSpacing the spacing
                // between nodes in the same layer.
                TreeLayoutInfo i = new TreeLayoutInfo();
                i.SpaceBetweenNodes = b.NodeSpacing;
                i.SpaceBetweenNodesInSameLayer = b.LayerSpacing;
                // The first node of the collection is the only node handed to the tree layout; the
                // Count check above keeps this index read in range on an empty graph.
                INode node = a.Nodes[0];
                bool bt = l.Layout(node, i);
            }
            if (layout == BaseLayout.Grid)
            {
                GridLayout l = new GridLayout();
                // The grid uses the router width and height with 1 as the first argument, and link
                // spacing comes from Spacing.
                GridLayoutInfo i = new GridLayoutInfo(1, b.Width, b.Height);
                i.SpaceBetweenLinks = b.Spacing;
                l.Layout(a, i);
            }
            if (layout == BaseLayout.Layered)
            {
                LayeredLayout l = new LayeredLayout();
                // Types, node spacing, layer spacing and height all come from the router info;
                // Spacing is then set separately from LayeredSpacing.
                LayeredLayoutInfo i = new LayeredLayoutInfo(b.Types, b.NodeSpacing, b.LayerSpacing, b.Height);
                i.Spacing = b.LayeredSpacing;
                l.Layout(a, i);
            }

            return true;
        }

        /// <summary>
        /// Main routing pass; returns true once the loop below ends. handler, when given, is called
        /// with each link just before that link is routed. blockLine turns on two things: each
        /// node's reserved rectangles are filtered against the points where its links meet it, and
        /// the channel bookkeeping leaves out the first and last segment of each link.
        /// </summary>
        public bool RouteLinks(IGraph a, OrthogonalRouterInfo b, BaseLayout layout, bool blockLine, RoutingOptions base1, ProcessLink handler)
        {
            //end nodes          
            string[] arr = new string[] { "north", "south", "west", "east", "any", "west", "any", "src_north", "src_south", "src_west", "src_east", "src_any" };
            // Every node is added to nodesWithData, and the tags named in arr are removed from it
            // first so that direction and src_ data from an earlier run cannot mix with the data
            // rebuilt below.
            nodesWithData.Clear();
            foreach (INode t in a.Nodes)
            {
                if (deactivateCascading || !deactivateCascading)
                {
                    nodesWithData.Add(t);
                }
                for (int i = 0; i < arr.Length; i++)
                {
                    t.Tags.Remove(arr[i]);
                }
            }
            // Created only after nodesWithData is complete, because the property is derived from
            // that node set.
            property = new AdditionalGraphProperty(nodesWithData, b.Height);
            //set dirs
            foreach (INode t in nodesWithData)
            {
                // Collects the distinct rectangles taken from all direction tags of one node; the
                // union is written back under "any" and "north" at the end.
                List<object> reserved = new List<object>();
                string[] stringnpot = new string[] { "any", "north", "south", "east", "west" };
                for (int i = 0; i < stringnpot.Length; i++)
                {
                    // Only tags present on the node are processed. A tag value must be a
                    // List<object> of Rect; any other value makes AddRange throw, and a non-Rect
                    // element fails the casts below.
                    if (t.Tags.Contains(stringnpot[i]))
                    {
                        int coutn = t.OutgoingLinks.Count;
                        List<object> rlist = new List<object>();
                        // Works on a copy, so the node's tag list only changes through the
                        // explicit AddData and Remove calls below.
                        rlist.AddRange(t.Tags[stringnpot[i]] as List<object>);                      
                        if (blockLine)
                        {
                            // Splits the node's link end points in two: points from ordinary links
                            // go into poutgoingavailable, and points from self-loops go into
                            // potherdir.
                            List<object> poutgoingavailable = new List<object>();
                            List<object> potherdir = new List<object>();                          
                            foreach (ILink link in t.OutgoingLinks)
                            {
                                // With first set to false, GetReservedPoint measures against the
                                // link's destination boundary and walks back from the last point.
                                Point getingreserved = this.GetReservedPoint(link, false);
                                if (link.Origin != link.Destination)
                                {
                                    poutgoingavailable.Add(getingreserved);
                                }
                                else
                                {
                                    potherdir.Add(getingreserved);
                                }
                            }
                            foreach (ILink incoming in t.IncomingLinks)
                            {
                                // With first set to true, the point is measured against the link's
                                // origin boundary and found by walking forward from the first
                                // point.
                                Point dincmgresd = this.GetReservedPoint(incoming, true);
                                if (incoming.Origin != incoming.Destination)
                                {
                                    poutgoingavailable.Add(dincmgresd);
                                }
                                else
                                {
                                    potherdir.Add(dincmgresd);
                                }
                            }
                            bool flag = false;
                            bool fDist = false;
                            // stblockinf starts as a full copy of the rectangles, and any
                            // rectangle that matches no point is removed from it.
                            List<object> stblockinf = Utilities.CopyList(rlist);
                            // With only self-loops at the node, the self-loop points themselves
                            // become the test set, and a rectangle holding one of them is kept.
                            if (poutgoingavailable.Count == 0)
                            {
                                poutgoingavailable = potherdir;
                                fDist = true;
                            }
                            // A rectangle is kept when it holds any ordinary end point. When some
                            // ordinary point lies outside it, it is also kept if it holds a
                            // self-loop point. flag is reset only per rectangle, so once it is set
                            // by either test, later points cannot clear it.
                            foreach (Rect r in rlist)
                            {
                                flag = false;
                                foreach (Point p in poutgoingavailable)
                                {
                                    if (!fDist && !RectangleOperations.PointInRect(r, p))
                                    {
                                        foreach (Point point in potherdir)
                                        {
                                            if (RectangleOperations.PointInRect(r, point))
                                            {
                                                flag = true;
                                                break;
                                            }
                                        }
                                    }
                                    else
                                    {
                                        if (RectangleOperations.PointInRect(r, p))
                                        {
                                            flag = true;
                                            break;
                                        }
                                    }
                                }
                                if (!flag)
                                {
                                    stblockinf.Remove(r);
                                }
                            }
                            // When no rectangle survives, the direction tag is dropped and rlist
                            // is emptied, so no src_ entry or reserved rectangle comes from that
                            // direction. Otherwise the filtered list replaces the tag.
                            if (stblockinf.Count == 0)
                            {
                                t.Tags.Remove(stringnpot[i]);
                                rlist = new List<object>();
                            }
                            else
                            {
                                rlist = stblockinf;
                                DataOperations.AddData(t, stringnpot[i], rlist);
                            }
                        }
                        // The src_ tag records the rectangles kept for this direction; it is
                        // written whether or not blockLine filtering ran.
                        if (rlist.Count > 0)
                        {
                            DataOperations.AddData(t, "src_" + stringnpot[i], rlist);
                        }
                        // Rect is a value type, so Contains compares coordinates, and a rectangle
                        // listed under several directions is added only once.
                        for (int j = 0; j < rlist.Count; j++)
                        {
                            Rect o = (Rect)rlist[j];
                            if (!reserved.Contains(o))
                            {
                                reserved.Add(o);
                            }
                        }
                    }
                }
                // The union goes under "any", and a separate copy goes under "north" so the two
                // tags do not share one list.
                if (reserved.Count > 0)
                {
                    DataOperations.AddData(t, "any", reserved);
                    DataOperations.AddData(t, "north", Utilities.CopyList(reserved));
                }
            }
            //Links
            if (!deactivateCascading)
            {
                foreach (ILink l in a.Links)
                {
                    if (handler != null)
                    {
                        handler(l);
                    }
                    // LessWidth and LessHeight from the router info serve as the start and end
                    // orientations of every link, and the property's obstacles list is handed on
                    // for the fallback routing.
                    this.RouteLink(blockLine, b.LessWidth, b.LessHeight, base1, l, property.obstacles);
                }
            }
            //fixcontent
            Rect absbound = a.GetBoundingRectangle(true);
            // Takes the union of the routed graph bounds and the recorded content. Example:
            // content (0,0,100,100) and bounds (-20,10,100,100), whose right is 80 and bottom is
            // 110, give (-20,0) to (100,110). That differs from content, so the channels are
            // stretched.
            Point fminpoi = new Point(Math.Min(absbound.X, property.content.X), Math.Min(absbound.Y, property.content.Y));
            Point sacmxpiont = new Point(Math.Max(absbound.Right, property.content.Right), Math.Max(absbound.Bottom, property.content.Bottom));
            Rect naspect = RectangleOperations.CreateRect(fminpoi, sacmxpiont);
            if (naspect != property.content && Interop.RectsIntersect(naspect, property.content))
            {
                this.RecreateBoundaries(naspect, property.content);
            }
            //data
            buffer = new Hashtable();
            ReserveDataLinks(blockLine, a);
            MoveHDataLinks(blockLine, a);
            //sets and intersects
            this.NodesLayout(a);
            this.LinksLayout(a);
            buffer = new Hashtable();
            ReserveDataLinks(blockLine, a);
            MoveHDataLinks(blockLine, a);
            // stext3 and stext4 hold the vertical and horizontal crossing counts, stext1 the
            // current total and stext2 the total of the previous round.
            int stext1, stext2, stext3, stext4, counter;
            VIntersect(a, out stext3);
            HIntersect(a, out stext4);
            stext1 = stext3 + stext4;
            stext2 = stext1;
            // One horizontal and one vertical priority pass run before the loop, so the loop's
            // first recount already sees swapped positions.
            GetDataHPriority(a);
            GetDataVPriority(a);
            stext1 = stext3 + stext4;
            counter = 0;
            // Repeats while crossings remain. When the total fell, both priority passes run again,
            // vertical first on odd rounds and horizontal first on even ones. When it did not
            // fall, one more horizontal then vertical pass runs only if the total stayed equal,
            // and the loop stops. Example: totals 6, 4, 4 give passes V,H in round 1, then H,V and
            // a stop in round 2. The counter check limits the loop to five rounds.
            while (stext1 > 0)
            {
                counter++;
                VIntersect(a, out stext3);
                HIntersect(a, out stext4);
                stext2 = stext1;
                stext1 = stext3 + stext4;
                if (stext1 < stext2)
                {

                    if (counter % 2 != 0)
                    {
                        GetDataVPriority(a);
                        GetDataHPriority(a);
                    }
                    else
                    {
                        GetDataHPriority(a);
                        GetDataVPriority(a);
                    }
                }
                else
                {
                    if (stext1 == stext2)
                    {
                        GetDataHPriority(a);
                        GetDataVPriority(a);
                    }
                    break;
                }
                if (counter > 4)
                {
                    break;
                }
            }
            return true;
        }

        /// <summary>
        /// Returns the point where the link first leaves one end node's boundary: the origin,
        /// scanning forward, when first is true, and the destination, scanning backward, when it is
        /// false. For each segment, a probe point is derived from the segment start through
        /// GetDirStrait, GetAngleCos and GetDir. A segment start that lies outside the boundary is
        /// returned as is. A start inside the boundary returns the probe when the probe lies
        /// outside. If no segment qualifies, the first point is returned.
        /// </summary>
        private Point GetReservedPoint(ILink link, bool first)
        {
            bool orientationorig = first;
            INode srcdefinition = link.Destination;
            if (orientationorig)
            {
                srcdefinition = link.Origin;
            }
            List<Point> points = link.Points;
            // A two-point link is passed to PointOperations.createpoint and assigned back to the
            // link before the scan, so the link itself is changed as a side effect of this query.
            if (points.Count == 2)
            {
                PointOperations.createpoint(points);
                link.Points = points;
            }
            Point prep, last, phelp;
            Rect rectorigin;
            if (first)
            {
                for (int i = 0; i < points.Count - 1; i++)
                {
                    prep = points[i];
                    last = points[i + 1];
                    phelp = PointOperations.GetDirStrait(prep, last);
                    double alpha = PointOperations.GetAngleCos(prep, phelp);
                    Point hcross = PointOperations.GetDir(prep, last, alpha, first);
                    rectorigin = srcdefinition.Boundary;
                    if (rectorigin.Contains(prep))
                    {
                        rectorigin = srcdefinition.Boundary;
                        if (!rectorigin.Contains(hcross))
                        {
                            return (hcross);
                        }
                    }
                    else
                    {
                        return (prep);
                    }
                }
            }
            if (!first)
            {
                // The loop walks back to the second point as the base of a probe; when nothing
                // qualifies the origin point is returned.
                for (int i = points.Count - 1; i > 0; i--)
                {
                    Point current = points[i];
                    Point cands = points[i - 1];
                    Point phelper = PointOperations.GetDirStrait(current, cands);
                    double alpha = PointOperations.GetAngleCos(current, phelper);
                    Point intersectcurrent = PointOperations.GetDir(current, cands, alpha, false);
                    rectorigin = srcdefinition.Boundary;
                    if (!rectorigin.Contains(current))
                    {
                        return (current);
                    }
                    else
                    {
                        rectorigin = srcdefinition.Boundary;
                        if (!rectorigin.Contains(intersectcurrent))
                        {
                            return (intersectcurrent);
                        }
                    }
                }
            }
            return (points[0]);
        }

        /// <summary>
        /// Rewrites every channel rectangle in both channel arrays through CreateDistRect,
        /// stretching edges that sat on the old content edge out to the new bounds;
        /// property.content itself is left unchanged here.
        /// </summary>
        private void RecreateBoundaries(Rect last, Rect old)
        {
            foreach (InfoArray boundary in property.ex.horizontals)
            {
                for (int i = 0; i < boundary.bounds.Count; i++)
                {
                    boundary.bounds[i] = CreateDistRect((Rect)boundary.bounds[i], last, old);
                }
            }
            foreach (InfoArray boundary in property.ex.verticals)
            {
                for (int i = 0; i < boundary.bounds.Count; i++)
                {
                    boundary.bounds[i] = CreateDistRect((Rect)boundary.bounds[i], last, old);
                }
            }
        }

        /// <summary>
        /// Moves each edge of rect that lies within 2 × DefaultConstant of the matching edge of
        /// Expected onto the matching edge of boundaries, and keeps edges that are not matched.
        /// Example: rect (0,0,50,20), Expected (0,0,100,100), boundaries (-20,-10,130,120) give top
        /// -10 with height 30 and left -20 with width 70, so the result is (-20,-10,70,30).
        /// </summary>
        private Rect CreateDistRect(Rect rect, Rect boundaries, Rect Expected)
        {
            double x = rect.X;
            double y = rect.Y;
            double w = rect.Width;
            double h = rect.Height;
            Point startpoint = new Point(x, y);
            Size sizepoint = new Size(w, h);
            if (Math.Abs(rect.Y - Expected.Y) <= Constants.DefaultConstant * 2)
            {
                startpoint.Y = boundaries.Y;
                sizepoint.Height = rect.Bottom - startpoint.Y;
            }
            // The bottom check measures from startpoint.Y, which the top check may already have
            // moved, so a rectangle touching both the top and bottom of the content ends up
            // spanning the full height of boundaries.
            if (Math.Abs(rect.Bottom - Expected.Bottom) <= Constants.DefaultConstant * 2)
            {
                sizepoint.Height = boundaries.Bottom - startpoint.Y;
            }
            if (Math.Abs(rect.X - Expected.X) <= Constants.DefaultConstant * 2)
            {
                startpoint.X = boundaries.X;
                sizepoint.Width = rect.Right - startpoint.X;
            }
            if (Math.Abs(rect.Right - Expected.Right) <= Constants.DefaultConstant * 2)
            {
                sizepoint.Width = boundaries.Right - startpoint.X;
            }
            return new Rect(startpoint, sizepoint);
        }

        private void ChangeBendsAuto(bool route, ILink e)
        {
            // Hands both end orientations to ChangeBends as Auto and lets it choose them.
            OrthogonalBendLinks.ChangeBends(route, IxvoTran.Diagramming.Orientation.Auto, IxvoTran.Diagramming.Orientation.Auto, e);
        }

        /// <summary>
        /// Routes a single link. OrthogonalBendLinks.ChangeBends is tried first. When it returns
        /// true, only the start and end points are kept. Otherwise the end points are moved as
        /// described below, Router.GetPath is tried, and when that gives null, ConversIntoOutRo
        /// routes around actual. options.GridSize is reduced for the duration and restored at the
        /// end.
        /// </summary>
        private void RouteLink(bool arrange, IxvoTran.Diagramming.Orientation one, IxvoTran.Diagramming.Orientation two, RoutingOptions options, ILink link, List<object> actual)
        {
            //get old grid size
            double gsize = options.GridSize;
            //modif router
            double radio = Math.Min((double)property.LessModificators, gsize);
            // Grid size becomes the smaller of LessModificators and the current size. Example:
            // LessModificators 5 and GridSize 10 route at 5, and 10 is written back afterwards.
            options.GridSize = radio;
            if (!OrthogonalBendLinks.ChangeBends(arrange, one, two, link))
            {//if algorithm fails, continue with default if
                //move start and end points
                if (!arrange)
                {
                    if (one == IxvoTran.Diagramming.Orientation.Horizontal)
                    {
                        MoveSrcAndDest(link, true, true); //begin point
                    }

                    if (one == IxvoTran.Diagramming.Orientation.Vertical)
                    {
                        MoveSrcAndDest(link, false, true); //begin point
                    }

                    if (two == IxvoTran.Diagramming.Orientation.Horizontal)
                    {
                        MoveSrcAndDest(link, true, false); //end point
                    }

                    if (two == IxvoTran.Diagramming.Orientation.Vertical)
                    {
                        MoveSrcAndDest(link, false, false); //end point
                    }
                }
                List<Point> newpoints = new List<Point>();
                newpoints.AddRange(link.Points);
                // Lists of two or fewer points are passed to createpoint before the path search;
                // longer point lists go through unchanged.
                if (newpoints.Count <= 2)
                {
                    PointOperations.createpoint(newpoints);
                }
                link.Points = newpoints;
                List<Point> apmoint = Router.GetPath(link);

                if (apmoint == null)
                {
                    List<object> datainfo = new List<object>();
                    OrthogonalBendLinks.ConversIntoOutRo(arrange, link, actual, out datainfo);
                }
                else
                {
                    // The path is copied into a new list before assignment, so the link does not
                    // share the list returned by Router.GetPath.
                    List<Point> returnvalue = new List<Point>();
                    returnvalue.AddRange(apmoint);
                    link.Points = returnvalue;
                }
            }
            else
            {
                IxvoTran.Diagramming.Layout.Layout.ErasePointsWithoutStartAndEndPoint(link, true);
            }
            options.GridSize = gsize;
        }

        /// <summary>
        /// Spreads the segments recorded in each horizontal channel evenly along X; it returns true
        /// every time. Channels with at most one entry are left alone. The j-th entry's points
        /// inside the channel get X = left + (j+1) × width / (n+1). Example: width 90 and two links
        /// give X at left+30 and left+60.
        /// </summary>
        private bool NodesLayout(IGraph a)
        {
            //set horisontal boundaries data up
            for (int i = 0; i < this.property.ex.horizontals.Count; i++)
            {
                foreach (Rect o in (this.property.ex.horizontals[i] as InfoArray).bounds)
                {
                    List<object> t = new List<object>();
                    bool srcorientationhorizontal = buffer.Contains(o);
                    if (srcorientationhorizontal)
                    {
                        object boundorigin = buffer[o];
                        t = (List<object>)boundorigin;
                    }
                    int count = t.Count;
                    int quan = 1;
                    if (count > quan)
                    {
                        double difreece = o.Width / (t.Count + 1);
                        for (int j = 0; j < t.Count; j++)
                        {
                            LinkInfo info = t[j] as LinkInfo;
                            ILink cur = info.link;
                            int s = info.startindex;
                            int q = info.endindex;
                            // Both branches visit the indexes from startindex up to endindex - 1
                            // and apply the same X to the points inside the channel; only the
                            // visiting order depends on the direction.
                            if ((t[j] as LinkInfo).direction == "north")
                            {
                                for (int c = s; c < q; c++)
                                {
                                    Point pnt = cur.Points[c];
                                    if (RectangleOperations.PointInRect(o, pnt))
                                    {
                                        // Point is a value type, so the modified copy must be
                                        // written back into the list for the change to take
                                        // effect.
                                        pnt.X = o.X + (j + 1) * difreece;
                                        (t[j] as LinkInfo).link.Points[c] = pnt;
                                    }
                                }
                            }
                            else
                            {
                                for (int c = q - 1; c >= s; c--)
                                {
                                    Point pnt = cur.Points[c];
                                    if (RectangleOperations.PointInRect(o, pnt))
                                    {
                                        pnt.X = o.X + (j + 1) * difreece;
                                        (t[j] as LinkInfo).link.Points[c] = pnt;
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
        /// Same spacing as NodesLayout, but for vertical channels: Y values are spread by the
        /// channel height over the range from startindex1 to endindex1, and direction "west" picks
        /// forward order.
        /// </summary>
        private bool LinksLayout(IGraph a)
        {
            //set vertical boundaries data up
            for (int i = 0; i < this.property.ex.verticals.Count; i++)
            {
                foreach (Rect p in (this.property.ex.verticals[i] as InfoArray).bounds)
                {
                    List<object> o = new List<object>();
                    bool t = buffer.Contains(p);
                    if (t)
                    {
                        o = (List<object>)buffer[p];
                    }
                    int count = o.Count;
                    int quan = 1;
                    if (count > quan)
                    {
                        double difreece = p.Height / (o.Count + 1);
                        for (int j = 0; j < o.Count; j++)
                        {
                            LinkInfo info = o[j] as LinkInfo;
                            ILink cur = info.link;
                            int s = info.startindex1;
                            int q = info.endindex1;
                            Point pnt;
                            if ((o[j] as LinkInfo).direction == "west")
                            {
                                for (int c = s; c < q; c++)
                                {
                                    pnt = cur.Points[c];
                                    if (RectangleOperations.PointInRect(p, pnt))
                                    {
                                        // Example: height 60 with three entries gives a step of
                                        // 15, so the entries sit at top+15, top+30 and top+45.
                                        pnt.Y = p.Y + (j + 1) * difreece;
                                        (o[j] as LinkInfo).link.Points[c] = pnt;
                                    }
                                }
                            }
                            else
                            {
                                for (int c = q - 1; c >= s; c--)
                                {
                                    pnt = cur.Points[c];
                                    if (RectangleOperations.PointInRect(p, pnt))
                                    {
                                        pnt.Y = p.Y + (j + 1) * difreece;
                                        (o[j] as LinkInfo).link.Points[c] = pnt;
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
        /// Counts crossings inside horizontal channels and writes the count to s. The work is done
        /// on a copy of each buffer list, so the buffer is not changed. Each entry's link is tested
        /// against every segment of the other links. On the first hit, the count goes up, that
        /// entry is dropped and the scan restarts, so the result is the number of entries removed
        /// before no remaining entry crosses another. Example: A crossing only B among A, B and C
        /// gives 1.
        /// </summary>
        private void HIntersect(IGraph stt, out int s)
        {
            //search for intersection
            int returnvalue = 0;
            for (int i = 0; i < this.property.ex.horizontals.Count; i++)
            {
                foreach (Rect rr in (this.property.ex.horizontals[i] as InfoArray).bounds)
                {
                    List<object> info = new List<object>();
                    bool bufferconatins = buffer.Contains(rr);
                    if (bufferconatins)
                    {
                        List<object> scbuffer = info;
                        List<object> bffr = (List<object>)buffer[rr];
                        info.AddRange(bffr);
                    }
                    // A channel with zero or one entry cannot hold a crossing.
                    if (info.Count <= 1)
                    {
                        continue;
                    }
                    //init
                    int i1 = 0;
                    while (i1 < info.Count)
                    {
                        LinkInfo oh1 = info[i1] as LinkInfo;
                        ILink opn1 = oh1.link;
                        for (int i2 = 0; i2 < info.Count; i2++)
                        {
                            LinkInfo cmp1 = info[i2] as LinkInfo;
                            ILink opn2 = cmp1.link;
                            // Two entries of the same link are never compared with each other.
                            if (i2 != i1 && opn2 != opn1)
                            {
                                for (int p = 0; p < opn2.Points.Count - 1; p++)
                                {
                                    Point pnt1 = opn2.Points[p];
                                    Point pnt2 = opn2.Points[p + 1];
                                    double x = Math.Min(pnt1.X, pnt2.X);
                                    double y = Math.Min(pnt1.Y, pnt2.Y);
                                    // Each segment's box is widened to at least DefaultConstant on
                                    // both axes, so purely horizontal or vertical segments still
                                    // have area. Segments shorter than that on both axes are
                                    // skipped by the empty branch below.
                                    double w = Math.Max(Math.Abs(pnt2.X - pnt1.X), Constants.DefaultConstant);
                                    double h = Math.Max(Math.Abs(pnt2.Y - pnt1.Y), Constants.DefaultConstant);
                                    Rect worst = new Rect(x, y, w, h);
                                    if ((worst.Height <= Constants.DefaultConstant) && (worst.Width <= Constants.DefaultConstant))
                                    {

                                    }
                                    else
                                    {
                                        if (opn1.IntersectsWith(worst))
                                        {
                                            returnvalue = returnvalue + 1;
                                            info.Remove(oh1);
                                            //reset cycle
                                            i1 = -1;
                                            // Setting i2 to Count ends the outer comparison loop
                                            // after the break leaves the segment loop, and i1 = -1
                                            // becomes 0 at the increment, so the scan restarts
                                            // from the first remaining entry.
                                            i2 = info.Count;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        i1++;
                    }
                }
            }
            s = returnvalue;
        }

        /// <summary>
        /// Vertical-channel version of HIntersect, with the same copy, count, remove and restart
        /// scheme; only the order of removal and counting within the hit branch differs, which does
        /// not change the result.
        /// </summary>
        private void VIntersect(IGraph stt, out int s)
        {
            int returnvalue = 0;
            for (int i = 0; i < this.property.ex.verticals.Count; i++)
            {
                foreach (Rect rr in (this.property.ex.verticals[i] as InfoArray).bounds)
                {
                    List<object> info = new List<object>();
                    bool bufferconatins = buffer.Contains(rr);
                    if (bufferconatins)
                    {
                        List<object> scbuffer = info;
                        List<object> bffr = (List<object>)buffer[rr];
                        info.AddRange(bffr);
                    }
                    if (info.Count <= 1)
                    {
                        continue;
                    }
                    //init
                    int i1 = 0;
                    while (i1 < info.Count)
                    {
                        LinkInfo oh1 = info[i1] as LinkInfo;
                        ILink opn1 = oh1.link;
                        for (int i2 = 0; i2 < info.Count; i2++)
                        {
                            LinkInfo cmp1 = info[i2] as LinkInfo;
                            ILink opn2 = cmp1.link;
                            if (i2 != i1 && opn2 != opn1)
                            {
                                for (int p = 0; p < opn2.Points.Count - 1; p++)
                                {
                                    Point pnt1 = opn2.Points[p];
                                    Point pnt2 = opn2.Points[p + 1];
                                    double x = Math.Min(pnt1.X, pnt2.X);
                                    double y = Math.Min(pnt1.Y, pnt2.Y);
                                    double w = Math.Max(Math.Abs(pnt2.X - pnt1.X), Constants.DefaultConstant);
                                    double h = Math.Max(Math.Abs(pnt2.Y - pnt1.Y), Constants.DefaultConstant);
                                    Rect worst = new Rect(x, y, w, h);
                                    if ((worst.Width <= Constants.DefaultConstant) && (worst.Height <= Constants.DefaultConstant))
                                    {

                                    }
                                    else
                                    {
                                        if (opn1.IntersectsWith(worst))
                                        {
                                            info.Remove(oh1);
                                            //reset cycle
                                            i1 = -1;
                                            i2 = info.Count;
                                            returnvalue = returnvalue + 1;
                                            break;
                                        }
                                    }

                                }
                            }
                        }
                        i1++;
                    }
                }
            }
            s = returnvalue;
        }

        /// <summary>
        /// Reorders the entries of each horizontal channel that cross each other. For each entry,
        /// every crossing with another link whose "top" position differs by at least 1.0 swaps the
        /// two positions through SwapNorth. yc follows the entry's new position, so a chain of
        /// crossings moves it step by step. An entry that swapped is dropped from the local copy,
        /// and the scan restarts. This ends because each restart shrinks the list. Example: entry
        /// at 40 crossing one at 70 moves to 70 and the other to 40.
        /// </summary>
        private void GetDataHPriority(IGraph a)
        {
            //h priority
            for (int i = 0; i < property.ex.horizontals.Count; i++)
            {
                foreach (Rect rr in (property.ex.horizontals[i] as InfoArray).bounds)
                {
                    List<object> info = new List<object>();
                    bool bufferconatins = buffer.Contains(rr);
                    if (bufferconatins)
                    {
                        List<object> scbuffer = info;
                        List<object> bffr = (List<object>)buffer[rr];
                        info.AddRange(bffr);
                    }
                    int l = info.Count;
                    if (info.Count <= 1)
                    {
                        continue;
                    }
                    double yc = 0;
                    double yf = 0;
                    bool yp = false;
                    int a1 = 0;
                    int ifcout = 0;
                    while (ifcout < info.Count)
                    {
                        a1++;
                        LinkInfo fcc = info[ifcout] as LinkInfo;
                        ILink l1 = fcc.link;
                        int let = l1.Points.Count;
                        yc = fcc.GetPosition(rr, "top");
                        yp = false;
                        for (int i1 = 0; i1 < info.Count; i1++)
                        {
                            LinkInfo t1 = info[i1] as LinkInfo;
                            ILink l2 = t1.link;
                            if (i1 != ifcout && l2 != l1)
                            {
                                for (int p = 0; p < l2.Points.Count - 1; p++)
                                {
                                    Point sad = l2.Points[p];
                                    Point vs = l2.Points[p + 1];
                                    Rect sv = RectangleOperations.CreateRect(sad, vs);
                                    if ((sv.Height <= Constants.DefaultConstant) && (sv.Width <= Constants.DefaultConstant))
                                    {

                                    }
                                    else
                                    {
                                        // The crossing test uses the link's current points, so
                                        // swaps made earlier in this pass already affect which
                                        // later links are found to cross.
                                        if (l1.IntersectsWith(sv))
                                        {
                                            yf = t1.GetPosition(rr, "top");
                                            if ((yf != yc) && (Math.Abs(yf - yc) >= 1.0))
                                            {
                                                SwapNorth(rr, fcc, yf);
                                                SwapNorth(rr, t1, yc);
                                                yc = yf;
                                                yp = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (yp)
                        {
                            info.Remove(fcc);
                            ifcout = -1;
                        }
                        ifcout++;
                    }
                }
            }
        }

        /// <summary>
        /// Vertical version of GetDataHPriority, using "left" positions and SwapLeft. Here any
        /// difference between the two positions triggers a swap, with no minimum gap.
        /// </summary>
        private void GetDataVPriority(IGraph a)
        {
            //v priority
            for (int i = 0; i < property.ex.verticals.Count; i++)
            {
                foreach (Rect rr in (property.ex.verticals[i] as InfoArray).bounds)
                {
                    List<object> info = new List<object>();
                    bool bufferconatins = buffer.Contains(rr);
                    if (bufferconatins)
                    {
                        List<object> scbuffer = info;
                        List<object> bffr = (List<object>)buffer[rr];
                        info.AddRange(bffr);
                    }
                    int l = info.Count;
                    if (info.Count <= 1)
                    {
                        continue;
                    }
                    double yc = 0;
                    double yf = 0;
                    bool yp = false;
                    int ck = 0;
                    while (ck < info.Count)
                    {
                        LinkInfo fcc = info[ck] as LinkInfo;
                        ILink l1 = fcc.link;
                        yc = fcc.GetPosition(rr, "left");
                        yp = false;

                        for (int i1 = 0; i1 < info.Count; i1++)
                        {
                            LinkInfo t1 = info[i1] as LinkInfo;
                            ILink l2 = t1.link;
                            if (i1 != ck && l2 != l1)
                            {
                                for (int p = 0; p < l2.Points.Count - 1; p++)
                                {
                                    Point sad = l2.Points[p];
                                    Point vs = l2.Points[p + 1];
                                    Rect sv = RectangleOperations.CreateRect(sad, vs);
                                    if ((sv.Height <= Constants.DefaultConstant) && (sv.Width <= Constants.DefaultConstant))
                                    {

                                    }
                                    else
                                    {
                                        if (l1.IntersectsWith(sv))
                                        {
                                            yf = t1.GetPosition(rr, "left");
                                            if (yf != yc)
                                            {
                                                SwapLeft(rr, fcc, yf);
                                                SwapLeft(rr, t1, yc);
                                                yc = yf;
                                                yp = true;
                                            }
                                        }
                                    }
                                }
                            }
                        }
                        if (yp)
                        {
                            info.Remove(fcc);
                            ck = -1;
                        }
                        ck++;
                    }
                }
            }
        }

        /// <summary>
        /// Moves one run of points in a link's recorded range to X = needed and returns true if any
        /// point changed. For "north" entries, the scan runs forward from startindex. Each point
        /// inside rect shifts itself and the following points that share its original X, stopping
        /// at the first point with a different X. Other directions scan backward from endindex - 1
        /// and shift toward lower indexes. Example: (10,0),(10,50),(30,50) with needed 20 becomes
        /// (20,0),(20,50),(30,50).
        /// </summary>
        private bool SwapNorth(Rect rect, LinkInfo info, double needed)
        {
            int i = info.startindex;
            int q = info.endindex;
            bool swapped = false;
            if (info.direction == "north")
            {
                for (int c = i; c < q; c++)
                {
                    Point pnt = info.link.Points[c];
                    double a = pnt.X;
                    if (RectangleOperations.PointInRect(rect, pnt))
                    {
                        for (int k = c; k < q; k++)
                        {
                            pnt = info.link.Points[k];
                            if (a == pnt.X)
                            {
                                pnt.X = needed;
                                info.link.Points[k] = pnt;
                                swapped = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
                return swapped;
            }
            else
            {
                for (int c = q - 1; c >= i; c--)
                {
                    Point pnt = info.link.Points[c];
                    double a = pnt.X;
                    if (RectangleOperations.PointInRect(rect, pnt))
                    {
                        for (int k = c; k >= i; k--)
                        {
                            pnt = info.link.Points[k];
                            if (a == pnt.X)
                            {
                                pnt.X = needed;
                                info.link.Points[k] = pnt;
                                swapped = true;
                            }
                            else
                            {
                                break;
                            }
                        }
                    }
                }
            }
            return swapped;
        }

        /// <summary>
        /// Y counterpart of SwapNorth, using startindex1, endindex1 and "west". The inner loops
        /// have no stop, so every point from the found index to the range end (or start) whose Y
        /// equals the found point's original Y is moved, not just the adjacent run.
        /// </summary>
        private bool SwapLeft(Rect rect, LinkInfo info, double needed)
        {
            int i = info.startindex1;
            int q = info.endindex1;
            bool swapped = false;
            if (info.direction == "west")
            {
                for (int c = i; c < q; c++)
                {
                    Point pnt = info.link.Points[c];
                    double a = pnt.Y;
                    if (RectangleOperations.PointInRect(rect, pnt))
                    {
                        for (int k = c; k < q; k++)
                        {
                            pnt = info.link.Points[k];
                            if (a == pnt.Y)
                            {
                                pnt.Y = needed;
                                info.link.Points[k] = pnt;
                                swapped = true;
                            }
                        }
                    }
                }
                return swapped;
            }
            else
            {
                for (int c = q - 1; c >= i; c--)
                {
                    Point pnt = info.link.Points[c];
                    double a = pnt.Y;
                    if (RectangleOperations.PointInRect(rect, pnt))
                    {
                        for (int k = c; k >= i; k--)
                        {
                            pnt = info.link.Points[k];
                            if (a == pnt.Y)
                            {
                                pnt.Y = needed;
                                info.link.Points[k] = pnt;
                                swapped = true;
                            }
                        }
                    }
                }
            }
            return swapped;
        }

        /// <summary>
        /// Records, for each horizontal channel and each link, the first segment whose box meets
        /// the channel; segments shorter than DefaultConstant on both axes are skipped. Direction
        /// is "south" when Y does not decrease along the segment and "north" otherwise. Only one
        /// entry per link and channel is added, because of the break after ChangeBuffer. With
        /// hasblockline, the first and last segments are not scanned.
        /// </summary>
        private void ReserveDataLinks(bool hasblockline, IGraph b)
        {
            foreach (object r in property.ex.horizontals)
            {
                foreach (Rect i in (r as InfoArray).bounds)
                {
                    foreach (ILink s in b.Links)
                    {
                        string direction = "";
                        int startpoint = 0;
                        int endpoint = s.Points.Count - 1;
                        if (hasblockline)
                        {
                            startpoint = startpoint + 1;
                            endpoint = endpoint - 1;
                        }
                        // With hasblockline, the loop runs only for links with at least four
                        // points, so the index reads below stay in range. Without it, every
                        // segment is scanned, and an empty link scans none.
                        for (int c = startpoint; c < endpoint; c++)
                        {
                            Point pnt1 = s.Points[c];
                            Point pnt2 = s.Points[c + 1];
                            Rect ba = RectangleOperations.CreateRect(pnt1, pnt2);
                            if ((ba.Width <= Constants.DefaultConstant) && (ba.Height <= Constants.DefaultConstant))
                            {
                                continue;
                            }
                            if (RectangleOperations.InteresectRectDefault(i, ba))
                            {
                                if (pnt1.Y <= pnt2.Y)
                                {
                                    //down
                                    direction = "south";
                                }
                                else
                                {
                                    //up
                                    direction = "north";
                                }
                                LinkInfo c1 = new LinkInfo(s, direction);
                                if (hasblockline)
                                {
                                    int k = s.Points.Count;

                                    // When the first or last segment is not horizontal, the
                                    // recorded range starts at 2 or ends at Count - 2, keeping the
                                    // end stubs out of later spacing and swaps.
                                    if (s.Points[0].Y != s.Points[1].Y && k > 2) // first
                                    {
                                        c1.startindex = 2;
                                    }

                                    if (((s.Points[k - 1]).Y != (s.Points[k - 2]).Y) && k > 2) //last
                                    {
                                        c1.endindex = k - 2;
                                    }
                                }
                                BendOperations.ChangeBuffer(this.buffer, i, c1);
                                break;
                            }
                        }
                    }

                }
            }
        }

        /// <summary>
        /// Vertical-channel counterpart of ReserveDataLinks. Direction is "east" when X does not
        /// decrease along the segment and "west" otherwise, and the blockline trimming tests the X
        /// of the end segments and sets startindex1 and endindex1.
        /// </summary>
        private void MoveHDataLinks(bool hasblockline, IGraph a)
        {
            foreach (object r in property.ex.verticals)
            {
                foreach (Rect i in (r as InfoArray).bounds)
                {
                    foreach (ILink k in a.Links)
                    {
                        string direction = "";
                        int s = 0;
                        int t = k.Points.Count - 1;
                        if (hasblockline)
                        {
                            s = s + 1;
                            t = t - 1;
                        }
                        for (int c = s; c < t; c++)
                        {
                            Point pnt1 = k.Points[c];
                            Point pnt2 = k.Points[c + 1];
                            Rect ba = RectangleOperations.CreateRect(pnt1, pnt2);
                            if ((ba.Width <= Constants.DefaultConstant) && (ba.Height <= Constants.DefaultConstant))
                            {
                                continue;
                            }
                            if (RectangleOperations.InteresectRectDefault(i, ba))
                            {
                                if (pnt1.X <= pnt2.X)
                                {
                                    //right
                                    direction = "east";
                                }
                                else
                                {
                                    //left
                                    direction = "west";

                                }
                                LinkInfo gt = new LinkInfo(k, direction);
                                if (hasblockline)
                                {
                                    int i1 = k.Points.Count;
                                    if (k.Points[0].X != k.Points[1].X && i1 > 2) // first
                                    {
                                        gt.startindex1 = 2;
                                    }
                                    if (((k.Points[i1 - 1]).X != (k.Points[i1 - 2]).X) && i1 > 2) //last
                                    {
                                        gt.endindex1 = i1 - 2;
                                    }
                                }
                                BendOperations.ChangeBuffer(this.buffer, i, gt);
                                break;
                            }
                        }
                    }
                }
            }
        }

        /// <summary>
        /// Moves one end of a link onto a side of its node. With b2 true, the start point moves and
        /// Origin is used; otherwise the end point moves and Destination is used. The reference
        /// point is the link's opposite end. b1 picks the left and right side midpoints; otherwise
        /// the bottom and top midpoints are used. The candidate with the larger GetAngleCos value
        /// from the reference point wins, and a tie goes to the right or top side.
        /// </summary>
        private void MoveSrcAndDest(ILink a, bool b1, bool b2)
        {
            bool fromsrc = b2;
            Point first = a.Points[a.Points.Count - 1];
            INode s = a.Origin;
            if (!fromsrc)
            {
                s = a.Destination;
                first = a.Points[0];
            }
            Point p = new Point(s.Boundary.Left, s.Center.Y);
            Point cp = new Point(s.Boundary.Right, s.Center.Y);
            if (!b1)
            {
                p = new Point(s.Center.X, s.Boundary.Bottom);
                cp = new Point(s.Center.X, s.Boundary.Top);
            }
            if (PointOperations.GetAngleCos(first, p) >= PointOperations.GetAngleCos(first, cp))
            {
                MoveSrcOrDest(cp, a, b2);
                return;
            }
            MoveSrcOrDest(p, a, b2);
        }

        /// <summary>
        /// Overwrites the first point when b is true and the last point otherwise; the link must
        /// already have at least one point.
        /// </summary>
        private void MoveSrcOrDest(Point p, ILink link, bool b)
        {
            if (b)
            {
                link.Points[0] = p;
                return;
            }
            link.Points[link.Points.Count - 1] = p;
        }

        /// <summary>
        /// Holds the property built by the last routing call; a value set here is replaced by the
        /// next call of the second RouteLinks.
        /// </summary>
        internal AdditionalGraphProperty Property
        {
            get { return property; }
            set { property = value; }
        }

        /// <summary>
        /// Turns off per-link routing in the second RouteLinks while leaving its tag, channel and
        /// crossing steps in place.
        /// </summary>
        internal bool DeactivateAutoCascading
        {
            get { return deactivateCascading; }
            set { deactivateCascading = value; }
        }
    }
}
