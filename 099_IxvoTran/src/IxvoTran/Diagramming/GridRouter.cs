/*
 * Routes diagram links along grid paths. RouteLink handles one link and RouteLinks handles a
 * batch; both go through DoRouteLink. DoRouteLink uses the Diagram property if set and the link's
 * parent otherwise, then builds a route request from the link's current end points. When the
 * diagram's routing options ask for far-point evaluation with None or Reassign anchoring, it tries
 * every origin/destination point pair and keeps the shortest path found. Otherwise it routes the
 * single request. Geometry is refreshed in every case that gets a request, and CompleteRouting
 * runs only after a path was found.
 */
using System.Collections.Generic;
using System.ComponentModel;
using System.Drawing;
using IxvoTran.Diagramming;

namespace IxvoTran.Diagramming
{
	[TypeConverter(typeof(global::RouterTypeConverter))]
    public class GridRouter : ILinkRouter
    {
        private Diagram diagram;

        /// <summary>
        /// Creates a new instance of a GridRouter.
        /// </summary>
        public GridRouter()
        {
        }

        /// <summary>
        /// Implements <see cref="ILinkRouter.RouteLink"/>.
        /// </summary>       
        public bool RouteLink(DiagramLink link,
            ConnectionPoint originConnection,
            ConnectionPoint destinationConnection,
            bool nowCreating)
        {
            return DoRouteLink(link,
                originConnection,
                destinationConnection,
                nowCreating);
        }

        /// <summary>
        /// Implements <see cref="ILinkRouter.RouteLinks"/>.
        /// </summary>       
        public DiagramLinkCollection RouteLinks(DiagramLinkCollection links)
        {
            // Collects the links that could not be routed, so an empty result means every link in
            // the input was routed.
            DiagramLinkCollection failed = new DiagramLinkCollection();

            foreach (DiagramLink link in links)
            {
                // Batch routing always passes nowCreating as false and uses each link's own origin
                // and destination connections.
                if (!DoRouteLink(link,
                    link.OriginConnection,
                    link.DestinationConnection,
                    false))
                    failed.Add(link);
            }

            return failed;
        }        

        private bool DoRouteLink(DiagramLink link, 
            ConnectionPoint originConnection, 
            ConnectionPoint destinationConnection,
            bool nowCreating)
        {
            // An explicitly assigned Diagram takes precedence over the link's parent. With
            // neither, routing fails before the link is touched.
            Diagram diagram = this.Diagram != null ? this.Diagram : link.Parent;
            if (diagram == null)
                return false;

            PointF startPointF = link.StartPoint;
            PointF endPointF = link.EndPoint;;

            link.PrepareRouting(diagram.RoutingOptions, nowCreating, originConnection, destinationConnection);

            // The base request is built from the link's first and last points as they stand after
            // PrepareRouting.
            RouteRequest route = link.CreateRouteRequest(originConnection, link.Points[0],
                destinationConnection, link.Points[link.Points.Count - 1],
                true, null, null);

            // A null request returns before UpdateGeometry, so the link's geometry is not
            // refreshed on this path.
            if (route == null)
                return false;

            Anchoring anchoring = diagram.RoutingOptions.Anchoring;
            bool success;
            if (diagram.RoutingOptions.EvaluateFarPoints &&
                (anchoring == Anchoring.None ||
                 anchoring == Anchoring.Reassign))
            {
                RouteRequest best = null;
                List<Point> bestPoints = null;

                // Reassign considers every perimeter point of the connection, while None considers
                // only its anchor points.
                IEnumerable<PointF> originPoints =
                    anchoring == Anchoring.Reassign ?
                    originConnection.GetPerimeterPoints() :
                    originConnection.GetAnchorPoints();

                IEnumerable<PointF> destPoints =
                    anchoring == Anchoring.Reassign ?
                    destinationConnection.GetPerimeterPoints() :
                    destinationConnection.GetAnchorPoints();

                foreach (PointF originPoint in originPoints)
                {
                    foreach (PointF destinationPoint in destPoints)
                    {
                        // Each candidate pair gets a fresh RoutingGrid built from the diagram and
                        // the base request's grid.
                        RouteRequest here = link.CreateRouteRequest(
                            originConnection, originPoint,
                            destinationConnection, destinationPoint,
                            false, null, new RoutingGrid(diagram, route.Grid));

                        if (here == null)
                            continue;

                        List<Point> points = RouteFinder.FindPath(here);

                        // Only a strictly shorter ResultLength replaces the current best, so ties
                        // keep the earlier pair. For example, lengths 40, 30, 30 keep the second
                        // pair.
                        if (points != null && (best == null ||
                            best.ResultLength > here.ResultLength))
                        {
                            best = here;
                            bestPoints = points;
                        }
                    }
                }

                ((IRouteProvider)link).RouteLinkPoints(bestPoints, best, null);

                // Success needs at least one pair that produced a path. RouteLinkPoints above is
                // called even when no pair succeeded and both values are null.
                success = bestPoints != null;
                if (success && anchoring == Anchoring.Reassign)
                {
                    // After reassignment, an end that landed exactly on an anchor point records
                    // that anchor's index. A floating connection whose end missed every anchor is
                    // reset to its initial point. The same index variable is reused for the
                    // destination.
                    int index = -1;

                    if (originConnection.NearestAnchorPoint(link.StartPoint, ref index) == link.StartPoint)
                        link.SetOriginAnchorIndex(index);
                    else if (originConnection.IsFloating())
                        link.StartPoint = originConnection.GetInitialPoint();

                    if (destinationConnection.NearestAnchorPoint(link.EndPoint, ref index) == link.EndPoint)
                        link.SetDestinationAnchorIndex(index);
                    else if (destinationConnection.IsFloating())
                        link.EndPoint = destinationConnection.GetInitialPoint();
                }
            }
            else
            {
                List<Point> points = RouteFinder.FindPath(route);
                
                ((IRouteProvider)link).RouteLinkPoints(points, route, null);

                success = points != null;
            }

            // Geometry is refreshed after success and after a failed path search alike.
            link.UpdateGeometry(true, true, true);
            if (success)
                link.CompleteRouting();

            return success;
        }

        /// <summary>
        /// Gets or sets the parent diagram.
        /// </summary>
        public Diagram Diagram
        {
            get { return diagram; }
            set { diagram = value; }
        }
    }    
}
