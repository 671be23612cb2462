using System;
using System.Collections.Generic;
using System.Windows;
using IxvoTran.Geometry2D;
using IxvoTran.Layout;

namespace IxvoTran.Diagramming.Wpf
{
	// Joined from 139_IxvoTran/src/Diagramming/Silverlight/GridRouter.cs (other platform's copy),
	// with the WPF ILinkRouter members. There RouteLinks routes each link through the link's own
	// DoRoute, which, while the diagram's router is a GridRouter, searches the routing grid
	// (IxvoTran.Layout.Router). The WPF link routes through its router (DiagramLink.Route), so
	// RouteLink runs that search here, on 025's Router.
	/// <summary>
	/// The router that finds each link a path around the nodes on a grid of
	/// RoutingOptions.GridSize cells (CascadeLayout installs it while it reroutes the links its
	/// nodes cross).
	/// </summary>
	public class GridRouter : ILinkRouter, IxvoTran.Layout.RoutingGrid
	{
		/// <summary>
		/// Routes a link around the nodes; false when no path is found.
		/// </summary>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection, ConnectionPoint destinationConnection, bool nowCreating)
		{
			Diagram diagram = link.Parent;
			if (diagram == null || link.Origin == null || link.Destination == null)
				return false;
			RoutingOptions options = diagram.RoutingOptions;
			size = options.GridSize;
			Point start = link.ControlPoints[0];
			Point end = link.ControlPoints[link.ControlPoints.Count - 1];

			// The area searched holds both nodes and the link's ends, grown on each side by its
			// own size so that the route can go round the nodes; its costs (the border and the
			// obstacle nodes blocked) come from the diagram's routing grid.
			Rect area = Rect.Union(link.Origin.Bounds, link.Destination.Bounds);
			area.Union(start);
			area.Union(end);
			area.Inflate(Math.Max(area.Width, size * 4), Math.Max(area.Height, size * 4));
			left = Math.Floor(area.Left / size) * size;
			top = Math.Floor(area.Top / size) * size;
			columns = (int)((area.Right - left) / size) + 1;
			rows = (int)((area.Bottom - top) / size) + 1;
			Rect bounds = new Rect(left, top, columns * size, rows * size);
			global::RoutingGrid grid = new global::RoutingGrid(diagram);
			grid.Rebuild(columns, rows, bounds, link, null);
			costs = grid.GetCosts();
			closed = new PathNode[columns, rows];
			open = new PathNode[columns, rows];

			RouteDescriptor route = new RouteDescriptor();
			route.routingGrid = this;
			route.routingOptions = options;
			route.routeBounds = bounds;
			route.startTile = new PointI(Cell(start.X, left), Cell(start.Y, top));
			route.endTile = new PointI(Cell(end.X, left), Cell(end.Y, top));
			if (route.startTile == route.endTile)
				return false;
			route.oNearest = route.dNearest = -1;
			route.routeHeuristics = (a, b) => (Math.Abs(a.X - b.X) + Math.Abs(a.Y - b.Y)) * options.LengthCost;
			List<PointI> cells = IxvoTran.Layout.Router.Route(route);
			if (cells == null)
				return false;

			// The cells run from the end to the start. Each bend lies at its cell's centre; the
			// link keeps its ends, and the bends next to them are lined up with them.
			List<DPoint> points = new List<DPoint>();
			for (int i = cells.Count - 1; i >= 0; i--)
			{
				DPoint point = new DPoint(left + (cells[i].X + 0.5) * size, top + (cells[i].Y + 0.5) * size);
				if (points.Count == 0 || point.X != points[points.Count - 1].X || point.Y != points[points.Count - 1].Y)
					points.Add(point);
			}
			if (points.Count > 2)
			{
				LineUp(points, 0, 1, start);
				LineUp(points, points.Count - 1, points.Count - 2, end);
			}
			points[0] = new DPoint(start);
			points[points.Count - 1] = new DPoint(end);
			QuickRouter.SetLinkPoints(link, points.ToArray());
			return true;
		}

		/// <summary>
		/// Routes each link through RouteLink; returns the links routed.
		/// </summary>
		public DiagramLinkCollection RouteLinks(DiagramLinkCollection links)
		{
			DiagramLinkCollection routed = new DiagramLinkCollection();
			foreach (DiagramLink link in links)
			{
				if (RouteLink(link, link.OriginConnection, link.DestinationConnection, false))
					routed.Add(link);
			}
			return routed;
		}

		/// <summary>Gets or sets the diagram whose links the router routes.</summary>
		public Diagram Diagram { get; set; }

		private int Cell(double coordinate, double origin)
		{
			return (int)Math.Floor((coordinate - origin) / size);
		}

		/// <summary>
		/// Moves the bend next to an end of the route onto the end's line, along the segment
		/// between them.
		/// </summary>
		private static void LineUp(List<DPoint> points, int endIndex, int bendIndex, Point end)
		{
			DPoint bend = points[bendIndex];
			if (bend.X == points[endIndex].X)
				bend.X = end.X;
			else
				bend.Y = end.Y;
			points[bendIndex] = bend;
		}

		byte[,] IxvoTran.Layout.RoutingGrid.GetCostGrid() { return costs; }
		PathNode[,] IxvoTran.Layout.RoutingGrid.GetClosedGrid() { return closed; }
		PathNode[,] IxvoTran.Layout.RoutingGrid.GetOpenGrid() { return open; }
		int IxvoTran.Layout.RoutingGrid.RowCount { get { return rows; } }
		int IxvoTran.Layout.RoutingGrid.ColumnCount { get { return columns; } }

		private double left, top, size;
		private int columns, rows;
		private byte[,] costs;
		private PathNode[,] closed, open;
	}
}
