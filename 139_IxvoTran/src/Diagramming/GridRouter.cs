namespace IxvoTran.Diagramming
{
	/// <summary>
	/// A link router that reroutes links using their own routing.
	/// </summary>
	public class GridRouter : ILinkRouter
	{
		private Diagram diagram;

		/// <summary>
		/// Returning false means this router never routes a single link on request.
		/// </summary>
		public bool RouteLink(DiagramLink link)
		{
			return false;
		}

		public void RouteLinks(DiagramLinkCollection links)
		{
			// Each link is routed by its own routing logic. SilentAutoRoute is changed only while
			// DoRoute runs.
			foreach (DiagramLink link in links)
			{
				bool silentOld = link.AutoRoute;
				link.SilentAutoRoute = true;
				link.DoRoute();
				link.SilentAutoRoute = silentOld;
			}
		}

		public void Suspend()
		{
		}

		public void Resume(bool routeDeferredLinks)
		{
		}

		/// <summary>
		/// Gets or sets the diagram to which the router is attached.
		/// </summary>
		public Diagram Diagram
		{
			get { return diagram; }
			set { diagram = value; }
		}
	}
}
