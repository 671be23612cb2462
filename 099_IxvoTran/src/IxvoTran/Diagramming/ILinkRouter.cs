namespace IxvoTran.Diagramming
{
	// Joined from 025_IxvoTran/src/IxvoTran/Diagramming/Wpf/ILinkRouter.cs (other platform's copy).
	/// <summary>
	/// Routes diagram links.
	/// </summary>
	public interface ILinkRouter
	{
		/// <summary>
		/// RouteLink handles one link with explicit end connections; RouteLinks takes a whole
		/// collection.
		/// </summary>
		bool RouteLink(DiagramLink link, ConnectionPoint originConnection, ConnectionPoint destinationConnection, bool nowCreating);

		DiagramLinkCollection RouteLinks(DiagramLinkCollection links);

		Diagram Diagram { get; set; }
	}
}
