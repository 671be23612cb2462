namespace IxvoTran.Diagramming.Wpf
{
	// Joined from 139_IxvoTran/src/Diagramming/Silverlight/GridRouter.cs (other platform's copy),
	// with the WPF ILinkRouter members.
	/// <summary>
	/// The router that leaves links where they are: routing a link through it keeps its current
	/// path (CascadeLayout installs it while it reroutes the links its nodes cross).
	/// </summary>
	public class GridRouter : ILinkRouter
	{
		/// <summary>
		/// Never reroutes a link: the link keeps its current path.
		/// </summary>
		public bool RouteLink(DiagramLink link, ConnectionPoint originConnection, ConnectionPoint destinationConnection, bool nowCreating)
		{
			return false;
		}

		/// <summary>
		/// Routes each link through RouteLink; none is rerouted.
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
	}
}
