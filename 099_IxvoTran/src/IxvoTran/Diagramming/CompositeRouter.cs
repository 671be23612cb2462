using System;
using System.Collections.Generic;
using System.Linq;
using System.Text;

namespace IxvoTran.Diagramming
{
	/// <summary>
	/// Represents a link router that combines one or more support routers.
	/// </summary>
	public class CompositeRouter : ILinkRouter
	{
		List<ILinkRouter> routers;
		float? minLinkSpacing;
		Diagram diagram;

		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Diagramming.CompositeRouter"/> class.
		/// </summary>
		public CompositeRouter()
		{
			// Default order is PatternRouter first, then GridRouter; RouteLink stops at the first
			// router that succeeds, so order sets precedence.
			this.Routers = new List<ILinkRouter>();
			
			Routers.Add(new PatternRouter());
			Routers.Add(new GridRouter());
		}


		/// <summary>
		/// Initializes a new instance of the <see cref="IxvoTran.Diagramming.CompositeRouter"/> class.
		/// </summary>
		/// <param name="diagram">The <see cref="IxvoTran.Diagramming.Diagram"/> to which this router is connected.</param>
		public CompositeRouter(Diagram diagram)
			:this()
		{
			this.Diagram = diagram;
		}


		/// <summary>
		/// Gets or sets the list of routers.
		/// </summary>
		/// <value>The list of routers.</value>
		public List<ILinkRouter> Routers
		{
			get { return this.routers; }

			set { this.routers = value; }
		}

		/// <summary>
		/// Calculates a route from a link's origin to its destination.
		/// </summary>
		/// <param name="link">The <see cref="IxvoTran.Diagramming.DiagramLink"/> to route.</param>
		/// <param name="originConnection">The <see cref="IxvoTran.Diagramming.ConnectionPoint"/> at the link origin, updated to the snapped location.</param>
		/// <param name="destinationConnection">The <see cref="IxvoTran.Diagramming.ConnectionPoint"/> at the link destination, updated to the snapped location.</param>
		/// <param name="nowCreating">A boolean value indicating if the link is still being draw.</param>
		/// <returns>A boolean value indicating if the link route was calculated.</returns>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection, ConnectionPoint destinationConnection, bool nowCreating)
		{
			// Routers are tried in list order; a router returning false passes the link on to the
			// next one.
			foreach (ILinkRouter router in Routers)
			{
				if (router.RouteLink(link, originConnection, destinationConnection, nowCreating))
				{
					AvoidLinkCollisions(link);
					return true;
				}
			}
			// Reached when every router failed or the list is empty; no spreading is done then.
			return false;
		}


		/// <summary>
		/// Calculates routes for an array of links.
		/// </summary>
		/// <param name="links">The links to route.</param>
		/// <returns>The links that were successfully routed.</returns>
		public DiagramLinkCollection RouteLinks(DiagramLinkCollection links)
		{
			DiagramLinkCollection arr = links;
			foreach (ILinkRouter router in Routers)
			{
				// Each router receives only the links the previous router returned, so the chain
				// narrows the set passed along.
				arr = router.RouteLinks(arr);
				// A null or empty result ends the chain early, since later routers would have
				// nothing to route.
				if (arr == null)
					break;

				if (arr.Count == 0)
					break;
			}
			// Spreading uses the full input collection, not just the links the last router
			// returned.
			AvoidLinkCollisions(links);

			return arr;
		}

		void AvoidLinkCollisions(DiagramLink link)
		{
			if (this.diagram == null)
				return;

			if (!diagram.RoutingOptions.AvoidOverlaps)
				return;

			var measureUnit = diagram.MeasureUnit;
			// The margin is a fixed 10 millimetres converted into the diagram's unit, so it keeps
			// the same physical size whatever unit is set.
			float margin = (float)MeasureUnit.Millimeter.Convert(10, measureUnit, null);
			LinkSpreader shifter = new LinkSpreader(diagram, margin, MinLinkSpacing);
			shifter.SpaceLinkAround(link);
		}

		void AvoidLinkCollisions(DiagramLinkCollection links)
		{
			if (this.diagram == null)
				return;

			if (!diagram.RoutingOptions.AvoidOverlaps)
				return;

			var measureUnit = diagram.MeasureUnit;
			float margin = (float)MeasureUnit.Millimeter.Convert(10, measureUnit, null);
			LinkSpreader shifter = new LinkSpreader(diagram, margin, MinLinkSpacing);
			shifter.SpaceLinks(links);
		}

		/// <summary>
		/// Gets or sets the amount of space that will be maintained between non-collinear adjacent links.
		/// </summary>
		/// <value>A number containing the link spacing, or <b>null</b> if not set.</value>
		public float? MinLinkSpacing
		{
			get { return minLinkSpacing; }
			set { minLinkSpacing = value; }
		}


		/// <summary>
		/// Gets or sets the <see cref="Diagram"/>, to which this router is connected.
		/// </summary>
		/// <value>The diagram to which this router is connected.</value>
		public Diagram Diagram
		{
			get { return diagram; }
			set
			{
				// The diagram is pushed to every router in the list at assignment time; routers
				// added to the list afterwards do not receive it.
				diagram = value;
				foreach (ILinkRouter router in Routers)
					router.Diagram = diagram;
			}
		}
	}
}
